/*
 * Pairs a localized label inherited from TextViewModel with a typed value and a localized tooltip
 * for a single input control. The tooltip phrase is resolved through Phrase2String at construction
 * and again on every language change, after the base has refreshed the label text.
 */
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class ControlViewModel<T> : TextViewModel
    {
        private readonly string _tooltipPhrase;
        /// <summary>
        /// Internal so ControlViewModelEx can read and write the backing field from its own hiding
        /// Value property.
        /// </summary>
        internal T _value;
        private string _tooltip;

        public ControlViewModel(string textPhrase,
            string tooltipPhrase, 
            bool phraseTextEnable=true) : base(textPhrase, phraseTextEnable)
        {
            _tooltipPhrase = tooltipPhrase;

            if (_tooltipPhrase!=null) Tooltip = Phrase2String.GetString(_tooltipPhrase);
        }

        /// <summary>
        /// Chains to the first constructor, so label and tooltip are resolved before the initial
        /// value is stored; storing it directly raises no change notification.
        /// </summary>
        public ControlViewModel(
            string textPhrase,
            T value=default(T),             
            string tooltipPhrase = null,
            bool phraseTextEnable=true):this(textPhrase, tooltipPhrase, phraseTextEnable)
        {
            _value = value;
        }


        #region Property: Value

        public T Value
        {
            get => _value;
            set
            {
                // When the current value is null the comparison is skipped, so assigning null over
                // null still raises a notification.
                if (_value is object && _value.Equals(value))
                    return;

                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        #endregion

        #region Property: Tooltip

        public string Tooltip
        {
            get => _tooltip;
            set => Set(() => Tooltip, ref _tooltip, value);
        }

        #endregion

        #region Overrides

        protected override void OnLanguageChanged(object sender, System.EventArgs e)
        {
            base.OnLanguageChanged(sender, e);

            if (_tooltipPhrase != null) Tooltip = Phrase2String.GetString(_tooltipPhrase);    
        }

        #endregion
    }
}
