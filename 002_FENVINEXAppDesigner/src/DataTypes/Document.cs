/*
 * A piece of FDL source: its file name, its text as lines, and the AppDefinition built from those
 * lines that DocumentParser passes along.
 */
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.DataTypes
{
    public class Document
    {
        private string _FileName;
        private string[] _Lines;
        private string _Text;
        private AppDefinition _Application;

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string[] Lines
        {
            get { return _Lines; }
            set { _Lines = value; }
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public AppDefinition Application
        {
            get { return _Application; }
            set { _Application = value; }
        }

        /// <summary>
        /// Text starts as null; callers fill Lines and Application after construction.
        /// BackgroundScheduler passes an empty file name for text that did not come from a file.
        /// </summary>
        public Document(string fileName)
        {
            FileName = fileName;
            Text = null;
        }
    }
}
