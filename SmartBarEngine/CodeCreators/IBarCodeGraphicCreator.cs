using SmartBarEngine.GraphicsElement;

namespace SmartBarEngine.CodeCreators
{
    /// <summary>
    /// Převádí hodnotu čárového kódu daného typu na jeho grafická data.
    /// </summary>
    public interface IBarCodeGraphicCreator
    {
        /// <summary>
        /// Hodnota, která se vykreslí místo hodnoty, kterou tento typ kódu nedokáže zakódovat.
        /// </summary>
        string DefaultValue { get; }

        /// <summary>
        /// Returns the drawing data for strCode in this creator's code type; see DefaultValue for
        /// values it cannot encode.
        /// </summary>
        BarCodeGraphicsData TranslateCodeIntoGraphics(string strCode);
    }
}
