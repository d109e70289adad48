using System;
using System.Linq;
using System.Reflection;

namespace FENVINEX.Patterns
{
    /// <summary>
    /// Joins messages from three input ports of type TInput1, TInput2 and
    /// TInput3 into a an object of type TOutput.
    /// </summary>
    /// <typeparam name="TInput1"></typeparam>
    /// <typeparam name="TInput2"></typeparam>
    /// <typeparam name="TInput3"></typeparam>
    /// <typeparam name="TOutput"></typeparam>
    /// <remarks>
    /// Every time this conponent recieves message on all three input ports, 
    /// it will generate a message on the Out_Output port.
    /// </remarks>
    public class JoinToCustomType<TInput1, TInput2, TInput3, TOutput>
    {
        private readonly bool autoReset;
        private TInput1 message1;
        private bool message1Present;
        private TInput2 message2;
        private bool message2Present;
        private TInput3 message3;
        private bool message3Present;
        private readonly Func<TInput1, TInput2, TInput3, TOutput> outputCtor;

        /// <summary>
        /// The public constructor does not reset. Once all three inputs have arrived, every further
        /// input emits again with the latest other values: a1, b1, c1 then a2 gives (a1,b1,c1) and
        /// then (a2,b1,c1).
        /// </summary>
        public JoinToCustomType() : this(false)
        {
        }

        protected JoinToCustomType(bool autoReset)
        {
            this.autoReset = autoReset;
            // The constructor is looked up once, by exact parameter types. A TOutput without a
            // matching constructor fails here with InvalidOperationException rather than at the
            // first output.
            ConstructorInfo ctor = typeof(TOutput).GetConstructor(new Type[] { typeof(TInput1), typeof(TInput2), typeof(TInput3) });
            if (ctor == null)
            {
                throw new InvalidOperationException(string.Format(
                    "Type {0} needs to have a constructor with three parameters of type {1}, {2} and {3} respectively.",
                    typeof(TOutput),
                    typeof(TInput1),
                    typeof(TInput2),
                    typeof(TInput3)));
            }
            outputCtor = (x, y, z) =>
            {
                // Exceptions thrown by the TOutput constructor arrive wrapped in
                // TargetInvocationException.
                return (TOutput)ctor.Invoke(new object[] { x, y, z });
            };
        }

        public event Action<TOutput> Out_Output;

        public void In_Input1(TInput1 message)
        {
            message1 = message;
            message1Present = true;
            if (message2Present && message3Present)
            {
                OutputResult();
            }
        }

        public void In_Input2(TInput2 message)
        {
            message2 = message;
            message2Present = true;
            if (message1Present && message3Present)
            {
                OutputResult();
            }
        }

        public void In_Input3(TInput3 message)
        {
            message3 = message;
            message3Present = true;
            if (message1Present && message2Present)
            {
                OutputResult();
            }
        }

        private void OutputResult()
        {
            TOutput output = outputCtor(message1, message2, message3);
            // Presence is cleared before Out_Output is raised, so inputs sent from a handler begin
            // a fresh set.
            if (autoReset)
            {
                ClearMessagePresence();
            }
            Out_Output(output);
        }

        /// <summary>
        /// Only the flags are cleared. Stored messages stay, but they are not used until each port
        /// receives again.
        /// </summary>
        protected void ClearMessagePresence()
        {
            message1Present = false;
            message2Present = false;
            message3Present = false;
        }
    }

    /// <summary>
    /// Joins messages from two input ports of type TInput1 and
    /// TInput2 into a an object of type TOutput.
    /// </summary>
    /// <typeparam name="TInput1"></typeparam>
    /// <typeparam name="TInput2"></typeparam>
    /// <typeparam name="TOutput"></typeparam>
    /// <remarks>
    /// Every time this conponent recieves message on both input ports, 
    /// it will generate a message on the Out_Output port.
    /// </remarks>
    public class JoinToCustomType<TInput1, TInput2, TOutput>
    {
        private readonly bool autoReset;
        private TInput1 message1;
        private bool message1Present;
        private TInput2 message2;
        private bool message2Present;
        private readonly Func<TInput1, TInput2, TOutput> outputCtor;

        /// <summary>
        /// The public constructor does not reset. Once both inputs have arrived, every further
        /// input emits again with the latest other value: a1, b1 then a2 gives (a1,b1) and then
        /// (a2,b1).
        /// </summary>
        public JoinToCustomType() : this(false)
        {
        }

        protected JoinToCustomType(bool autoReset)
        {
            this.autoReset = autoReset;
            ConstructorInfo ctor = typeof(TOutput).GetConstructor(new Type[] { typeof(TInput1), typeof(TInput2) });
            if (ctor == null)
            {
                throw new InvalidOperationException(string.Format(
                    "Type {0} needs to have a constructor with two parameters of type {1} and {2} respectively.",
                    typeof(TOutput),
                    typeof(TInput1),
                    typeof(TInput2)));
            }
            outputCtor = (x, y) =>
            {
                return (TOutput)ctor.Invoke(new object[] { x, y });
            };
        }

        public event Action<TOutput> Out_Output;

        public void In_Input1(TInput1 message)
        {
            message1 = message;
            message1Present = true;
            if (message2Present)
            {
                OutputResult();
            }
        }

        public void In_Input2(TInput2 message)
        {
            message2 = message;
            message2Present = true;
            if (message1Present)
            {
                OutputResult();
            }
        }

        private void OutputResult()
        {
            TOutput output = outputCtor(message1, message2);
            if (autoReset)
            {
                ClearMessagePresence();
            }
            Out_Output(output);
        }

        protected void ClearMessagePresence()
        {
            message1Present = false;
            message2Present = false;
        }
    }



    /// <summary>
    /// Joins messages from two input ports of type TInput1 and
    /// TInput2 into a an object of type TOutput.  After generation
    /// of the output, all input presence is cleared and the component
    /// is reset to its base state.
    /// </summary>
    /// <typeparam name="TInput1"></typeparam>
    /// <typeparam name="TInput2"></typeparam>
    /// <typeparam name="TOutput"></typeparam>
    /// <remarks>
    /// Every time this conponent recieves message on both input ports, 
    /// it will generate a message on the Out_Output port.
    /// </remarks>
    public class AutoResetJoinToCustomType<TInput1, TInput2, TOutput> :
        JoinToCustomType<TInput1, TInput2, TOutput>
    {
        public AutoResetJoinToCustomType()
            : base(true)
        {
        }
    }

    /// <summary>
    /// Joins messages from two input ports of type TInput1 and
    /// TInput2 into a an object of type TOutput.  Resetting the 
    /// component to its base state must be done explicitly using
    /// the reset event.
    /// </summary>
    /// <typeparam name="TInput1"></typeparam>
    /// <typeparam name="TInput2"></typeparam>
    /// <typeparam name="TOutput"></typeparam>
    /// <remarks>
    /// Every time this conponent recieves message on both input ports, 
    /// it will generate a message on the Out_Output port.
    /// </remarks>
    public class ManualResetJoinToCustomType<TInput1, TInput2, TOutput>
        : JoinToCustomType<TInput1, TInput2, TOutput>
    {
        /// <summary>
        /// Takes an argument and ignores it, so any output event can be wired to the reset.
        /// </summary>
        public void Reset<T>(T ignore)
        {
            Reset();
        }

        public void Reset()
        {
            ClearMessagePresence();
        }
    }
}
