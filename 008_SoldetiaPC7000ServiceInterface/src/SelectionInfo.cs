/*
 * Defines one selectable list entry: a description, an IsEnable flag, a DateTime, an arbitrary Tag
 * object and a ListItemType. Every setter stores the value and then calls OnPropertyChanged, even
 * when the value is unchanged. CompareTo lets entries be ordered by their DateTime.
 */
namespace Soldetia.PC7000.Service.Interface
{
    using System;

    using Shared.Common;

    public class SelectionInfo : BaseProperty, IComparable<DateTime>
    {
        private string _description;
        private bool _isEnable;
        private DateTime _dateTime;
        private object _tag;
        private ListItemType _itemType;

        /// <summary>
        /// Writes the fields directly, so no change notification happens during construction.
        /// enable defaults to false and itemType to ListItemType.File.
        /// </summary>
        public SelectionInfo(string description, DateTime dateTime, object tag, bool enable = false, ListItemType itemType = ListItemType.File)
        {
            _description = description;
            _dateTime = dateTime;
            _tag = tag;
            _isEnable = enable;
            _itemType = itemType;
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnable
        {
            get => _isEnable;
            set
            {
                _isEnable = value;
                OnPropertyChanged();
            }
        }

        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                _dateTime = value;
                OnPropertyChanged();
            }
        }

        public object Tag
        {
            get => _tag;
            set
            {
                _tag = value; 
                OnPropertyChanged();
            }
        }

        public ListItemType ItemType
        {
            get => _itemType; 
            set
            {
                _itemType = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compares this entry's DateTime with the given one: negative if earlier, zero if equal,
        /// positive if later.
        /// </summary>
        public int CompareTo(DateTime other)
        {
            return DateTime.CompareTo(other);
        }
    }
}
