/*
 * A double-valued control whose label shows the current measure unit: SetText asks for the
 * MeasureUnit through a notification message, stores its abbreviation in Unit and formats the
 * translated label with it. SetText runs again on each language change, and the OnPropertyChanged
 * override records value edits in a private flag.
 */
using System;
using System.Runtime.CompilerServices;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class UnitControlViewModel : ControlViewModel<double>
    {
        private bool _modified;
        private string _unit;

        #region Constructor

        /// <summary>
        /// The base constructor first sets Text to the plain translation, and SetText then replaces
        /// it only if a MeasureUnit is returned.
        /// </summary>
        public UnitControlViewModel(string textPhrase, ref bool modified) : base(textPhrase)
        {
            _modified = modified;
            SetText();
        }

        #endregion

        #region Property: Unit

        public string Unit
        {
            get => _unit;
            // Raises a notification on every assignment, even when the value is unchanged, unlike
            // MinValue and MaxValue.
            set { 
                _unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        #endregion

        #region Property: MinValue

        private double _minValue;
        public double MinValue
        {
            get => _minValue;

            set {
                if (_minValue.Equals(value))
                    return;

                _minValue = value;
                OnPropertyChanged(nameof(MinValue));
            }
        }

        #endregion

        #region Property: MaxValue

        private double _maxValue;

        public double MaxValue
        {
            get => _maxValue;
            set {
                if (_maxValue.Equals(value))
                    return;

                _maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        #endregion

        #region Methods
        
        public void SetText()
        {
            if (SendNotificationMessageAction<MeasureUnit>("GetMeasureUnit") is MeasureUnit mu)
            {
                Unit = mu.Abbreviation;
                Text = string.Format(Phrase2String.GetString(TextPhrase), Unit);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Replaces the base handling instead of calling it, so only SetText runs on a language
        /// change.
        /// </summary>
        protected override void OnLanguageChanged(object sender, EventArgs e)
        {
            SetText();
        }

        [NotifyPropertyChangedInvocator]
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The Value, Unit, MinValue and MaxValue setters all pass through this method.
            RaisePropertyChanged(propertyName);

            if (propertyName != null && propertyName.Equals(nameof(Value)))
                _modified = true;
        }

        #endregion
    }
}
