using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Soldetia.Shared.Common.DynamicProperties
{
    /// <summary>
    /// Holds the values of dynamic properties per owner, and the change callbacks registered for
    /// them. An owner's values go when the owner is collected. Callbacks run on the writing thread,
    /// after the value is stored.
    /// </summary>
    public class Extender
    {
        private static readonly Extender GlobalExtender = new Extender();

        private readonly ConditionalWeakTable<object, Dictionary<DynamicProperty, Slot>> _owners =
            new ConditionalWeakTable<object, Dictionary<DynamicProperty, Slot>>();
        private readonly object _sync = new object();

        /// <summary>
        /// The store that <see cref="DynamicProperty{TOwner,TValue}"/> reads and writes.
        /// </summary>
        public static Extender Global
        {
            get { return GlobalExtender; }
        }

        /// <summary>
        /// The boxed value of <paramref name="property"/> for <paramref name="owner"/>, or its
        /// default until the first write.
        /// </summary>
        public object GetProperty<TOwner>(TOwner owner, DynamicProperty property)
        {
            lock (_sync)
            {
                var slot = Find(owner, property, false);
                return slot != null && slot.HasValue ? slot.Value : property.DefaultValue;
            }
        }

        /// <summary>
        /// Stores <paramref name="value"/> and calls the callbacks: those registered with
        /// notifyAlways on every write, the others only when the value differs from the last one.
        /// </summary>
        /// <exception cref="InvalidCastException">The value is not of the property's declared type.</exception>
        public void SetProperty<TOwner, TValue>(TOwner owner, DynamicProperty property, TValue value)
        {
            var newValue = property.CheckValue(value);
            object oldValue;
            Registration[] callbacks;

            lock (_sync)
            {
                var slot = Find(owner, property, true);
                oldValue = slot.HasValue ? slot.Value : property.DefaultValue;
                slot.Value = newValue;
                slot.HasValue = true;
                callbacks = slot.Callbacks.ToArray();
            }

            var changed = !Equals(oldValue, newValue);
            foreach (var registration in callbacks)
            {
                if (changed || registration.NotifyAlways)
                    property.RaiseChanged(registration.Callback, owner, oldValue, newValue);
            }
        }

        /// <summary>
        /// Registers <paramref name="callback"/> for writes of <paramref name="property"/> on
        /// <paramref name="owner"/> and calls it at once with the current value (old and new alike).
        /// A property of another value type takes no such callback, so the registration is dropped.
        /// </summary>
        public void RegisterOnChanged<TOwner, TValue>(TOwner owner, DynamicProperty property,
            DynamicPropertyChangedCallback<TOwner, TValue> callback, bool notifyAlways)
        {
            if (callback == null || !(property is DynamicProperty<TOwner, TValue>))
                return;

            lock (_sync)
            {
                Find(owner, property, true).Callbacks.Add(new Registration(callback, notifyAlways));
            }

            var value = GetProperty(owner, property);
            property.RaiseChanged(callback, owner, value, value);
        }

        public void UnregisterOnChanged<TOwner, TValue>(TOwner owner, DynamicProperty property,
            DynamicPropertyChangedCallback<TOwner, TValue> callback)
        {
            if (property == null)
                return;

            lock (_sync)
            {
                var slot = Find(owner, property, false);
                var index = slot == null ? -1 : slot.Callbacks.FindIndex(r => Equals(r.Callback, callback));
                if (index >= 0)
                    slot.Callbacks.RemoveAt(index);
            }
        }

        private Slot Find(object owner, DynamicProperty property, bool create)
        {
            Dictionary<DynamicProperty, Slot> slots;
            if (!_owners.TryGetValue(owner, out slots))
            {
                if (!create)
                    return null;
                slots = new Dictionary<DynamicProperty, Slot>();
                _owners.Add(owner, slots);
            }

            Slot slot;
            if (!slots.TryGetValue(property, out slot) && create)
            {
                slot = new Slot();
                slots.Add(property, slot);
            }

            return slot;
        }

        private sealed class Slot
        {
            public readonly List<Registration> Callbacks = new List<Registration>();
            public bool HasValue;
            public object Value;
        }

        private sealed class Registration
        {
            public Registration(Delegate callback, bool notifyAlways)
            {
                Callback = callback;
                NotifyAlways = notifyAlways;
            }

            public Delegate Callback { get; private set; }

            public bool NotifyAlways { get; private set; }
        }
    }
}
