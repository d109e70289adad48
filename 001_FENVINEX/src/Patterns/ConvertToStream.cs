using System;
using System.Collections.Generic;

namespace FENVINEX.Patterns
{
    /// <summary>
    /// Converts an IEnumerable<T> to a stream of T objects plus an addtional value
    /// at the end of the stream.
    /// </summary>
    /// <remarks>The Out_ProvideStreamOfT and Out_EndOfStream events work together and should be
    /// used together (i.e. connected to all subscibers)</remarks>
    public class ConvertToStream<T>
    {
        /// <summary>
        /// Defaults to default(T). An input item equal to this value cannot be told apart from the
        /// end marker.
        /// </summary>
        private readonly T _endOfStreamValue;

        public ConvertToStream() : this(default(T))
        {
        }

        public ConvertToStream(T endOfStreamValue)
        {
            _endOfStreamValue = endOfStreamValue;
        }

        /// <summary>
        /// Generates a stream of T objects followed by an additional value.
        /// The stream when it ends using the Out_EndOfStream event.
        /// </summary>
        /// <param name="values"></param>
        public void In_Input(IEnumerable<T> values)
        {
            foreach (T item in values) Out_NextValue(item);
            // end
            Out_NextValue(_endOfStreamValue);
            // The end value goes through Out_NextValue before Out_EndOfStream fires. An empty
            // input sends only this value and the end signal.
            Out_EndOfStream();
        }

        public event Action<T> Out_NextValue;
        /// <summary>
        /// Starts as an empty handler, so it can be raised without subscribers. Out_NextValue has
        /// no such default.
        /// </summary>
        public event Action Out_EndOfStream = () => { };
    }
}
