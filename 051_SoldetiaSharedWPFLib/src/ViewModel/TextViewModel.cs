/*
 * Supplies a label text for a view, either translated from a phrase key through Phrase2String or
 * taken verbatim, and recomputes it on each language change. UnitTextViewModel instead formats the
 * translated phrase with the current measure unit abbreviation, which it requests through a
 * notification message.
 */
using System;

using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

using GalaSoft.MvvmLight;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class TextViewModel : BaseViewModel
    {
        protected string TextPhrase;
        protected bool PhraseTextEnable;

        public TextViewModel(string textPhrase, bool phraseTextEnable=true)
        {
            TextPhrase = textPhrase;
            PhraseTextEnable = phraseTextEnable;
            Text = PhraseTextEnable ? Phrase2String.GetString(TextPhrase) : TextPhrase;
        }

        /// <summary>
        /// Leaves TextPhrase null and PhraseTextEnable false, so subclasses that use it must set
        /// TextPhrase and produce Text themselves.
        /// </summary>
        protected TextViewModel()
        { }

        #region Property: Text

        private string _text;

        public string Text
        {
            get => _text;
            set => Set(() => Text, ref _text, value);
        }

        #endregion

        #region Property: IsVisible

        private bool _isVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set => Set(() => IsVisible, ref _isVisible, value);
        }

        #endregion

        #region Overrides

        protected override void OnLanguageChanged(object sender, EventArgs e)
        {
            Text = PhraseTextEnable ? Phrase2String.GetString(TextPhrase) : TextPhrase;
        }

        #endregion
    }

    public class UnitTextViewModel : TextViewModel
    {
        #region Constructor

        public UnitTextViewModel(string textPhrase)
        {
            TextPhrase = textPhrase;
            SetText();
        }

        #endregion

        #region Methods

        private void SetText()
        {
            // Example: a phrase that translates to "Length [{0}]" with a unit abbreviated "mm"
            // gives "Length [mm]"; if no MeasureUnit comes back, Text stays unchanged, which is
            // null on a fresh instance.
            if (SendNotificationMessageAction<MeasureUnit>("GetMeasureUnit") is MeasureUnit mu)
                Text = string.Format(Phrase2String.GetString(TextPhrase), mu.Abbreviation);
        }

        #endregion

        #region Overrides

        protected override void OnLanguageChanged(object sender, EventArgs e)
        {
            SetText();
        }

        #endregion
    }
}
