/*
 * Accepts a value and discards it, giving a flow output a sink.
 */
#region Using directives

#endregion

namespace FENVINEX.Patterns
{
    public class Terminator<T>
    {
        public void In_Input(T value)
        {
        }
    }
}
