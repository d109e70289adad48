/*
 * Four example steps that pass data only through Out_ events and In_ methods, which the flow's
 * wires join. CommandLineText sends its initialize argument as text, Shouter upper-cases text,
 * WordCounter counts words, and ResultPrinter prints a text with its count.
 */
using System;
using FENVINEX.Interfaces;

namespace FENVINEX.Example
{
    public class CommandLineText : IInitialize
    {
        public event Action<string> Out_Text;

        public void Initialize(object args)
        {
            Out_Text((string)args);
        }
    }

    public class Shouter
    {
        public event Action<string> Out_Text;

        public void In_Text(string text)
        {
            Out_Text(text.ToUpperInvariant());
        }
    }

    public class WordCounter
    {
        public event Action<int> Out_Count;

        public void In_Text(string text)
        {
            // Empty entries are dropped, so "a  b " counts 2 words and an empty text counts 0.
            Out_Count(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }
    }

    public class ResultPrinter
    {
        public void In_Result(Tuple<string, int> result)
        {
            Console.WriteLine("{0} ({1} words)", result.Item1, result.Item2);
        }
    }
}
