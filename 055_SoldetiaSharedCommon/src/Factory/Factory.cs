using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Soldetia.Shared.Common.Factory
{
    /// <summary>
    /// Creates implementations of <typeparamref name="TBase"/> by label. The implementations are
    /// the non-abstract classes in <see cref="SearchAssemblies"/> that derive from TBase and carry
    /// a <see cref="FactoryLabelAttribute"/> with the label. When two classes carry the same label,
    /// the first one found is used.
    /// </summary>
    public abstract class Factory<TKey, TBase>
    {
        private readonly List<Assembly> _searchAssemblies = new List<Assembly>();
        private readonly object _sync = new object();
        private Dictionary<TKey, Type> _types;
        private int _scannedAssemblies;

        /// <summary>
        /// The assemblies searched for labelled classes; subclasses fill it in their constructor.
        /// </summary>
        protected ICollection<Assembly> SearchAssemblies
        {
            get { return _searchAssemblies; }
        }

        public abstract TBase Create(TKey label);

        public abstract TBase Create(TKey label, params object[] args);

        protected TBase CreateImplementation(TKey label)
        {
            return CreateImplementation(label, new object[0]);
        }

        /// <summary>
        /// Creates the class labelled <paramref name="label"/> with the constructor that fits
        /// <paramref name="args"/>.
        /// </summary>
        /// <exception cref="ArgumentException">No class carries the label.</exception>
        /// <exception cref="MissingMethodException">No constructor fits the arguments.</exception>
        protected TBase CreateImplementation(TKey label, object[] args)
        {
            return (TBase)ConstructorMatcher.Create(FindType(label), args);
        }

        private Type FindType(TKey label)
        {
            lock (_sync)
            {
                if (_types == null || _scannedAssemblies != _searchAssemblies.Count)
                {
                    _types = Scan();
                    _scannedAssemblies = _searchAssemblies.Count;
                }

                Type type;
                if (label != null && _types.TryGetValue(label, out type))
                    return type;
            }

            throw new ArgumentException(string.Format("No {0} is labelled {1}.", typeof(TBase).Name, label), "label");
        }

        private Dictionary<TKey, Type> Scan()
        {
            var types = new Dictionary<TKey, Type>();
            foreach (var type in _searchAssemblies.Distinct().SelectMany(LoadableTypes))
            {
                if (type.IsAbstract || !typeof(TBase).IsAssignableFrom(type))
                    continue;

                foreach (FactoryLabelAttribute attribute in type.GetCustomAttributes(typeof(FactoryLabelAttribute), false))
                {
                    if (attribute.Label is TKey key && !types.ContainsKey(key))
                        types.Add(key, type);
                }
            }

            return types;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
