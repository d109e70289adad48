/*
 * Turns a file path into a Document holding the file's lines and an AppDefinition whose FlowText
 * holds the same lines, then raises Out_Document. Initialize reopens the file named by the
 * LastFileName setting, so AppConfig.Instance must exist with that key before it runs.
 */
using System;
using System.Collections.Generic;
using FENVINEX.AppDesigner.DataTypes;
using System.IO;
using FENVINEX.DataTypes;
using FENVINEX.Logging;
using FENVINEX.Interfaces;

namespace FENVINEX.AppDesigner.Logic
{
    public class DocumentLoader : IInitialize
    {
        public event Action<Document> Out_Document;

        public void In_LoadFile(string fileName)
        {
            // A path that does not exist is ignored: no setting changes and no event is raised.
            if (File.Exists(fileName))
            {
                // If the path differs from the stored one, AppConfig raises PropertyChanged, and
                // AppConfigHandler writes the change back to the config file.
                AppConfig.Instance.SetValue("LastFileName", fileName);
                Document document = new Document(fileName);
                document.Lines = File.ReadAllLines(fileName);
                document.Application = new AppDefinition();
                document.Application.ErrorLogger = new LogToNoWhere();
                document.Application.ProgressLogger = document.Application.ErrorLogger;
                document.Application.BasicLogger = document.Application.ErrorLogger;
                document.Application.FlowText = new List<string>(File.ReadAllLines(fileName));
                if (Out_Document != null) Out_Document(document);
            }
        }

        public void Initialize(object args)
        {
            string fileName = AppConfig.Instance.GetValueAsString("LastFileName");
            if (!string.IsNullOrEmpty(fileName)) In_LoadFile(fileName);
        }
    }
}
