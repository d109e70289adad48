/*
 * Fans one input out to two output events, raised in order Output1 then Output2. The generic form
 * computes each output with a factory. The caller can supply the factories, or the parameterless
 * constructor builds them once: a pass-through cast when the output type equals the input type,
 * otherwise a reflected public property getter of TInput.
 */
#region Using directives

using System;
using System.Linq;

#endregion

namespace FENVINEX.Patterns
{
    public class Split<TInput, TOutput1, TOutput2>
    {
        private readonly Func<TInput, TOutput1> factory1;
        private readonly Func<TInput, TOutput2> factory2;

        public Split()
        {
            // A same-typed output is the input itself, cast via object so the generic conversion
            // compiles.
            if (typeof (TOutput1) == typeof (TInput))
            {
                factory1 = x => (TOutput1) (object) x;
            }
            if (typeof (TOutput2) == typeof (TInput))
            {
                factory2 = x => (TOutput2) (object) x;
            }

            var getter1Name = "";
            if (factory1 == null)
            {
                // Takes the first public instance property whose type is exactly TOutput1; with no
                // such property, First throws InvalidOperationException.
                var getter1 = GetGettersOfType(typeof (TOutput1)).First().GetGetMethod(true);
                factory1 = x => (TOutput1) getter1.Invoke(x, new object[0]);
                getter1Name = getter1.Name;
            }
            if (factory2 == null)
            {
                // Excludes the getter chosen for Output1, so Split<T, int, int> over a type with
                // two int properties reads two different properties; an empty getter1Name excludes
                // nothing.
                var getter2 =
                    GetGettersOfType(typeof (TOutput2)).Where(property => property.GetGetMethod(true).Name != getter1Name)
                                                       .First()
                                                       .GetGetMethod(true);
                factory2 = x => (TOutput2) getter2.Invoke(x, new object[0]);
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetGettersOfType(
            Type type)
        {
            return
                typeof (TInput).GetProperties(System.Reflection.BindingFlags.Instance |
                                              System.Reflection.BindingFlags.Public).Where(
                                                  property => property.PropertyType == type);
        }

        public Split(Func<TInput, TOutput1> factory1, Func<TInput, TOutput2> factory2)
        {
            this.factory1 = factory1;
            this.factory2 = factory2;
        }

        public void In_Input(TInput message)
        {
            Out_Output1(factory1.Invoke(message));
            Out_Output2(factory2.Invoke(message));
        }

        public event Action<TOutput1> Out_Output1;
        public event Action<TOutput2> Out_Output2;
    }
    public class Split
    {
        public void In_Input()
        {
            Out_Output1();
            Out_Output2();
        }

        public event Action Out_Output1;
        public event Action Out_Output2;
    }
}
