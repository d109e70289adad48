/*
 * Writes messages either by category or through per-level calls with format arguments.
 */
namespace FENVINEX.Logging
{
  public interface ILogger 
  {
    void Log(Category category, string message);

    void LogInfo(string message, params string[] args);
    void LogWarning(string message, params string[] args);
    void LogError(string message, params string[] args);
  }
}
