/*
 * Offers two thread choices, IsBackgroundThread and IsIndipendantThread.
 */
namespace FENVINEX.Patterns
{
  public enum ThreadOptions
  {
    IsBackgroundThread,
    IsIndipendantThread
  }
}
