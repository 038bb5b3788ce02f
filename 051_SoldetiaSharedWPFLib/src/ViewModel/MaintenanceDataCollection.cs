/*
 * Holds the maintenance tasks, advances their counters and gathers those that are due, and also
 * exposes INotifyDataErrorInfo for the collection as a whole. Each item added gets a handler for
 * its property changes; when an item's HasError flips, the handler adds or removes an entry keyed
 * by that item's Description and raises ErrorsChanged. HasError is recomputed only when an item's
 * error is read, so the collection's errors follow validation reads such as GetErrorItems or a
 * binding's query.
 */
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
    /// Registers MaintenanceData as a known type for XmlSerializer.
    /// </summary>
    [XmlInclude(typeof(MaintenanceData))]
    public class MaintenanceDataCollection : ObservableCollection<MaintenanceData>, INotifyDataErrorInfo
    {
        #region Methods

        /// <summary>
        /// Appends the ten standard tasks with counter 0 and last maintenance set to now: seven
        /// with interval 144000 and three with 576000, four times longer. It adds without clearing,
        /// so calling it on a filled collection duplicates the tasks.
        /// </summary>
        public void Init()
        {
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CleanMachineBody)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.LubricateRollers)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CheckDriveBeltsMainSaw)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CheckDriveBeltsScoringSaw)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CheckCuttingLips)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CheckLaminateCompleteness)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 144000, EnumUtil.GetDescription(MaintenancePropertyName.CheckEmergencyStopSwitch)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 576000, EnumUtil.GetDescription(MaintenancePropertyName.LubricatePressureBeamGuides)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 576000, EnumUtil.GetDescription(MaintenancePropertyName.CheckGuidesSawCarriage)));
            Add(new MaintenanceData(System.DateTime.Now, 0, 576000, EnumUtil.GetDescription(MaintenancePropertyName.CheckDustChannel)));
        }

        /// <summary>
        /// Adds the elapsed amount to every counter; each change raises a NextMaintenance
        /// notification, which lets bound views validate again.
        /// </summary>
        public void UpdateTime(int seconds)
        {
            foreach (var item in this)
            {
                item.NextMaintenance += seconds;
            }
        }

        /// <summary>
        /// Reading item.Error also refreshes each item's HasError, so this call can raise
        /// ErrorsChanged; the returned list holds Description keys, not the translated Info text.
        /// </summary>
        public StringCollection GetErrorItems()
        {
            StringCollection strings = new StringCollection();
            foreach (var item in this)
            {
                if (!item.Error.IsNullOrEmpty()) 
                    strings.Add(item.Description);
            }

            return strings;
        }

        public MaintenanceData GetData(MaintenancePropertyName property)
        {
            int pos = (int)property;
            // Enum values outside 0 to 9 return null without searching; inside that range the
            // first item whose Description parses back to the requested value is returned.
            if (pos >= 0 && pos <= 9)
            {
                foreach (var item in this)
                {
                    if (EnumUtil.GetEnumValue<MaintenancePropertyName>(item.Description) == property)
                        return item;
                }
            }

            return null;
        }

        #endregion

        #region Collection Changed -> Events & Notifications
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            
            // Subscribing here covers Add, Insert and replacement, and the OldItems branch
            // unsubscribes removed or replaced items so they stop updating the error list.
            if (e.NewItems != null) 
            {
                foreach (var o in e.NewItems)
                {
                    var value = (MaintenanceData)o;
                    value.PropertyChanged += OnItemPropertyChanged;
                } 
            }
            
            if (e.OldItems != null) 
            {
                foreach (var o in e.OldItems)
                {
                    var value = (MaintenanceData)o;
                    value.PropertyChanged -= OnItemPropertyChanged;
                } 
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("HasError"))
            {
                if(sender is MaintenanceData item)
                {
                    if (item.HasError)
                        AddError(item.Description, item.Description);
                    else
                        RemoveError(item.Description);

                }
            }
        }

        #endregion

        #region Implementation of INotifyDataErrorInfo

        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        public event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        
        public void AddError(string propertyName, string error)
        {
            // The indexer overwrites an existing entry, so an item reported twice still counts
            // once.
            _errors[propertyName] = error;
            NotifyErrorsChanged(propertyName);
        }

        public void RemoveError(string propertyName)
        {
            if (_errors.ContainsKey(propertyName))
                _errors.Remove(propertyName);

            // ErrorsChanged is raised even when the key was not present.
            NotifyErrorsChanged(propertyName);
        }

        public void NotifyErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public int Errors => _errors.Count;

        /// <summary>
        /// Returns null for a name with no recorded error.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if(_errors.ContainsKey(propertyName))
            {
                // The string is wrapped in an array, so a consumer enumerating it sees one message.
                return new[] { _errors[propertyName] };
            }
            return null;
        }

        public bool HasErrors => Errors > 0;
        #endregion
    }
}
