/*
 * Describes one counted quantity, ActualMeasure, checked against UpperLimit through
 * IDataErrorInfo, with a Type label and the time of the last reset. Reading the ActualMeasure
 * error recomputes HasError as a side effect, and Info turns the Description phrase key into the
 * localized message used as that error.
 */
using System;
using System.ComponentModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class StatisticData : ObservableObject, IDataErrorInfo
    {
        #region Property: LastReset

        private DateTime _lastReset;
        public DateTime LastReset
        {
            get => _lastReset;
            set => Set(() => LastReset, ref _lastReset, value);
        }

        #endregion

        #region Property: ActualMeasure

        private double _actualMeasure;
        public double ActualMeasure
        {
            get => _actualMeasure;
            set => Set(() => ActualMeasure, ref _actualMeasure, value);
        }

        #endregion

        #region Property: UpperLimit

        private double _upperLimit;
        public double UpperLimit
        {
            get => _upperLimit;
            set
            {
                Set(() => UpperLimit, ref _upperLimit, value);
                // The ActualMeasure error depends on the limit, so changing UpperLimit signals
                // ActualMeasure and bound views query its validation again.
                RaisePropertyChanged(nameof(ActualMeasure));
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

        #region Property: Type

        private string _type;
        public string Type
        {
            get => _type;
            set => Set(() => Type, ref _type, value);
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
        /// Measure and limit arrive as int and are widened to double; UpperLimit is assigned after
        /// ActualMeasure, so its notification covers both.
        /// </summary>
        public StatisticData(DateTime last, int measure, int limit, string desc, string type)
        {
            LastReset = last;
            ActualMeasure = measure;
            UpperLimit = limit;
            Description = desc;
            Type = type;
        }

        public StatisticData()
        {}

        #endregion

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Same as the indexer for ActualMeasure, so reading Error also updates HasError.
        /// </summary>
        public string Error => this[nameof(ActualMeasure)];

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;

                if (columnName == nameof(ActualMeasure))
                {
                    // Example: ActualMeasure 500 with UpperLimit 500 reaches the limit and returns
                    // Info, while 499 returns empty. Any other column name returns empty and
                    // leaves HasError as it is.
                    if (ActualMeasure >= UpperLimit)
                        result = Info;
                    
                    HasError = !result.IsNullOrEmpty();
                }

                return result;
            }
        }

        #endregion
    }
}
