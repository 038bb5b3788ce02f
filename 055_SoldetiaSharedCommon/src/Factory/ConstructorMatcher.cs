/*
 * Chooses a public constructor at run time for a list of arguments. Create tries the constructors
 * from fewest parameters upward, and Match turns the arguments into a complete parameter array, or
 * returns null when they don't fit. The first constructor that fits is invoked. When none fits, a
 * MissingMethodException names the argument types.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Soldetia.Shared.Common.Factory
{
    /// <summary>
    /// Creates an instance with the first public constructor whose parameters accept the given
    /// arguments. A null argument fits any parameter that can hold null; missing trailing
    /// arguments are filled from optional parameters.
    /// </summary>
    internal static class ConstructorMatcher
    {
        public static object Create(Type type, object[] args)
        {
            args = args ?? new object[0];

            // The shortest fitting constructor wins: for one int argument, (int) is chosen over
            // (int, string s = null). Among constructors with the same count, the order
            // GetConstructors returns decides.
            foreach (var ctor in type.GetConstructors().OrderBy(c => c.GetParameters().Length))
            {
                var values = Match(ctor.GetParameters(), args);
                if (values == null)
                    continue;

                try
                {
                    return ctor.Invoke(values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    // The constructor's own exception passes on unchanged.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    // Never reached, because Throw always throws; the statement is there because
                    // the language can't see that Throw does not return.
                    throw;
                }
            }

            throw new MissingMethodException(string.Format("{0} has no constructor for the arguments ({1}).",
                type.FullName, string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name))));
        }

        private static object[] Match(ParameterInfo[] parameters, object[] args)
        {
            if (args.Length > parameters.Length)
                return null;

            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (i >= args.Length)
                {
                    if (!parameters[i].HasDefaultValue)
                        return null;
                    values[i] = parameters[i].DefaultValue;
                }
                else if (args[i] == null)
                {
                    // A null argument fits a reference type or Nullable<T> and leaves values[i]
                    // null; a plain value type such as int rejects the constructor.
                    if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                        return null;
                }
                else if (!type.IsInstanceOfType(args[i]))
                {
                    // IsInstanceOfType allows no numeric widening, so a boxed int does not fit a
                    // long or double parameter.
                    return null;
                }
                else
                {
                    values[i] = args[i];
                }
            }

            return values;
        }
    }
}
