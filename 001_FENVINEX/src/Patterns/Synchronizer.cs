/*
 * Forwards a call to the SynchronizationContext captured when the object was built, such as a UI
 * thread's, using Send so Process blocks until Result's handlers finish.
 */
#region Using directives

using System;
using System.Threading;

#endregion

namespace FENVINEX.Patterns
{
    public class Synchronizer<T>
    {
        private readonly SynchronizationContext synchronizationContext;

        public Synchronizer()
        {
            // With no current context, the default SynchronizationContext runs the callback on the
            // calling thread.
            synchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public void Process(T t)
        {
            synchronizationContext.Send(x => Result(t), null);
        }

        public event Action<T> Result;
    }

    public class Synchronizer
    {
        private readonly SynchronizationContext synchronizationContext;

        public Synchronizer()
        {
            synchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public void Process()
        {
            synchronizationContext.Send(x => Result(), null);
        }

        public event Action Result;
    }
}
