/*
 * Loads settings from FENVINEX.AppDesigner.cfg beside the entry assembly and writes edits back to
 * it. GetAppConfig reads every line, maps each setting name to its line index, builds an AppConfig
 * from the values and subscribes to its PropertyChanged. On a change, the handler rewrites only
 * that setting's line in the kept line array, then writes the whole file on a new thread.
 * GetAppConfig must therefore run before any change is handled, and _Lock lets only one write
 * thread write the file at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using FENVINEX.AppDesigner.DataTypes;
using System.ComponentModel;
using System.Threading;

namespace FENVINEX.AppDesigner.Logic
{
    public class AppConfigHandler
    {
        private string _AppConfigPathFileName;
        private string[] _AppConfigLines;
        private Dictionary<string, int> _AppConfigMap;
        private object _Lock = new object();

        public AppConfig GetAppConfig()
        {
            string root = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _AppConfigPathFileName = Path.Combine(root, "FENVINEX.AppDesigner.cfg");

            _AppConfigLines = File.ReadAllLines(_AppConfigPathFileName);
            _AppConfigMap = new Dictionary<string, int>();
            for (int i = 0; i < _AppConfigLines.Length; i++)
            {
                // Lines starting with "//" and blank lines are skipped. For any other line, the
                // trimmed text before the first colon is the setting name, and a name that appears
                // twice makes Add throw.
                if (_AppConfigLines[i].StartsWith("//") || _AppConfigLines[i].Trim().Length == 0) continue;
                string[] split = _AppConfigLines[i].Split(new string[] { ":", }, StringSplitOptions.None);
                _AppConfigMap.Add(split[0].Trim(), i);
            }

            Dictionary<string, string> configValues = GetConfigValues(_AppConfigLines, _AppConfigMap);
            AppConfig appConfig = new AppConfig(configValues);
            appConfig.PropertyChanged += new PropertyChangedEventHandler(AppConfig_PropertyChanged);

            return appConfig;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_AppConfigMap.ContainsKey(e.PropertyName))
            {
                int lineNo = _AppConfigMap[e.PropertyName];
                string line = _AppConfigLines[lineNo];
                // For "Width: 150 // px" this leaves " 150 // px". The text after "//" is kept as
                // the comment, so the line must contain "//". Setting 125 then rewrites the line
                // as "Width: 125 // px".
                string valueAndComment = line.Replace(e.PropertyName + ":", string.Empty);
                string[] parts = valueAndComment.Split(new string[] { "//", }, StringSplitOptions.None);

                string comment = parts[1].Trim();
                AppConfig app = (AppConfig)sender;
                string newLine = string.Format("{0}: {1} // {2}", e.PropertyName, app.GetValueAsString(e.PropertyName), comment);
                _AppConfigLines[lineNo] = newLine;

                // Each change starts its own write thread, and each thread writes the full line
                // array as it stands when that thread runs.
                Thread writeThread = new Thread(() => WriteAppConfigValues());
                writeThread.Start();
            }
        }

        private void WriteAppConfigValues()
        {
            lock (_Lock)
            {
                // The false append flag truncates the file, so the line array replaces the whole
                // file.
                using (StreamWriter sw = new StreamWriter(_AppConfigPathFileName, false))
                {
                    foreach (var line in _AppConfigLines) sw.WriteLine(line);
                    sw.Close();
                }
            }
        }

        private Dictionary<string, string> GetConfigValues(string[] appConfigText, Dictionary<string, int> appConfigMap)
        {
            Dictionary<string, string> appConfigValues = new Dictionary<string, string>();

            // Store app config values into the dictionary.
            foreach (string parameter in appConfigMap.Keys)
            {
                int lineNo = appConfigMap[parameter];
                string line = appConfigText[lineNo];
                // The value is the trimmed text between "Name:" and the first "//": "Width: 150 //
                // px" gives "150", and a line without "//" gives everything after the colon.
                string valueAndComment = line.Replace(parameter + ":", string.Empty);
                string[] parts = valueAndComment.Split(new string[] { "//", }, StringSplitOptions.None);
                appConfigValues.Add(parameter, parts[0].Trim());
            }

            return appConfigValues;
        }
    }
}
