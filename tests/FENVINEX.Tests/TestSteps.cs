/*
 * Supplies minimal steps whose effects can be observed: a source that emits the string it is
 * initialized with, transformers that change text and pass it on, and a sink that records what it
 * receives. It also provides a logger that records formatted lines. Two empty Twin types give two
 * exported types whose full names end the same way.
 */
using System;
using System.Collections.Generic;
using FENVINEX.Interfaces;
using FENVINEX.Logging;

// Step classes that the test flows name. They must be public top-level types, since BuildApp
// finds step types by the end of their full names among the exported types.
namespace FENVINEX.Tests.Steps
{
    public class WordSource : IInitialize
    {
        public event Action<string> Out_Text;

        public void Initialize(object args)
        {
            // The cast requires the initialization argument to be a string or null, and the text
            // is emitted during initialization.
            Out_Text((string)args);
        }
    }

    public class UpperCaser
    {
        public event Action<string> Out_Result;

        public void In_Text(string text)
        {
            Out_Result(text.ToUpperInvariant());
        }
    }

    public class TextSink : IConfigure
    {
        public List<string> Received = new List<string>();

        public void Configure(object args)
        {
            // Configuration is recorded in Received alongside text, so tests can check when it
            // happened relative to the received values.
            Received.Add("configured " + args);
        }

        public void In_Text(string text)
        {
            Received.Add(text);
        }

        public void In_Texts(IEnumerable<string> texts)
        {
            Received.AddRange(texts);
        }
    }

    public static class StaticRelay
    {
        public static event Action<string> Out_Text;

        public static void In_Text(string text)
        {
            // Appends ! before re-emitting, so a passage through this static step is visible in
            // the output.
            Out_Text(text + "!");
        }
    }

    public class Twin
    {
    }
}

namespace FENVINEX.Tests.Other
{
    public class Twin
    {
    }
}

namespace FENVINEX.Tests
{
    public class RecordingLogger : ILogger
    {
        public List<string> Lines = new List<string>();

        public void Log(Category category, string message)
        {
            // Locking Lines keeps concurrent Log calls from interleaving list updates. Each entry
            // is the category name, a colon and the message.
            lock (Lines) Lines.Add(category + ": " + message);
        }

        public void LogInfo(string message, params string[] args)
        {
            // string.Format is applied only when args are given, so a message containing braces
            // but no args is logged as is.
            Log(Category.Info, args.Length == 0 ? message : string.Format(message, args));
        }

        public void LogWarning(string message, params string[] args)
        {
            Log(Category.Warning, args.Length == 0 ? message : string.Format(message, args));
        }

        public void LogError(string message, params string[] args)
        {
            Log(Category.Error, args.Length == 0 ? message : string.Format(message, args));
        }
    }
}
