/*
 * Declares one Initialize call that takes an untyped argument object.
 */
namespace FENVINEX.Interfaces
{
  public interface IInitialize
  {
    void Initialize(object args);
  }
}
