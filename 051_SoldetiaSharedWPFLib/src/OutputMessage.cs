/*
 * A keyed message record, an integer key with a text, exposed to keyed collections through
 * IKeyedItem<int>.
 */
using Soldetia.Shared.Common.Collections.KeyedList;
using System;
using System.Diagnostics;

namespace Soldetia.Shared.WPF.Lib
{
    /// <summary>
    /// OutputMessage
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Key} {Message}")]
    public sealed class OutputMessage : IKeyedItem<int>
    {
        #region Constructors

        /// <summary>
        /// Leaves Key at 0 and Message null.
        /// </summary>
        public OutputMessage()
        {

        }

        public OutputMessage(int key, string msg)
        {
            Key = key;
            Message = msg;
        }

        #endregion

        #region Interfaces

        /// <summary>
        /// Key
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }

        #endregion

        #region IKeyedItems

        /// <summary>
        /// IKeyedItem.Key
        /// </summary>
        int IKeyedItem<int>.Key
        {
            // Forwards to the public Key, so reassigning Key also changes the key a keyed
            // collection sees for this item.
            get { return Key; }
        }

        #endregion
    }
}
