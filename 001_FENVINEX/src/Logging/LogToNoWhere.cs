/*
 * Implements ILogger with methods that discard every message and argument, so passing this logger
 * in turns logging off.
 */
namespace FENVINEX.Logging
{
    public class LogToNoWhere : ILogger
    {
        public void Log(Category category, string message)
        {
            // Do nothing
        }

        public void LogInfo(string message, params string[] args)
        {
            
        }

        public void LogWarning(string message, params string[] args)
        {
        }

        public void LogError(string message, params string[] args)
        {
        }
    }
}
