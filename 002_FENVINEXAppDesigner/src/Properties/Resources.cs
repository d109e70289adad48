using System.IO;

namespace FENVINEX.AppDesigner.Properties
{
    /// <summary>
    /// Resources embedded in the designer's assembly.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The designer's own flow definition, from FENVINEX.AppDesigner.fenvinex.
        /// </summary>
        internal static string FENVINEX_AppDesigner
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("FENVINEX.AppDesigner.fenvinex"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
