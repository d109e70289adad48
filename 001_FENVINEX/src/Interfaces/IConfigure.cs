/*
 * Declares one Configure call that takes an untyped argument object.
 */
namespace FENVINEX.Interfaces
{
  public interface IConfigure
  {
    void Configure(object args);
  }
}
