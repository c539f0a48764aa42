using System;

using SmartBarEngine.GraphicsElement;


namespace SmartBarEngine.CodeCreators
{
    /// <summary>
    /// Základní třída pro třídy vykreslující EAN kódy
    /// </summary>
    abstract public class CreatorEanBase : IBarCodeGraphicCreator
    {
        protected string m_codeType;		// EAN13, EAN8, EAN...

        public CreatorEanBase(string codeType)
        {
            m_codeType = codeType;
        }

        // vstupní kontrola řetězce
        abstract public void ValidateTheCode(string strCode);

        // tato metoda dekoruje řetězec v tom smyslu, že do něj doplňuje
        // všechny takové identifikátory jako je kontrolní číslice
        abstract public string DecorateTheCode(string strCode);

        // tato metoda vypočítá kontrolní číslici řetězce
        // řetězec může obsahovat kontrolní číslici na konci, negative impact by to nemělo
        abstract public char CalcCheckChar(string strCode);

        // tato metoda vykreslí samotný obsah čárového kódu
        abstract public void CodeSymbol(string strCode, BarCodeGraphicsData barData);

        abstract protected string DefaultValue { get; }
        // interface impl.: IBarCodeGraphicCreator

        string IBarCodeGraphicCreator.DefaultValue
        {
            get { return DefaultValue; }
        }

        /// <summary>
        /// Never lets an exception escape. Any failure in validating, decorating or drawing is
        /// turned into bCodeValid = false, with the exception's Message copied out. Callers must
        /// check bCodeValid before drawing.
        /// </summary>
        public BarCodeGraphicsData TranslateCodeIntoGraphics(string strCode)
        {
            BarCodeGraphicsData result = new BarCodeGraphicsData();

            try
            {
                ValidateTheCode(strCode);

                // From here on, only the decorated string is used, so CodeSymbol sees the check
                // character and other additions.
                string strDecorated = DecorateTheCode(strCode);

                // alfabeta: bílá, černá a maskovaná
                result.rgAlphabet = new BarCodeGraphicsGlyph[3];

                result.rgAlphabet[0].bBlack = false;		// bílá
                result.rgAlphabet[0].nRelWidth = 1;

                result.rgAlphabet[1].bBlack = true;		// černá
                result.rgAlphabet[1].nRelWidth = 1;

                result.rgAlphabet[2].bBlack = false;		// maskovaná, musí mít šířku
                // vždy větší než zbývající dvě
                result.rgAlphabet[2].nRelWidth = 7;

                // kreslení specifické pro jednotlivé druhy EAN
                this.CodeSymbol(strDecorated, result);

                // Reached only if CodeSymbol returns normally. On failure, the alphabet and any
                // partly filled fields stay in result.
                result.bCodeValid = true;
            }
            catch (System.Exception e)
            {
                result.bCodeValid = false;
                result.strErrDescription = e.Message;
            }

            return result;
        }
    }
}
