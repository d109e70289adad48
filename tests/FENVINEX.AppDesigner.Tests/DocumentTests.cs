/*
 * Tests how the designer takes in documents. NewDocumentPreparer makes an unparsed MainFlow
 * template, and DocumentLoader loads a file, keeps its name in the config and reopens it on
 * Initialize. BackgroundScheduler holds back editor text before DocumentParser parses it. Each
 * test wires the steps' Out_ events to local handlers and calls their In_ methods directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.AppDesigner.Logic;
using Xunit;

namespace FENVINEX.AppDesigner.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void NewDocumentPreparer_SendsUnnamedMainFlowTemplate()
        {
            NewDocumentPreparer preparer = new NewDocumentPreparer();
            Document template = null;
            preparer.Out_DocumentTemplate += document => template = document;

            preparer.In_NewDocument();

            Assert.Equal(string.Empty, template.FileName);
            Assert.Equal("FlowDefinition: MainFlow {", template.Lines[0]);
            Assert.Equal("}", template.Lines[template.Lines.Length - 1]);
            // The template is not parsed, so its application holds no flow definitions yet.
            Assert.Empty(template.Application.FlowDefinitions);
        }

        [Fact]
        public void DocumentLoader_LoadsFileStoresLastFileNameAndReopensItOnInitialize()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "FlowDefinition: MainFlow {", "\tStep: A", "}" });
            // The loader writes the loaded file's name into this config. The empty start value
            // makes the first Initialize open nothing.
            AppConfig config = new AppConfig(new Dictionary<string, string> { { "LastFileName", string.Empty } });
            List<Document> loaded = new List<Document>();
            DocumentLoader loader = new DocumentLoader();
            loader.Out_Document += loaded.Add;

            loader.Initialize(null);
            // A missing file sends no document.
            loader.In_LoadFile(file + ".missing");
            Assert.Empty(loaded);
            loader.In_LoadFile(file);
            // A fresh config carries the stored name, so the next Initialize reopens that file.
            new AppConfig(new Dictionary<string, string> { { "LastFileName", config.GetValueAsString("LastFileName") } });
            loader.Initialize(null);
            File.Delete(file);

            Assert.Equal(file, config.GetValueAsString("LastFileName"));
            // Two documents arrive: one from the direct load and one from the reopen on
            // Initialize.
            Assert.Equal(2, loaded.Count);
            Assert.All(loaded, document => Assert.Equal(file, document.FileName));
            Assert.Equal(new[] { "FlowDefinition: MainFlow {", "\tStep: A", "}" }, loaded[1].Lines);
            // The loader fills Lines and FlowText with the same lines from the file.
            Assert.Equal(loaded[1].Lines, loaded[1].Application.FlowText);
        }

        [Fact]
        public void BackgroundScheduler_SendsLastTextForParsingAfterTwoIdleSeconds()
        {
            BackgroundScheduler scheduler = new BackgroundScheduler();
            DocumentParser parser = new DocumentParser();
            List<Document> parsed = new List<Document>();
            ManualResetEventSlim received = new ManualResetEventSlim();
            scheduler.Out_Document += parser.In_Document;
            parser.Out_Document += document => { parsed.Add(document); received.Set(); };

            // Two changes arrive one second apart. The draft must be replaced by the later text,
            // and parsing must wait until two seconds pass with no change.
            scheduler.In_DocumentChanged("FlowDefinition: Draft {");
            Thread.Sleep(1000);
            DateTime lastChange = DateTime.Now;
            scheduler.In_DocumentChanged(string.Join(Environment.NewLine, "FlowDefinition: MainFlow {", "Step: A", "}"));

            Assert.True(received.Wait(6000));
            Assert.True(DateTime.Now - lastChange >= TimeSpan.FromSeconds(2));
            // This extra wait would catch a late second document, so Single below proves the draft
            // was dropped.
            Thread.Sleep(800);
            Document document = Assert.Single(parsed);
            // Text from the editor carries no file name.
            Assert.Equal(string.Empty, document.FileName);
            Assert.Equal(3, document.Lines.Length);
            Assert.Equal(new[] { "MainFlow" }, document.Application.FlowDefinitions.Keys);
            Assert.Equal(new[] { "A" }, document.Application.FlowDefinitions["MainFlow"].Steps.Collection.Keys);
        }
    }
}
