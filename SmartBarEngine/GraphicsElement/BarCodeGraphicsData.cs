namespace SmartBarEngine.GraphicsElement
{
    // nejvyšší vrstva
    /// <summary>
    /// Struktura uchovávající grafické informace o čárovém kódu vytvořeném
    /// na základě serie ASCII znaků.
    /// </summary>
    public class BarCodeGraphicsData
    {
        /// <summary>
        /// Indikuje, že čárový kód v datech byl správně vytvořen.
        /// </summary>
        public bool bCodeValid;

        /// <summary>
        /// Abeceda černobílého čárového kódu - obsahuje bílý a černý
        /// prvek spolu s jejich relativními šířkami
        /// </summary>
        public BarCodeGraphicsGlyph[] rgAlphabet;

        /// <summary>
        /// Sekvence elementů odkazujících na abecedu odpovídajících binárnímu
        /// ekvivalentu čárového kódu, tvar 1110001 (0)10101110(1)0111011.......
        /// kde (1) a (0) jsou binární a textová značka mezery
        /// </summary>
        public short[] rgBarCodeWord;

        /// <summary>
        /// Volitelná sekvence textových bloků, pokud se zde kód chová jako
        /// grafický objekt.
        /// </summary>
        public BarCodeTextElement[] rgTextBlocks;

        /// <summary>
        /// Maskované oblasti pro text; je sekvencí libovolně umístěných
        /// bloků, do kterých lze vkládat text.
        /// </summary>
        public BarCodeMaskedArea[] rgMaskedArea;

        /// <summary>
        /// Popis chyby, pokud čárový kód nebyl správně vytvořen
        /// </summary>
        public string strErrDescription;
    }
}
