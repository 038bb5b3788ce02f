/*
 * Button view model built on TextViewModel that adds a tooltip, command, command parameter, image
 * and id, each raising change notifications. The tooltip comes from a phrase key, which is looked
 * up through Phrase2String when the base's PhraseTextEnable is set and used as given otherwise.
 * The key is looked up again on every language change.
 */
using System.Windows.Input;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class ButtonViewModel : TextViewModel
    {
        private readonly string _tooltipPhrase;
        private string _tooltip;
        private ICommand _command;
        private object _commandParameter;
        private object _image;
        private int _id;

        public ButtonViewModel(string textPhrase, string tooltipPhrase,
            bool phraseTextEnable = true)
            : base(textPhrase, phraseTextEnable)
        {
            _tooltipPhrase = tooltipPhrase;
            Tooltip = PhraseTextEnable ? Phrase2String.GetString(_tooltipPhrase) : _tooltipPhrase;
        }

        /// <summary>
        /// Derives the tooltip key by appending TP to the text key, so Save gives SaveTP.
        /// </summary>
        public ButtonViewModel(string textPhrase,
            bool phraseTextEnable = true)
            : this(textPhrase, textPhrase + "TP", phraseTextEnable)
        {
        }

        public ButtonViewModel(string textPhrase, ICommand command, object commandParameter, object image = null,
            bool phraseTextEnable = true)
            : this(textPhrase, textPhrase + "TP", phraseTextEnable)
        {
            // The fields are written directly, so no PropertyChanged is raised for these starting
            // values.
            _command = command;
            _commandParameter = commandParameter;
            _image = image;
        }

        public string Tooltip
        {
            get => _tooltip;
            set => Set(() => Tooltip, ref _tooltip, value);
        }

        public ICommand Command
        {
            get => _command;
            set => Set(() => Command, ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => Set(() => CommandParameter, ref _commandParameter, value);
        }

        public object Image
        {
            get => _image;
            set => Set(() => Image, ref _image, value);
        }

        public int Id
        {
            get => _id;
            set => Set(() => Id, ref _id, value);
        }

        protected override void OnLanguageChanged(object sender, System.EventArgs e)
        {
            base.OnLanguageChanged(sender, e);
            // Matches the constructor's rule so the tooltip follows the new language, after the
            // base class has reacted.
            Tooltip = PhraseTextEnable ? Phrase2String.GetString(_tooltipPhrase) : _tooltipPhrase;
        }
    }
}
