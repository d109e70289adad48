/*
 * Names the two directions, In and Out, with fixed integer values.
 */
namespace FENVINEX.DataTypes
{
  public enum Directions
  {
    In = 0, 
    Out = 1
  }
}
