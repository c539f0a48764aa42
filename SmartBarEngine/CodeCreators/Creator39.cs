using System;
using System.Xml;

using SmartBarEngine.GraphicsElement;

namespace SmartBarEngine.CodeCreators
{
    /// <summary>
    /// Class for creating graphic data of code-39 bar codes
    /// </summary>
    public class Creator39 : IBarCodeGraphicCreator
    {
        /// <summary>
        /// "39c" and "39ec" append the mod-43 check character; "39e" and "39ec" translate through
        /// the extended map. Any other name turns on neither.
        /// </summary>
        protected bool m_bUseChecksum;
        protected bool m_bUseTranslation;
        public Creator39(string strCodeName)
        {
            m_bUseChecksum = (strCodeName == "39c") || (strCodeName == "39ec");
            m_bUseTranslation = (strCodeName == "39e") || (strCodeName == "39ec");
        }

        // interface impl. IBarCodeGraphicCreator members:
        string IBarCodeGraphicCreator.DefaultValue
        {
            get { return "Bar Code"; }
        }

        public BarCodeGraphicsData TranslateCodeIntoGraphics(string strCode)
        {
            BarCodeGraphicsData result = new BarCodeGraphicsData();

            try
            {
                // black-and-white alphabet: gap between characters, white, black
                result.rgAlphabet = new BarCodeGraphicsGlyph[3];
                // Indices 0 and 1 both draw one white unit. 0 marks the gap between characters, 1
                // a white module inside a character.
                result.rgAlphabet[0].bBlack = false;
                result.rgAlphabet[0].nRelWidth = 1;
                result.rgAlphabet[1].bBlack = false;
                result.rgAlphabet[1].nRelWidth = 1;
                result.rgAlphabet[2].bBlack = true;
                result.rgAlphabet[2].nRelWidth = 1;


                // Escape adds the asterisks and the optional checksum
                string strEscaped = EscapeCode(strCode);

                // word length: twelve modules per character plus one gap
                // between two neighbouring characters
                int length = strEscaped.Length;
                // Example: "A" becomes "*A*", giving 3 * 13 - 1 = 38 entries with no gap after the
                // last character.
                int nWordLength = length * 13 - 1;
                result.rgBarCodeWord = new short[nWordLength];

                // selection of char codes from the table
                XmlElement xe39 = DictionaryAccess.GetSymbology("39");

                for (int i = 0; i < length; i++)
                {
                    // after the first character, there must be gap since
                    // there are two bars right of each other at the same time

                    if (i > 0)
                        result.rgBarCodeWord[i * 13 - 1] = 0;

                    char chCode = strEscaped[i];

                    // The lookup runs on the escaped text, so asterisks and the check character
                    // also need map rows.
                    XmlNode nodeMap = xe39.SelectSingleNode(String.Format("map[@char='{0}']", chCode));

                    if (nodeMap == null)
                    {
                        throw new CodeBuildException(strCode, 
                            String.Format("Znak '{0}' není obsažen v mapě tohoto systému kódu.", chCode));
                    }

                    string strValue = ((XmlElement)nodeMap).GetAttribute("coding");

                    for (int j = 0; j < 12; j++)
                    {
                        // '1' gives a black module (index 2) and anything else a white one (index
                        // 1). Each coding needs at least 12 characters.
                        result.rgBarCodeWord[i * 13 + j] = 
                            (strValue[j] == '1') ? (short)2 : (short)1;
                    }

                }

                // text elements: bottom centered
                result.rgTextBlocks = new BarCodeTextElement[1];
                result.rgTextBlocks[0].Pos = BarCodeTextElementPosition.PosCentered;
                // The caption shows the input as given, without asterisks, check character or
                // escapes.
                result.rgTextBlocks[0].strText = strCode;

                result.bCodeValid = true;
            }
            catch (System.Exception e)
            {
                result.bCodeValid = false;
                result.strErrDescription = e.Message;
            }

            return result;
        }

        protected virtual string TranslateExtendedCode(string strCode)
        {
            // translate characters in the strCode. Obtain the hashtable first.
            // The table keys contain normal characters, while its values are the
            // escape sequences.
            lock (typeof(Creator39))
            {
                // The extended map is built once for all instances. A repeated extmap char makes
                // Add throw.
                if (m_htExtChars == null)
                {
                    m_htExtChars = new System.Collections.Hashtable();
                    XmlElement xe39 = DictionaryAccess.GetSymbology("39");
                    // create the map of all escape sequences:
                    foreach (XmlElement xeExtMap in xe39.SelectNodes("extmap"))
                    {
                        m_htExtChars.Add(xeExtMap.GetAttribute("char"),
                            xeExtMap.GetAttribute("coding"));
                    }
                }
            }


            int nLength = strCode.Length;
            System.Text.StringBuilder sbTranslation = new System.Text.StringBuilder(nLength*2);
            // all characters have to be translated:
            for (int i = 0; i < nLength; i++)
            {
                string strOne = strCode.Substring(i, 1);
                string strExt;

                // find the character in the escape sequence map:
                strExt = m_htExtChars[strOne] as string;
                sbTranslation.Append(strExt != null ? strExt : strOne);
            }

            return sbTranslation.ToString();
        }

        /// <summary> 
        /// This method escapes character sequence, if necessary, as the Code-39 defines two 
        /// standard behavior modes:
        /// 1. Data characters without checksum character surrounding asterisks
        ///  (So basically we simply add the asterisks here).
        /// 2. Data characters including checksum using modulus method; this method says that
        ///  all characters should be assigned a numeric value and that these values should be
        ///  summed up together with the checksum character.
        /// </summary>
        /// <param name="strBaseCode"></param>
        /// <returns></returns>
        protected virtual string EscapeCode(string strBaseCode)
        {
            // Translation or upper-casing happens first, so the check character covers the text
            // actually encoded.
            string strPreformatted = PreformatCode(strBaseCode);

            if (m_bUseChecksum)
            {
                // compute checksum
                XmlElement xe39 = DictionaryAccess.GetSymbology("39");

                // iterate through characters:
                int nCheckSum = 0;
                for (int i = 0; i < strPreformatted.Length; i++)
                {
                    char chCode = strPreformatted[i];
                    // '*' is reserved for the start and stop characters added below.
                    if (chCode == '*')
                    {
                        throw new CodeBuildException(strBaseCode, 
                            "Znak '*' není v tomto kódovém systému povolen.");
                    }

                    string strExprCode = String.Format("map[@char='{0}']", chCode);
                    XmlElement xeCode = xe39.SelectSingleNode(strExprCode) as XmlElement;

                    if (xeCode == null)
                    {
                        throw new CodeBuildException(strBaseCode, 
                            String.Format("Znak '{0}' není obsažen v mapě tohoto systému kódu.", chCode));
                    }

                    nCheckSum += int.Parse(xeCode.GetAttribute("value"));
                }

                // Example: values summing to 50 give 50 % 43 = 7, and the character whose value is
                // 7 is appended. Every remainder 0..42 needs a map row, or the lookup below yields
                // null.
                int nCheckSumIndex = (nCheckSum % 43);

                // now that we have the checksum, get the character:
                XmlElement xeChecksumChar =
                    xe39.SelectSingleNode(String.Format("map[@value={0}]",
                            XmlConvert.ToString(nCheckSumIndex))) as XmlElement;

                // concat the code:
                strPreformatted += xeChecksumChar.GetAttribute("char");
            }
            else if (strPreformatted.IndexOf('*') >= 0)
            {
                throw new CodeBuildException(strBaseCode, 
                    "Znak '*' není v tomto kódovém systému povolen.");
            }

            // The asterisks are added after the check character, so they never count toward it.
            strPreformatted = '*' + strPreformatted + '*';

            return strPreformatted;
        }


        protected virtual string PreformatCode(string strCode)
        {
            if (!m_bUseTranslation)
            {
                // Upper-casing with the invariant culture lets lowercase letters reach map rows,
                // whatever the machine's culture.
                return strCode.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            }

            return TranslateExtendedCode(strCode);
        }

        private static System.Collections.Hashtable m_htExtChars = null;
    }
}
