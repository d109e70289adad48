/*
 * Turns the standard (sender, EventArgs) handler shape into one event carrying both values in a
 * single object; the nested StandardEventToStream wraps each call, and the internal constructor
 * keeps creation inside this assembly.
 */
#region Using directives

using System;

#endregion

namespace FENVINEX.Patterns
{
    public class ConvertStandardEventToStreamArgs
    {
        public object Sender { get; private set; }
        public EventArgs Args { get; private set; }

        internal ConvertStandardEventToStreamArgs(object sender, EventArgs args)
        {
            Sender = sender;
            Args = args;
        }

        public class StandardEventToStream
        {
            public void In_Input(object sender, EventArgs args)
            {
                Out_Output(new ConvertStandardEventToStreamArgs(sender, args));
            }

            public event Action<ConvertStandardEventToStreamArgs> Out_Output;
        }
    }
}
