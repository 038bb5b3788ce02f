using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Receives the section changes of a <see cref="BitVectorExt"/>.
    /// </summary>
    public interface ISupportDoNotification
    {
        void DoNotification(ChangeSection changeSection);
    }

    /// <summary>
    /// Names the section of a <see cref="BitVectorExt"/> whose bits changed.
    /// </summary>
    public class ChangeSection
    {
        public BitVector32.Section Section { get; set; }
    }

    /// <summary>
    /// A 32-bit word with watched sections: when <see cref="SetValue"/> changes the bits of a
    /// section, the section's callback runs and its owner gets a <see cref="ChangeSection"/>.
    /// </summary>
    public class BitVectorExt
    {
        private readonly List<Watch> _watches = new List<Watch>();
        private BitVector32 _data;

        public BitVectorExt(int data)
        {
            _data = new BitVector32(data);
        }

        public BitVector32 Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Replaces the whole word and notifies every section whose bits differ from before.
        /// </summary>
        public void SetValue(int value)
        {
            var old = _data;
            _data = new BitVector32(value);
            foreach (var watch in _watches.ToArray())
            {
                if (old[watch.Section] != _data[watch.Section])
                {
                    watch.Callback?.Invoke();
                    watch.Owner?.DoNotification(new ChangeSection { Section = watch.Section });
                }
            }
        }

        /// <summary>
        /// Watches the bits <paramref name="mask"/> shifted left by <paramref name="offset"/>.
        /// </summary>
        public void AddSection(ISupportDoNotification owner, Action callback, short mask, short offset)
        {
            _watches.Add(new Watch
            {
                Owner = owner,
                Callback = callback,
                Section = CreateSection(mask, offset)
            });
        }

        /// <summary>
        /// BitVector32 only builds a section right after a previous one, so the bits below the
        /// offset are filled with sections of at most 15 bits first.
        /// </summary>
        private static BitVector32.Section CreateSection(short mask, short offset)
        {
            BitVector32.Section? previous = null;
            for (var remaining = (int)offset; remaining > 0;)
            {
                var bits = Math.Min(remaining, 15);
                var filler = (short)((1 << bits) - 1);
                previous = previous.HasValue ? BitVector32.CreateSection(filler, previous.Value) : BitVector32.CreateSection(filler);
                remaining -= bits;
            }
            return previous.HasValue ? BitVector32.CreateSection(mask, previous.Value) : BitVector32.CreateSection(mask);
        }

        private class Watch
        {
            public ISupportDoNotification Owner;
            public Action Callback;
            public BitVector32.Section Section;
        }
    }
}
