/*
 * Writes log messages as timestamped lines to one file, opening and closing the file on every
 * write so each line is on disk once Log returns. The constructor replaces any existing file with
 * a start line. Later writes append under a per-instance lock, so concurrent callers on the same
 * instance neither interleave lines nor collide when opening the file.
 */
using System;
using System.IO;

namespace FENVINEX.Logging
{
    public class LogToFile : ILogger
    {
        private object _Lock = new object();
        private string _PathFileName = null;

        public LogToFile(string pathFileName)
        {
            _PathFileName = pathFileName;
            // Passing false for append discards whatever the file held before.
            using (StreamWriter sw = new StreamWriter(_PathFileName, false))
            {
                string messagestring = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ": INFO: ProgressLogger startet!";
                sw.WriteLine(messagestring);
                sw.Close();
            }
        }

        public void Log(Category category, string message)
        {
            lock (_Lock)
            {
                using (StreamWriter sw = new StreamWriter(_PathFileName, true))
                {
                    string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    string type;
                    switch (category)
                    {
                        case Category.Info:
                            type = "INFO";
                            break;
                        case Category.Warning:
                            type = "WARNING";
                            break;
                        case Category.Error:
                            type = "ERROR";
                            break;
                        default:
                            type = "UNDEFINED MESSAGETYPE";
                            break;
                    }
                    // Each line reads local timestamp to the second, category word and message,
                    // separated by ": ".
                    string messagestring = string.Format("{0}: {1}: {2}", timestamp, type, message);
                    sw.WriteLine(messagestring);
                    sw.Close();
                }
            }
        }

        public void LogInfo(string message, params string[] args)
        {
            // string.Format runs only when arguments are given, so a message without arguments may
            // contain literal braces without causing a FormatException. The warning and error
            // methods follow the same rule.
            if (args.Length == 0)
            {
                Log(Category.Info, message);
            }
            else
            {
                string messageString = string.Format(message, args);
                Log(Category.Info, messageString);
            }
        }

        public void LogWarning(string message, params string[] args)
        {
            if (args.Length == 0)
            {
                Log(Category.Warning, message);
            }
            else
            {
                string messageString = string.Format(message, args);
                Log(Category.Warning, messageString);
            }
        }

        public void LogError(string message, params string[] args)
        {
            if (args.Length == 0)
            {
                Log(Category.Error, message);
            }
            else
            {
                string messageString = string.Format(message, args);
                Log(Category.Error, messageString);
            }
        }
    }
}
