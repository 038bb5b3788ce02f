using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// A 32-bit word with watched sections: when <see cref="SetValue"/> changes the bits of a
    /// section, its callback runs and its owner gets <see cref="ISupportDoNotification.DoNotification"/>.
    /// </summary>
    public class BitVectorExt
    {
        private readonly List<WatchedSection> _sections = new List<WatchedSection>();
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
        /// Replaces the word and reports each watched section whose bits differ.
        /// </summary>
        public void SetValue(int value)
        {
            var old = _data;
            _data = new BitVector32(value);

            foreach (var watched in _sections.ToArray())
            {
                if (old[watched.Section] == _data[watched.Section])
                    continue;

                if (watched.Callback != null)
                    watched.Callback();
                if (watched.Owner != null)
                    watched.Owner.DoNotification(new ChangeSection(watched.Section));
            }
        }

        /// <summary>
        /// Watches the bits <paramref name="mask"/> (a value like 1, 3 or 7) starting at bit
        /// <paramref name="offset"/>.
        /// </summary>
        public void AddSection(ISupportDoNotification owner, Action callback, short mask, short offset)
        {
            // BitVector32 places a new section right after a previous one, so one-bit sections
            // fill the bits below the offset.
            var section = BitVector32.CreateSection(offset == 0 ? mask : (short)1);
            for (int bit = 1; bit <= offset; bit++)
                section = BitVector32.CreateSection(bit == offset ? mask : (short)1, section);

            _sections.Add(new WatchedSection(owner, callback, section));
        }

        private sealed class WatchedSection
        {
            public WatchedSection(ISupportDoNotification owner, Action callback, BitVector32.Section section)
            {
                Owner = owner;
                Callback = callback;
                Section = section;
            }

            public ISupportDoNotification Owner { get; private set; }

            public Action Callback { get; private set; }

            public BitVector32.Section Section { get; private set; }
        }
    }
}
