/*
 * Observable list of six machine statistics that reports through INotifyDataErrorInfo which of
 * them are in error. Init adds the entries in a fixed order, and the update and lookup methods
 * index the list by casting a StatisticPropertyName to int, so each enum value must match the
 * position of its entry. The collection subscribes to each added item's PropertyChanged. When an
 * item's HasError changes, it adds or removes an error keyed by the item's description and raises
 * ErrorsChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml.Serialization;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    /// <summary>
    /// Lets XmlSerializer handle StatisticData items when it serializes this collection.
    /// </summary>
    [XmlInclude(typeof(StatisticData))]
    public class StatisticDataCollection : ObservableCollection<StatisticData>, INotifyDataErrorInfo
    {
        public StatisticDataCollection() { }

        public void Init()
        {
            // Call this once on an empty collection, because positions 0 to 5 follow the order
            // below and the index-based methods depend on it. Calling it again appends six more
            // entries, while updates still go to the first six. Each entry gets the current time,
            // 0, a fixed number, its enum description and a unit name.
            Add(new StatisticData(DateTime.Now, 0, 3600 * 100000, EnumUtil.GetDescription(StatisticPropertyName.WorkingHours), TimeUnitType.Second.ToString() ));
            Add(new StatisticData(DateTime.Now, 0, 500 * 1000, EnumUtil.GetDescription(StatisticPropertyName.MaterialSliderRunningYards), MeasureUnitType.Meter.ToString()));
            Add(new StatisticData(DateTime.Now, 0, 500 * 1000, EnumUtil.GetDescription(StatisticPropertyName.SawCarriageRunningYards), MeasureUnitType.Meter.ToString()));
            Add(new StatisticData(DateTime.Now, 0, 500 * 1000, EnumUtil.GetDescription(StatisticPropertyName.SawCarriageCuttingYards), MeasureUnitType.Meter.ToString()));
            Add(new StatisticData(DateTime.Now, 0, 3600 * 4 * 10000, EnumUtil.GetDescription(StatisticPropertyName.SawBladeRunningTime), TimeUnitType.Second.ToString()));
            Add(new StatisticData(DateTime.Now, 0, 1000, EnumUtil.GetDescription(StatisticPropertyName.PressureBarNumberOfStrokes), typeof(int).ToString()));
        }

        public void UpdateActualMeasure(StatisticPropertyName property, double value)
        {
            // Working hours accumulate while every other statistic is overwritten. With
            // ActualMeasure 10 and value 5, WorkingHours becomes 15 and any other statistic
            // becomes 5. An index past the end of the list throws ArgumentOutOfRangeException.
            if (property == StatisticPropertyName.WorkingHours)
                this[(int)property].ActualMeasure += value;
            else
                this[(int)property].ActualMeasure = value;

        }
        public void UpdateUpperLimit(StatisticPropertyName property, double value)
        {
            this[(int)property].UpperLimit = value;
        }

        public StatisticData GetData(StatisticPropertyName property)
        {
            // The range check relies on the enum's declared order. Values outside it return null,
            // but a value inside it still throws if Init has not filled that position.
            if (property >= StatisticPropertyName.WorkingHours 
                && property <= StatisticPropertyName.PressureBarNumberOfStrokes)
                return  this[(int)property];
            return null ;
        }

        /// <summary>
        /// Lists the descriptions of items whose Error text is not empty. It reads each item's
        /// Error directly, not the error dictionary below.
        /// </summary>
        public StringCollection GetErrorItems()
        {
            var sc = new StringCollection();
            foreach (var item in this)
            {
                if (!item.Error.IsNullOrEmpty())
                {
                    sc.Add(item.Description);
                }

            }
            return sc;
        }

        #region INotifyPropertyChange 

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base notification runs first. Handlers are then attached to added items and
            // detached from removed ones, so a replace unsubscribes the old item and subscribes
            // the new one.
            base.OnCollectionChanged(e);
            if (e.NewItems != null)
            {
                //Subscribe to the new items to recognize their changes.
                foreach (StatisticData itm in e.NewItems)
                {
                    itm.PropertyChanged += OnItemPropertyChanged;

                }
            }

            if (e.OldItems != null)
            {
                //Unsubscribe to items which have been removed.
                foreach (StatisticData itm in e.OldItems)
                {
                    itm.PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasError changes matter here. The description serves as both key and message,
            // so two items with the same description share one entry.
            if (e.PropertyName.Equals("HasError"))
            {
                if (sender is StatisticData item)
                {
                    if (item.HasError)
                    {
                        AddError(item.Description, item.Description);
                    }
                    else
                    {
                        RemoveError(item.Description);
                    }
                }
            }
        }
        #endregion


        #region INotifyDataErrorInfo implementation

        /// <summary>
        /// Maps each key to a single message, and AddError with an existing key overwrites it.
        /// </summary>
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        public void AddError(string propertyName, string error)
        {
            _errors[propertyName] = error;
            NotifyErrorsChanged(propertyName);
        }

        public void RemoveError(string propertyName)
        {
            // ErrorsChanged is raised even when the key was not present.
            if (_errors.ContainsKey(propertyName))
                _errors.Remove(propertyName);
            NotifyErrorsChanged(propertyName);
        }

        public void NotifyErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        
        public int Errors => _errors.Count;

        /// <summary>
        /// An unknown key gives null rather than an empty sequence.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            // The string is wrapped in an array, so a consumer enumerating it sees one message.
            return _errors.ContainsKey(propertyName) ? new[] { _errors[propertyName] } : null;
        }

        /// <summary>
        /// True while any key is in the dictionary. It is computed and raises no change
        /// notification of its own.
        /// </summary>
        public bool HasErrors => Errors > 0;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        #endregion
    }
}
