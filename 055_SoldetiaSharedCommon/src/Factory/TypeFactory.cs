using System;
using System.Collections.Generic;

namespace Soldetia.Shared.Common.Factory
{
    /// <summary>
    /// Creates implementations of <typeparamref name="TBase"/> from types registered under a key.
    /// </summary>
    public class TypeFactory<TKey, TBase>
    {
        private readonly Dictionary<TKey, Type> _types = new Dictionary<TKey, Type>();

        /// <summary>
        /// Registers <typeparamref name="T"/> under <paramref name="key"/>.
        /// </summary>
        /// <exception cref="ArgumentException">The key is registered already.</exception>
        protected void Register<T>(TKey key) where T : TBase
        {
            _types.Add(key, typeof(T));
        }

        /// <summary>
        /// Creates the type registered under <paramref name="key"/> with the constructor that fits
        /// <paramref name="args"/>.
        /// </summary>
        /// <exception cref="ArgumentException">Nothing is registered under the key.</exception>
        public TBase Create(TKey key, params object[] args)
        {
            Type type;
            if (!_types.TryGetValue(key, out type))
                throw new ArgumentException(string.Format("No {0} is registered for {1}.", typeof(TBase).Name, key), "key");

            return (TBase)ConstructorMatcher.Create(type, args);
        }
    }
}
