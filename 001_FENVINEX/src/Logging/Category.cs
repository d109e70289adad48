/*
 * Lists the three severity levels a log message can carry.
 */
namespace FENVINEX.Logging
{
  public enum Category
  {
    Info,
    Warning,
    Error
  }
}
