using System;
using System.Collections.Generic;

namespace FENVINEX.Patterns
{
    /// <summary>
    /// Converts single T objects to an IEnumerable<T> that contains a 
    /// single T
    /// </summary>
    public class ConvertToEnumerable<T>
    {
        public void SingleItem(T item)
        {
            // Each call builds a new one-element list. Enumerable must have a subscriber when this
            // is called.
            List<T> convert = new List<T>(new T[]{ item });
            Enumerable(convert);
        }

        /// <summary>
        /// Implicit interface for an enumerable list.
        /// </summary>
        public event Action<IEnumerable<T>> Enumerable;
    }
}
