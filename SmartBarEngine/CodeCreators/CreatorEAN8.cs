/*
 * Produces EAN-8 bar data through the same base-class sequence: ValidateTheCode, then
 * DecorateTheCode to an 8-digit string, then CodeSymbol. No parity digit is involved, so all four
 * left digits use the charLO attribute and the four right digits use charR from the dictionary's
 * ean symbology. The word has 69 entries that index the base alphabet: 0 white, 1 black, 2 the
 * wider masked gap.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Text.RegularExpressions;

using SmartBarEngine.GraphicsElement;


namespace SmartBarEngine.CodeCreators
{

    public class CreatorEAN8 : CreatorEanBase
    {


        public CreatorEAN8(string strCodeName)
            : base(strCodeName)
        {
        }

        protected override string DefaultValue
        {
            get { return "0000000"; }
        }


        /// <summary>
        /// Requires 7 or 8 digits. An 8th digit must match the computed check digit, or a
        /// CodeBuildException is raised.
        /// </summary>
        public override void ValidateTheCode(string strCode)
        {
            // ValidateTheCode je volaná z TranslateCodeIntoGraphics


            Regex regTest = new Regex(@"^[0-9]{7,8}$");

            if (!regTest.Match(strCode).Success)
            {
                throw new CodeBuildException(strCode, "Tato hodnota není pro zvolený typ čárového kódu platná. ");
            }

            if (strCode.Length == 8 && strCode[7] != CalcCheckChar(strCode))
            {
                throw new CodeBuildException(strCode, "Neplatná kontrolní číslice, neplatný EAN/UPC kód");
            }
        }


        /// <summary>
        /// Keeps the first seven digits and appends the recomputed check digit, so valid 7- and
        /// 8-digit inputs give the same 8-digit string.
        /// </summary>
        public override string DecorateTheCode(string strCode)
        {
            return strCode.Substring(0, 7) + System.Char.ToString(CalcCheckChar(strCode));
        }

        /// <summary>
        /// Only the first seven digits count, weighted 3, 1, 3, ... from the seventh leftwards.
        /// Example: 1234567 sums to 21+6+15+4+9+2+3 = 60, and the remainder 0 keeps the check digit
        /// at 0, giving 12345670.
        /// </summary>
        public override char CalcCheckChar(string strCode)
        {
            int checksum = 0;
            bool bWeight3 = true;

            int nIterCount = System.Math.Min(strCode.Length, 7);

            while (nIterCount > 0)
            {
                nIterCount--;
                int i = int.Parse(System.Char.ToString(strCode[nIterCount]));

                // posledni znak stahujeme jako check-char
                checksum += (bWeight3 ? 3 : 1) * i;

                bWeight3 = !bWeight3;
            }

            int nCheckDigit = checksum % 10;
            if (nCheckDigit > 0)
            {
                nCheckDigit = 10 - nCheckDigit;
            }

            return nCheckDigit.ToString(CultureInfo.InvariantCulture.NumberFormat)[0];
        }


        /// <summary>
        /// The entries are laid out as quiet zone 0, start guard 1-3, left digits 4-31, centre
        /// guard 32-36, right digits 37-64, end guard 65-67 and quiet zone 68.
        /// </summary>
        public override void CodeSymbol(string strCode, BarCodeGraphicsData barData)
        {
            XmlElement xeSelectedCode =
                DictionaryAccess.DictionaryElement.SelectSingleNode("symbology[@name='ean']") as XmlElement;

            // 2 okraje + 2x3 koncové značky + 5 centrální značka + 8 znaků * 7
            barData.rgBarCodeWord = new short[2 + 6 + 5 + 56];

            // koncové značky:
            barData.rgBarCodeWord[0] = 2;		// bílá
            barData.rgBarCodeWord[1] = 1;		// černá
            barData.rgBarCodeWord[2] = 0;		// bílá
            barData.rgBarCodeWord[3] = 1;		// černá

            barData.rgBarCodeWord[32] = 0;		// bílá centrální značka
            barData.rgBarCodeWord[33] = 1;		// černá
            barData.rgBarCodeWord[34] = 0;		// bílá
            barData.rgBarCodeWord[35] = 1;		// černá
            barData.rgBarCodeWord[36] = 0;		// bílá

            barData.rgBarCodeWord[65] = 1;		// černá
            barData.rgBarCodeWord[66] = 0;		// bílá
            barData.rgBarCodeWord[67] = 1;		// černá
            barData.rgBarCodeWord[68] = 2;		// bílá

            // left part
            for (int i = 0; i < 4; i++)
            {
                // Digit i starts at 4 + 7i, so digit 3 ends at 31, just before the centre guard.
                int baseIdx = 4 + i * 7;

                string strSequence =
                    xeSelectedCode.SelectSingleNode(String.Format("map[@value='{0}']/@charLO", strCode[i])).Value;

                for (int j = 0; j < 7; j++)
                {
                    barData.rgBarCodeWord[baseIdx + j] = (strSequence[j] == '1') ? (short)1 : (short)0;
                }

            }

            for (int i = 4; i < 8; i++)
            {
                // Digit 4 starts at 37 and digit 7 ends at 64, before the end guard.
                int baseIdx = 37 + (i - 4) * 7;

                string strSequence =
                    xeSelectedCode.SelectSingleNode(String.Format("map[@value='{0}']/@charR", strCode[i])).Value;

                for (int j = 0; j < 7; j++)
                {
                    barData.rgBarCodeWord[baseIdx + j] = (strSequence[j] == '1') ? (short)1 : (short)0;
                }

            }

            // maskované oblasti pro text
            barData.rgMaskedArea = new BarCodeMaskedArea[2];
            // There are two masked areas, one over each 28-module half, and they hold the two
            // 4-digit text blocks. Unlike EAN-13, the quiet zones are not masked.
            barData.rgMaskedArea[0].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[0].startBar = 4;
            barData.rgMaskedArea[0].barCount = 28;

            barData.rgMaskedArea[1].positionType = BarCodeMaskedAreaPositionTypes.Bottom;
            barData.rgMaskedArea[1].startBar = 37;
            barData.rgMaskedArea[1].barCount = 28;

            // text
            barData.rgTextBlocks = new BarCodeTextElement[2];

            barData.rgTextBlocks[0].Pos = BarCodeTextElementPosition.PosInMaskedArea;
            barData.rgTextBlocks[0].strText = strCode.Substring(0, 4);

            barData.rgTextBlocks[1].Pos = BarCodeTextElementPosition.PosInMaskedArea;
            barData.rgTextBlocks[1].strText = strCode.Substring(4, 4);
        }
    }
}
