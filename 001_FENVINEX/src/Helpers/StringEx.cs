/*
 * Text helpers used while scanning flow-definition lines: counting characters or substrings,
 * locating a keyword's braced block in a list of lines, and spacing out camel-case names.
 * FindContentStart and FindContentEnd work as a pair on the same List<string>. The first finds the
 * opening-brace line, and the second walks forward from it until the braces balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENVINEX.Helpers
{
    public static class StringEx
    {
        public static int CountInText(string text, char character)
        {
            int result = 0;
            int idx = 0;
            // Adding 1 moves the next search past the found character and also turns IndexOf's -1
            // into the 0 that stops the loop.
            while ((idx = text.IndexOf(character, idx) + 1) != 0)
            {
                result++;
            }
            return result;
        }

        public static int CountInText(string text, string part)
        {
            int result = 0;
            int idx = 0;
            // Overlapping matches count, because the next search starts one character after the
            // previous hit: "aa" occurs twice in "aaa".
            while ((idx = text.IndexOf(part, idx) + 1) != 0)
            {
                result++;
            }
            return result;
        }

        public static int FindContentStart(this List<string> text, int lineNumber)
        {
            // Returns the first line at or after lineNumber that starts with '{'. If another
            // keyword line or the end of the list comes first, it returns -1, meaning the element
            // has no block.
            while (lineNumber < text.Count)
            {
                if (text[lineNumber].StartsWith("{"))
                {
                    return lineNumber;
                }
                else if (text[lineNumber].StartsWith("Wire:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("Step:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("Flow:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("In:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("Out:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("Remark:"))
                {
                    return -1;
                }
                else if (text[lineNumber].StartsWith("FlowDefinition:"))
                {
                    return -1;
                }
                lineNumber++;
            }
            return -1;
        }

        public static int FindContentEnd(this List<string> text, int lineNumber)
        {
            int curlyBraceCount = 0;
            while(lineNumber < text.Count)
            {
                // Keeps a running brace balance from lineNumber and returns the first line where
                // it is zero. For the lines {, a = "1", } the balance goes 1, 1, 0, so the third
                // index is returned. A start line with no braces returns itself, and -1 means the
                // braces never close.
                curlyBraceCount += CountInText(text[lineNumber], '{');
                curlyBraceCount -= CountInText(text[lineNumber], '}');
                if (curlyBraceCount == 0)
                {
                    return lineNumber;
                }
                lineNumber++;
            }
            return -1;
        }

        public static string SplitCamelCase(this string text)
        {
            List<char> myCharacters = new List<char>(text.ToCharArray());
            List<int> positions = new List<int>();
            // Starting at 1 means a capital first letter gets no space. Only ASCII A to Z count as
            // capitals, so "StepName" becomes "Step Name" and "ABC" becomes "A B C".
            int i = 1;
            for (; i < myCharacters.Count; i++)
			{
                string uppers = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                if (uppers.Contains(myCharacters[i].ToString()))
                {
                    positions.Add(i);
                }
			}
            if (positions.Count == 0)
            {
                return text;
            }
            else
            {
                // Inserting from the last position backwards keeps the earlier recorded positions
                // valid, since each insertion shifts only the characters after it.
                for (i = positions.Count - 1; i >= 0; i-- )
                {
                    myCharacters.Insert(positions[i], ' ');
                }
                string result = string.Empty;
                foreach (char item in myCharacters)
                {
                    result += item.ToString();
                }
                return result;
            }
        }
    }
}
