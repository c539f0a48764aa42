using System;
using System.Collections;
using System.Xml;

using SmartBarEngine.GraphicsElement;

namespace SmartBarEngine.CodeCreators
{
    /// <summary>
    /// Vytváří grafická data pro čárové kódy tvaru code-128
    /// </summary>
    public class Creator128 : IBarCodeGraphicCreator
    {
        /// <summary>
        /// Hledá binární kód pro jeden text
        /// </summary>
        /// 
        static private Hashtable[] m_rgTables;
        /// <summary>
        /// m_rgGlyphs is indexed by Code-128 value (0..106) and holds that value's module string.
        /// Both statics are shared by all instances and built once.
        /// </summary>
        static private string[] m_rgGlyphs;

        protected string m_strCodeName;

        public Creator128(string strCodeName)
        {
            m_strCodeName = strCodeName;


            // The null test sits inside the lock, so two constructors running at the same time
            // cannot both build the shared tables.
            lock (typeof(Creator128))
            {
                if (m_rgTables == null)
                {
                    constructTables();
                }
            }
        }
        private void constructTables()
        {
            m_rgTables = new Hashtable[3];  // for A,B,C tables
            for (int i = 0; i < 3; i++)
            {
                m_rgTables[i] = new Hashtable();
            }

            // Sized for values 0..106. A map row whose value lies outside that range throws here
            // and aborts the constructor.
            m_rgGlyphs = new string[107];   // the count of Code-128 codes

            string[] sChars = new string[3] { "charA", "charB", "charC" };
            XmlElement xe128 = DictionaryAccess.GetSymbology("128");

            // this operation is not critical for performance, use XPath
            foreach (XmlElement xeMap in xe128.SelectNodes("map"))
            {
                int iValueCode = XmlConvert.ToInt32(xeMap.GetAttribute("value"));
                for (int i = 0; i < 3; i++)
                {
                    // One row registers its A, B and C character under the same value. If a key
                    // repeats, the row read last wins.
                    m_rgTables[i][xeMap.GetAttribute(sChars[i])] = iValueCode;
                }
                // Each coding string needs at least 11 characters, because
                // TranslateCodeIntoGraphics reads positions 0..10.
                m_rgGlyphs[iValueCode] = xeMap.GetAttribute("coding");
            }
        }


        /// <summary>
        /// Implementace rozhraní pro grafické vykreslování
        /// </summary>
        /// <param name="strCode"></param>
        /// <returns></returns>
        public BarCodeGraphicsData TranslateCodeIntoGraphics(string strCode)
        {
            BarCodeGraphicsData result = new BarCodeGraphicsData();
            try
            {

                // precalc the byte stream:
                ArrayList rgValueBytes = new ArrayList();   // vektor čísel reprezentujících
                // jednotlivé znaky v rámci aktuální tabulky
                encodeByteStream(rgValueBytes, strCode);

                // n counts every value from encodeByteStream: start, table switches, data,
                // checksum and stop. Example: "12" gives 105, 12, 14, 106, so n = 4 and the word
                // has 4 * 11 + 2 = 46 modules.
                int n = rgValueBytes.Count;

                // alfabeta: bílá a černá
                int cCodeLength = n * 11 + 2;     // precalc code length for array allocation


                // rgBarCodeWord stores indices into this alphabet: 0 for a white module, 1 for a
                // black one, both one unit wide.
                result.rgAlphabet = new BarCodeGraphicsGlyph[2];

                result.rgAlphabet[0].bBlack = false;    // bílá mezera
                result.rgAlphabet[0].nRelWidth = 1;


                result.rgAlphabet[1].bBlack = true;     // černá čárka
                result.rgAlphabet[1].nRelWidth = 1;

                // určení disipozice jednotlivých černých a bílých
                // pomocí relačních čísiel jako index do alfabety
                result.rgBarCodeWord = new short[cCodeLength];
                for (int i = 0; i < n; i++)
                {
                    string strGlyph = m_rgGlyphs[(int)rgValueBytes[i]];
                    for (int j = 0; j < 11; j++)
                    {
                        result.rgBarCodeWord[i * 11 + j] =
                            (strGlyph[j] == '1') ? (short)1 : (short)0;
                    }
                }

                // termination bar
                result.rgBarCodeWord[n * 11] = 1;     // černá
                // These two black modules are the + 2 in cCodeLength, because the stop value
                // supplies only 11.
                result.rgBarCodeWord[n * 11 + 1] = 1; // černá

                // text elements: bottom centered
                result.rgTextBlocks = new BarCodeTextElement[1];
                result.rgTextBlocks[0].Pos = BarCodeTextElementPosition.PosCentered;
                result.rgTextBlocks[0].strText = strCode;

                result.bCodeValid = true;
            }
            catch (System.Exception e)
            {
                // Any failure, such as a character found in neither A nor B, comes back in the
                // result instead of being thrown.
                result.bCodeValid = false;
                result.strErrDescription = e.Message;
            }
            return result;
        }

        /// <summary>
        /// This class concatenates translation of the code from 
        /// individual characters into value representing a combination
        /// of table (A,B,C) and position - this does not correspond to
        /// the binary (black-and-white) coding of the bar-code !
        /// 
        /// The purpose of this method is that it could be used for correction
        /// computation, which (afaik) cannot be computed between succeeding
        /// bitmaps.
        /// 
        /// For char sequences specified as digit-only, a heristic is used to
        /// make decision into which table should the characters be encoded.
        /// 
        /// </summary>
        /// <param name="rgEncBytes"></param>
        /// <param name="strCode"></param>
        protected void encodeByteStream(ArrayList rgEncBytes, string strCode)
        {
            // -1 means no start symbol has been emitted yet; 0, 1 and 2 stand for tables A, B and
            // C.
            int iTableLastUsed = -1;        // nepoužita žádná tabulka, pokud je -1


            string[] rgStartChars = new string[3] { "__Code_A", "__Code_B", "__Code_C" };

            // init invariants: checksum
            int nCheckSum = 0;
            // The start symbol enters the checksum directly with weight 1, so the first data value
            // also gets weight 1.
            int nWeight = 0;


            for (int iChar = 0, iCount = strCode.Length; iChar < iCount; iChar++)
            {
                int iTableToUse = iTableLastUsed;
                int iTranslation = -1;

                // skupiny číslic se kódují v tabulce C
                int remLength = iCount - iChar;
                // Table C is used only when at least two characters remain and the next min(4,
                // remaining) are all digits. So "123" packs "12" into C and sends "3" through A,
                // while "12AB" is encoded one character at a time.
                if (remLength > 1 && hasDigitCount(strCode, iChar, Math.Min(4, remLength)))
                {
                    iTableToUse = 2;
                }
                else
                {


                    // ASCII znak vezmeme jako jednoznakový řetězec
                    string strChar = Char.ToString(strCode[iChar]);

                    object oTranslation = null;

                    // The current table A or B is tried first, so no switch symbol is spent.
                    if (iTableLastUsed == 0 || iTableLastUsed == 1)
                    {
                        oTranslation = m_rgTables[iTableLastUsed][strChar];
                    }
                    // Then A and then B are tried, skipping whichever was just tried. Coming from
                    // C or from the start, A comes first.
                    if (oTranslation == null && iTableLastUsed != 0)
                    {
                        oTranslation = m_rgTables[0][strChar];
                        iTableToUse = 0;
                    }
                    if (oTranslation == null && iTableLastUsed != 1)
                    {
                        oTranslation = m_rgTables[1][strChar];
                        iTableToUse = 1;
                    }

                    if (oTranslation == null)
                    {
                        throw new CodeBuildException(strCode, String.Format("Nepovedlo se najít ekvivalent pro znak '{0}'", strChar));
                    }

                    iTranslation = (int)oTranslation;
                }

                // při vstupu do jiné tabulky je před znakem vložen návěstní symbol startu
                //                  tabulky jako jeden doplňkový znak
                if (iTableLastUsed != iTableToUse)
                {
                    int tableFlag;

                    // The start value is 103, 104 or 105 for A, B or C, and the checksum begins
                    // with it.
                    if (iTableLastUsed == -1)
                    {
                        // explicit start char
                        tableFlag = 103 + iTableToUse;
                        nCheckSum = tableFlag;  // kontrolní součet moduluje startovací znak jako první znak
                    }
                    else
                    {
                        // insert extra table change indication (from A to B etc)
                        tableFlag = (int)m_rgTables[iTableLastUsed][rgStartChars[iTableToUse]];
                        nCheckSum += tableFlag * nWeight;
                    }

                    rgEncBytes.Add(tableFlag);      // je-li zmena tabulky, pridej tabulkovy znak
                    nWeight++;
                }


                iTableLastUsed = iTableToUse;

                // Two digits are always present here, since table C is chosen only after
                // hasDigitCount confirmed at least two.
                if (iTableLastUsed == 2)
                {
                    // computing numeric byte, this is kind of encoding is twice as
                    // efficient as writing one-by-one,
                    // the digits are obtained by simple string-to-int conversion
                    iTranslation = int.Parse(strCode.Substring(iChar, 2));
                    iChar++;        // we consumed one more char
                }

                rgEncBytes.Add(iTranslation);       // hodnota znaku v aktualni tabulce musi
                nCheckSum += iTranslation * nWeight;     // prispet do kontrolniho souctu
                nWeight++;


            }

            // finish with the checksum and termination char
            rgEncBytes.Add(nCheckSum % 103);
            // Stop value. The checksum before it is the weighted sum mod 103, e.g. 117 % 103 = 14
            // for "12".
            rgEncBytes.Add(106);
        }

        /// <summary>
        /// Returns false as soon as the range runs past the end of the string or holds a non-digit.
        /// </summary>
        protected bool hasDigitCount(string strCode, int nFrom, int nCount)
        {
            int nLength = strCode.Length;
            if (nFrom + nCount > nLength)
            {
                return false;
            }
            for (int i = 0; i < nCount; i++)
            {
                if (!Char.IsDigit(strCode, nFrom + i))
                {
                    return false;
                }
            }
            return true;
        }

        public string DefaultValue
        {
            get { return "Code 128 - 00000"; }
        }
    }
}
