/*
 * Turns a 12- or 13-digit EAN-13 value into bar data. The base class's TranslateCodeIntoGraphics
 * calls ValidateTheCode, then DecorateTheCode, then CodeSymbol with the decorated 13-digit string,
 * and catches any exception into an invalid result. CalcCheckChar serves both validation and
 * decoration. Symbol patterns come from the shared dictionary's ean symbology. CodeSymbol fills a
 * 97-entry word whose values index the base class alphabet: 0 white, 1 black, 2 the wider masked
 * gap.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Globalization;

using SmartBarEngine.GraphicsElement;


namespace SmartBarEngine.CodeCreators
{

    public class CreatorEAN13 : CreatorEanBase
    {



        public CreatorEAN13(string strCodeName)
            : base(strCodeName)
        {
        }

        protected override string DefaultValue
        {
            get { return "000000000000"; }
        }


        /// <summary>
        /// Requires 12 or 13 digits. A 13th digit must equal the computed check digit, or a
        /// CodeBuildException is thrown.
        /// </summary>
        public override void ValidateTheCode(string strCode)
        {
            // ValidateTheCode je volaná z TranslateCodeIntoGraphics

            Regex regTest = new Regex(@"^[0-9]{12,13}$");

            if (!regTest.Match(strCode).Success)
            {
                throw new CodeBuildException(strCode, "Tato hodnota není pro zvolený typ čárového kódu platná. ");
            }

            if (strCode.Length == 13 && strCode[12] != CalcCheckChar(strCode))
            {
                throw new CodeBuildException(strCode, "Neplatná kontrolní číslice, neplatný EAN/UPC kód");
            }
        }


        /// <summary>
        /// Works for both accepted lengths: it keeps the first 12 digits and appends the recomputed
        /// check digit, so a valid 13-digit input comes back unchanged.
        /// </summary>
        public override string DecorateTheCode(string strCode)
        {
            return strCode.Substring(0, 12) + System.Char.ToString(CalcCheckChar(strCode));
        }

        /// <summary>
        /// Weights the digits 3, 1, 3, ... starting from the twelfth digit and moving left, and
        /// ignores any 13th digit. Example: 123456789012 gives a weighted sum of 92, and 92 % 10 =
        /// 2, so the check digit is 10 - 2 = 8, giving 1234567890128.
        /// </summary>
        public override char CalcCheckChar(string strCode)
        {
            int checksum = 0;
            bool bWeight3 = true;

            int nIterCount = System.Math.Min(strCode.Length, 12);

            while (nIterCount > 0)
            {
                nIterCount--;
                int i = int.Parse(System.Char.ToString(strCode[nIterCount]));

                // posledni znak stahujeme jako check-char
                checksum += (bWeight3 ? 3 : 1) * i;

                bWeight3 = !bWeight3;
            }

            // A remainder of 0 keeps the check digit at 0 instead of turning it into 10, so the
            // result is always a single digit.
            int nCheckDigit = checksum % 10;
            if (nCheckDigit > 0)
            {
                nCheckDigit = 10 - nCheckDigit;
            }

            return nCheckDigit.ToString(CultureInfo.InvariantCulture.NumberFormat)[0];
        }

        /// <summary>
        /// Expects the decorated 13-digit string. The 97 entries are laid out as quiet zone 0,
        /// start guard 1-3, six left digits 4-45, centre guard 46-50, six right digits 51-92, end
        /// guard 93-95 and quiet zone 96.
        /// </summary>
        public override void CodeSymbol(string strCode, BarCodeGraphicsData barData)
        {


            XmlElement xeSelectedCode = DictionaryAccess.DictionaryElement.SelectSingleNode("symbology[@name='ean']") as XmlElement;

            // koncové značky:
            barData.rgBarCodeWord = new short[95 + 1 + 1];
            barData.rgBarCodeWord[0] = 2;		// bílá
            barData.rgBarCodeWord[1] = 1;		// černá
            barData.rgBarCodeWord[2] = 0;		// bílá
            barData.rgBarCodeWord[3] = 1;		// černá

            barData.rgBarCodeWord[46] = 0;		// bílá centrální značka
            barData.rgBarCodeWord[47] = 1;		// černá
            barData.rgBarCodeWord[48] = 0;		// bílá
            barData.rgBarCodeWord[49] = 1;		// černá
            barData.rgBarCodeWord[50] = 0;		// bílá

            barData.rgBarCodeWord[93] = 1;		// černá
            barData.rgBarCodeWord[94] = 0;		// bílá
            barData.rgBarCodeWord[95] = 1;		// černá
            barData.rgBarCodeWord[96] = 2;		// bílá

            // levá polovina čárového kódu:
            char chParityIndex = strCode[0];

            // The first digit gets no bars of its own. It selects a parity pattern, and the
            // pattern's i-th letter is appended to charL to pick the attribute used for left digit
            // i.
            string strParitySequence =
                xeSelectedCode.SelectSingleNode(String.Format("parity[@val='{0}']/@pattern", chParityIndex)).Value;

            for (int i = 1; i <= 6; i++)
            {
                // Each digit takes 7 modules: digit 1 starts at 4 and digit 6 starts at 39, ending
                // at 45 just before the centre guard.
                int baseIdx = 4 + (i - 1) * 7;

                string strSequence =
                    xeSelectedCode.SelectSingleNode(String.Format("map[@value='{0}']/@charL{1}", strCode[i], strParitySequence[i - 1])).Value;

                for (int j = 0; j < 7; j++)
                {
                    barData.rgBarCodeWord[baseIdx + j] = (strSequence[j] == '1') ? (short)1 : (short)0;
                }

            }

            // pravá polovina
            for (int i = 7; i <= 12; i++)
            {
                // Right-half digits always use charR. Digit 7 starts at 51 and digit 12 ends at
                // 92, just before the end guard.
                int baseIdx = 51 + (i - 7) * 7;

                string strSequence =
                    xeSelectedCode.SelectSingleNode(String.Format("map[@value='{0}']/@charR", strCode[i])).Value;

                for (int j = 0; j < 7; j++)
                {
                    barData.rgBarCodeWord[baseIdx + j] = (strSequence[j] == '1') ? (short)1 : (short)0;
                }

            }

            // maskované oblasti pro text
            barData.rgMaskedArea = new BarCodeMaskedArea[4];
            // The masked areas cover both quiet-zone entries and both 42-module digit halves,
            // leaving the guards unmasked.
            barData.rgMaskedArea[0].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[0].startBar = 0;
            barData.rgMaskedArea[0].barCount = 1;

            barData.rgMaskedArea[1].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[1].startBar = 4;
            barData.rgMaskedArea[1].barCount = 42;

            barData.rgMaskedArea[2].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[2].startBar = 51;
            barData.rgMaskedArea[2].barCount = 42;

            barData.rgMaskedArea[3].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[3].startBar = 96;
            barData.rgMaskedArea[3].barCount = 1;

            // text
            barData.rgTextBlocks = new BarCodeTextElement[3];

            // Text blocks are the leading digit alone, then digits 1-6, then digits 7-12, matching
            // the two bar halves.
            barData.rgTextBlocks[0].Pos = BarCodeTextElementPosition.PosInMaskedArea;
            barData.rgTextBlocks[0].strText = strCode.Substring(0, 1);

            barData.rgTextBlocks[1].Pos = BarCodeTextElementPosition.PosInMaskedArea;
            barData.rgTextBlocks[1].strText = strCode.Substring(1, 6);

            barData.rgTextBlocks[2].Pos = BarCodeTextElementPosition.PosInMaskedArea;
            barData.rgTextBlocks[2].strText = strCode.Substring(7, 6);
        }
    }
}
