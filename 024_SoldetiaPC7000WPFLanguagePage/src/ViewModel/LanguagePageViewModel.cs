/*
 * View model for choosing the interface language: it loads the available culture names from the
 * localization singleton, asks for the current culture name through a notification message, and
 * sends the chosen name back through another message whenever the selection changes.
 */
using System.Collections.Generic;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.PC7000.WPF.LanguagePage.ViewModel
{
    public class LanguagePageViewModel : PageViewModel
    {
        private IList<string> _cultureNames;

        public IList<string> CultureNames
        {
            get => _cultureNames;
            set
            {
                _cultureNames = value;
                OnPropertyChanged(nameof(CultureNames));
            }
        }

        private string _selectedCultureName;

        /// <summary>
        /// The chosen language, one of CultureNames. The settings keep it and switch the culture
        /// ("SetCurrentCultureName").
        /// </summary>
        public string SelectedCultureName
        {
            get => _selectedCultureName;
            set
            {
                // Returning early on an unchanged value avoids a redundant change event and a
                // second culture switch message.
                if (_selectedCultureName == value)
                    return;
                _selectedCultureName = value;
                OnPropertyChanged(nameof(SelectedCultureName));
                SendNotificationMessage("SetCurrentCultureName", value);
            }
        }

        protected override void InitializePropertiesForDesigner()
        {
            CultureNames = new List<string> {"German (Germany)", "English (United States)"};
        }

        protected override void InitializeProperties()
        {
            CultureNames = Localization.Instance.CultureNames;
            // Assigns the field, not the property, so loading the initial value raises no change
            // event and sends no SetCurrentCultureName message back.
            _selectedCultureName = SendNotificationMessageAction<string>("GetCurrentCultureName");
            Messenger.Default.Send(new NotificationMessage<string>("", "SetPageHeaderDetail"));
        }
    }
}
