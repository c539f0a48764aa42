namespace SmartBarEngine.GraphicsElement
{
    /// <summary>
    /// Prvek abecedy čárového kódu: černý nebo bílý pruh a jeho relativní šířka
    /// (počet jednotek).
    /// </summary>
    public struct BarCodeGraphicsGlyph
    {
        public bool bBlack;
        public int nRelWidth;
    }
}
