using System;

namespace FENVINEX.Patterns
{
	public class JoinToMultipleArguments<S, T>
	{
		private S _Input1;
		bool _Input1Present;
		private T _Input2;
		bool _Input2Present;

		public JoinToMultipleArguments()
		{
			_Input1Present = false;
			_Input2Present = false;
		}

		public void In_Input1(S input1)
		{
			// A second value on one port before the other port fires overwrites the first value.
			_Input1 = input1;
			_Input1Present = true;
			TrySendOutput();
		}

		public void In_Input2(T input2)
		{
			_Input2 = input2;
			_Input2Present = true;
			TrySendOutput();
		}

		private void TrySendOutput() {
			// Both flags are cleared before raising, so inputs sent from within a handler start a
			// new pair.
			if (_Input1Present && _Input2Present) {
				// sync inputs and send output
				_Input1Present = false;
				_Input2Present = false;
                Out_Output(_Input1, _Input2);
			}
		}

		/// <summary>
		/// Event is fired whenever both parameters (input1 AND input2) are set.
		/// </summary>
		public event Action<S, T> Out_Output;
	}

}
