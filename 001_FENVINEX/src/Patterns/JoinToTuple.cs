using System;

namespace FENVINEX.Patterns
{
	/// <summary>
	/// Join a stream of 2 messages of type TInput1 and TInput2 to 1 message of type Tuple.
	/// </summary>
	/// <typeparam name="TInput1"></typeparam>
	/// <typeparam name="TInput2"></typeparam>
	public class JoinToTuple<TInput1, TInput2> : JoinToCustomType<TInput1, TInput2, Tuple<TInput1, TInput2>>
	{
	}

	/// <summary>
	/// Join a stream of 2 messages of type TInput1 and TInput2 to 1 message of type Tuple.
	/// Automatically reset internal state when after a tuple has been emitted.
	/// </summary>
	/// <typeparam name="TInput1"></typeparam>
	/// <typeparam name="TInput2"></typeparam>
	public class AutoResetJoinToTuple<TInput1, TInput2> : AutoResetJoinToCustomType<TInput1, TInput2, Tuple<TInput1, TInput2>>
	{
	}

	/// <summary>
	/// Join a stream of 2 messages of type TInput1 and TInput2 to 1 message of type Tuple.
	/// Additionally, subscribing to the Reset() method allows manual resetting of internal 
	/// state.
	/// </summary>
	/// <typeparam name="TInput1"></typeparam>
	/// <typeparam name="TInput2"></typeparam>
	public class ManualResetJoinToTuple<TInput1, TInput2> : ManualResetJoinToCustomType<TInput1, TInput2, Tuple<TInput1, TInput2>>
	{
	}
}
