using System;

namespace FENVINEX.Patterns
{
    /// <summary>
    /// Converts any T object to a void Out_Output event.
    /// </summary>
    public class ConvertToTrigger<T>
    {
        /// <summary>
        /// The argument is discarded and only its arrival matters. Out_Output needs a subscriber.
        /// </summary>
        public void In_Input(T arg) {
            Out_Output();
        }

        /// <summary>
        /// Note: This out event mimics a trigger and has no arguments.
        /// </summary>
        public event Action Out_Output;
    }
}
