/*
 * Describes one maintenance task whose running counter NextMaintenance is checked against Interval
 * for WPF validation through IDataErrorInfo. Reading the NextMaintenance error also sets HasError,
 * and MaintenanceDataCollection listens for that HasError notification to keep its own error list.
 * Description holds a phrase key; Info translates it and serves as the error message.
 */
using System;
using System.ComponentModel;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class MaintenanceData : ObservableObject, IDataErrorInfo
    {
        #region Property: LastMaintenance

        private DateTime _lastMaintenance;

        public DateTime LastMaintenance
        {
            get => _lastMaintenance;
            set => Set(() => LastMaintenance, ref _lastMaintenance, value);
        }

        #endregion

        #region Property: NextMaintenance

        private double _nextMaintenance;

        public double NextMaintenance
        {
            get => _nextMaintenance;
            set => Set(() => NextMaintenance, ref _nextMaintenance, value);
        }
        #endregion

        #region Property: Interval

        private double _interval;

        public double Interval
        {
            get => _interval;
            set
            {
                Set(() => Interval, ref _interval, value);
                // The NextMaintenance error depends on Interval, so a changed interval signals
                // NextMaintenance and bindings query its validation again.
                RaisePropertyChanged(nameof(NextMaintenance));
            }
        }
        #endregion

        #region Property: Description

        private string _description;

        public string Description
        {
            get => _description;
            set => Set(() => Description, ref _description, value);
        }

        #endregion

        #region Property: Info

        public string Info => Phrase2String.GetString(_description);

        #endregion

        #region Property: HasError

        private bool _hasError;
        public bool HasError
        {
            get => _hasError;
            set => Set(() => HasError, ref _hasError, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Interval is assigned after NextMaintenance, so its extra notification for
        /// NextMaintenance fires once both values are in place.
        /// </summary>
        public MaintenanceData(DateTime last, double next, double interval, string desc)
        {
            LastMaintenance = last;
            NextMaintenance = next;
            Interval = interval;
            Description = desc;
        }

        public MaintenanceData()
        { }
        #endregion

        #region Implementation of IDataErrorInfo
        /// <summary>
        /// Returns the same text as the NextMaintenance column, so reading Error also updates
        /// HasError.
        /// </summary>
        public string Error => this[nameof(NextMaintenance)];

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                if (columnName == nameof(NextMaintenance))
                {
                    // Example: with NextMaintenance 144000 and Interval 144000 the counter has
                    // reached the interval and the translated description becomes the error; at
                    // 143999 the result stays empty.
                    if (NextMaintenance >= Interval)
                        result = Info;
                    
                    // An Info that translates to null or empty leaves HasError false even when the
                    // limit is reached.
                    HasError = !result.IsNullOrEmpty();
                }

                return result;
            }
        }

        #endregion
    }
}
