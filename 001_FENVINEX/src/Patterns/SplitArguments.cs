/*
 * Splits a multi-argument call into one event per argument, raised in argument order, so each
 * value can be wired on separately; every event needs a handler, as each is invoked directly.
 */
#region Using directives

using System;

#endregion

namespace FENVINEX.Patterns
{
    public class SplitArguments<S, T>
    {
        public void In_Input(S input1, T input2)
        {
            Out_Output1(input1);
            Out_Output2(input2);
        }

        public event Action<S> Out_Output1;
        public event Action<T> Out_Output2;
    }

    public class SplitArguments<R, S, T>
    {
        public void In_Input(R input1, S input2, T input3)
        {
            Out_Output1(input1);
            Out_Output2(input2);
            Out_Output3(input3);
        }

        public event Action<R> Out_Output1;
        public event Action<S> Out_Output2;
        public event Action<T> Out_Output3;
    }
}
