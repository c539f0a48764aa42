namespace SmartBarEngine.GraphicsElement
{
    /// <summary>
    /// Umístění textového bloku pod čárovým kódem.
    /// </summary>
    public enum BarCodeTextElementPosition
    {
        /// <summary>na střed pod celým kódem</summary>
        PosCentered,
        /// <summary>v maskované oblasti se stejným pořadím jako blok</summary>
        PosInMaskedArea
    }

    /// <summary>
    /// Textový blok čárového kódu.
    /// </summary>
    public struct BarCodeTextElement
    {
        public BarCodeTextElementPosition Pos;
        public string strText;
    }
}
