/*
 * Loads the embedded barcodedef.xml resource once and hands its root element and named symbology
 * elements to the code creators.
 */
using System;
using System.Xml;
using System.Reflection;

namespace SmartBarEngine.CodeCreators
{
    /// <summary>
    /// Provádí otevírání a čtení slovníku čárových kódů.
    /// </summary>
    public class DictionaryAccess
    {
        private static XmlElement s_xeDictionary = null;
        public static XmlElement DictionaryElement
        {
            get
            {
                // The lock makes concurrent first callers share a single load. The cache is set
                // only after Load succeeds, so a failed load is retried on the next call.
                lock (typeof(DictionaryAccess))
                {
                    if (s_xeDictionary == null)
                    {
                        XmlDocument dictionary = new XmlDocument();
                        System.IO.Stream rgResStream =
                            System.Reflection.Assembly.
                                GetExecutingAssembly().GetManifestResourceStream("SmartBarEngine.CodeCreators.barcodedef.xml");

                        dictionary.Load(rgResStream);
                        s_xeDictionary = dictionary.DocumentElement;
                        rgResStream.Close();
                    }
                    return s_xeDictionary;
                }
            }
        }

        /// <summary>
        /// Finds the symbology child by its name attribute and throws an ApplicationException
        /// instead of returning null when none matches.
        /// </summary>
        public static XmlElement GetSymbology(string strName)
        {
            XmlElement xeSymb =
                            DictionaryElement.SelectSingleNode(
                                String.Format("symbology[@name='{0}']", strName))
                                as XmlElement;
            if (xeSymb == null)
            {
                throw new System.ApplicationException(String.Format("Invalid symbology code '{0}'", strName));
            }
            return xeSymb;
        }
    }
}
