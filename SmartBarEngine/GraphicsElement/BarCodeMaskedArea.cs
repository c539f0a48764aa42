namespace SmartBarEngine.GraphicsElement
{
    /// <summary>
    /// Umístění maskované oblasti vůči pruhům.
    /// </summary>
    public enum BarCodeMaskedAreaPositionTypes
    {
        /// <summary>pod pruhy, které zde ustupují textu</summary>
        Bottom
    }

    /// <summary>
    /// Maskovaná oblast pro text: startBar a barCount počítají prvky slova
    /// čárového kódu (rgBarCodeWord).
    /// </summary>
    public struct BarCodeMaskedArea
    {
        public BarCodeMaskedAreaPositionTypes positionType;
        public int startBar;
        public int barCount;
    }
}
