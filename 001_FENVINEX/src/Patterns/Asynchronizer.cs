/*
 * Passes an event on through a new thread. Each In_Input call starts its own thread, which raises
 * Out_Output, so the caller returns at once. The generic form carries a value and the plain form a
 * bare trigger. Background threads do not keep the process alive. The locked option makes handler
 * runs for one instance take turns, while the unlocked option lets them overlap.
 */
using System;
using System.Threading;

namespace FENVINEX.Patterns
{
    public class Asynchronizer<T>
    { 
        private ThreadOptions _ThreadOption;
        private LockOptions _LockOption;
        private object _Lock = new object();

        public Asynchronizer(ThreadOptions threadOption, LockOptions lockOption)
        {
            _ThreadOption = threadOption;
            _LockOption = lockOption;
        }

        public void In_Input(T input)
        {
            // The lambda captures input, so each thread raises the value from its own call even
            // when calls follow quickly.
            Thread thread = new Thread(() => Process(input));
            if (_ThreadOption == ThreadOptions.IsBackgroundThread)
            {
                thread.IsBackground = true;
            }
            thread.Start();
        }

        private void Process(T input)
        {
            if (_LockOption == LockOptions.UnlockedThread)
            {
                Out_Output(input);
            }
            else if (_LockOption == LockOptions.LockedThread)
            {
                // The lock belongs to the instance, so only handlers raised through the same
                // Asynchronizer wait on each other.
                lock (_Lock)
                {
                    Out_Output(input);
                }
            }
        }
        public event Action<T> Out_Output;

    }

    public class Asynchronizer
    {
        private ThreadOptions _ThreadOption;
        private LockOptions _LockOption;
        private object _Lock = new object();

        public Asynchronizer(ThreadOptions threadOption, LockOptions lockOption)
        {
            _ThreadOption = threadOption;
            _LockOption = lockOption;
        }

        public void In_Input()
        {
            Thread thread = new Thread(() => Process());
            if (_ThreadOption == ThreadOptions.IsBackgroundThread)
            {
                thread.IsBackground = true;
            }
            thread.Start();
        }

        private void Process()
        {
            if (_LockOption == LockOptions.UnlockedThread)
            {
                Out_Output();
            }
            else if (_LockOption == LockOptions.LockedThread)
            {
                lock (_Lock)
                {
                    Out_Output();
                }
            }
        }

        public event Action Out_Output;
    }
}
