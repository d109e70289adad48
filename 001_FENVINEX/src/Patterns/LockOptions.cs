/*
 * Offers two choices: a locked or an unlocked thread mode.
 */
namespace FENVINEX.Patterns
{
  public enum LockOptions
  {
    LockedThread,
    UnlockedThread
  }
}
