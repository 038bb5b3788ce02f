/*
 * Drives the service menu: it decides which feature buttons appear, numbers them for keyboard
 * access and turns a button press into a page-change message. InitializeProperties queries the
 * host through notification messages for which features are enabled, stores each answer in a
 * ButtonViewModel's IsVisible flag, then loads the branding value that picks the diagnose icon.
 * InitializeCommands creates a RelayCommand per button and binds digit and numeric-keypad keys in
 * a fixed order. It reads those IsVisible flags, so the key numbers are right only if
 * InitializeProperties has already run. Most command handlers send "SetPage" with the Description
 * text of a PageEnum member.
 */
using System.ComponentModel;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Helpers;
using System.Windows.Controls;
using System.Linq.Expressions;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.ServicePage.ViewModel
{
    /// <summary>
    /// ServicePageViewModel
    /// </summary>
    public class ServicePageViewModel : PageViewModel
    {
        /// <summary>
        /// The page enumeration.
        /// </summary>
        private enum PageEnum
        {
            /// <summary>
            /// Each Description string, not the enum member name, is what the buttons are built
            /// from and what "SetPage" carries, so it must match the target page's registered name;
            /// DiagnosePage, for instance, resolves to "DiagnoseViewerPage".
            /// </summary>
            [Description("CalibrateEnginePage")]
            CalibrateEnginePage,
            [Description("UtilizationPage")]
            UtilizationPage,
            [Description("LanguagePage")]
            LanguagePage,
            [Description("DiagnoseViewerPage")]
            DiagnosePage,
            [Description("BackupPage")]
            BackupPage,
            [Description("TechnologyDatabasePage")]
            TechnologyDatabasePage,
            [Description("PostformingPage")]
            PostformingPage
        }

        #region Private variables

        /// <summary>
        /// Each button is built from its page's Description string, so changing that attribute
        /// changes the button and the navigation target together; IsVisible and Id are filled in
        /// later by InitializeProperties and InitializeCommands.
        /// </summary>
        private readonly ButtonViewModel _calibrateEngine = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CalibrateEnginePage), true);
        private readonly ButtonViewModel _utilization = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.UtilizationPage), true);
        private readonly ButtonViewModel _language = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.LanguagePage), true);
        private readonly ButtonViewModel _diagnose = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.DiagnosePage), true);
        private readonly ButtonViewModel _backup = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.BackupPage), true);
        private readonly ButtonViewModel _technologyDatabase = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.TechnologyDatabasePage), true);
        private readonly ButtonViewModel _postforming = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.PostformingPage), true);

        #region TestUpdate
        /// <summary>
        /// Built from a literal name instead of a PageEnum member; InitializeProperties sets it
        /// hidden, so InitializeCommands gives it no key and no Id.
        /// </summary>
        private readonly ButtonViewModel _update = new ButtonViewModel("Update", true);
        #endregion
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the CalibrateEngineCommand command.
        /// </summary>
        public ICommand CalibrateEngineCommand { get; set; }

        /// <summary>
        /// Gets or sets the UtilizationCommand command.
        /// </summary>
        public ICommand UtilizationCommand { get; set; }

        /// <summary>
        /// Gets or sets the LanguageCommand command.
        /// </summary>
        public ICommand LanguageCommand { get; set; }

        /// <summary>
        /// Gets or sets the DiagnoseCommand command.
        /// </summary>
        public ICommand DiagnoseCommand { get; set; }

        /// <summary>
        /// Gets or sets the BackupCommand command.
        /// </summary>
        public ICommand BackupCommand { get; set; }

        /// <summary>
        /// Gets or sets the TechnologyDatabaseCommand command.
        /// </summary>
        public ICommand TechnologyDatabaseCommand { get; set; }

        /// <summary>
        /// Gets or sets the PostFormingCommand command.
        /// </summary>
        public ICommand PostformingCommand { get; set; }

        #region TestUpdate
        /// <summary>
        /// Gets or sets the UpdateCommand command.
        /// </summary>
        public ICommand UpdateCommand { get; set; }
        #endregion

        /// <summary>
        /// Gets the calibrate engine button.
        /// </summary>
        public ButtonViewModel CalibrateEngine { get { return _calibrateEngine; } }

        /// <summary>
        /// Gets the utilization button.
        /// </summary>
        public ButtonViewModel Utilization { get { return _utilization; } }

        /// <summary>
        /// Gets the language button.
        /// </summary>
        public ButtonViewModel Language { get { return _language; } }

        /// <summary>
        /// Gets the diagnose button.
        /// </summary>
        public ButtonViewModel Diagnose { get { return _diagnose; } }

        /// <summary>
        /// Gets the backup button.
        /// </summary>
        public ButtonViewModel Backup { get { return _backup; } }

        /// <summary>
        /// Gets the technology database button.
        /// </summary>
        public ButtonViewModel TechnologyDatabase { get { return _technologyDatabase; } }

        /// <summary>
        /// Gets the postforming button.
        /// </summary>
        public ButtonViewModel Postforming { get { return _postforming; } }

        /// <summary>
        /// Gets the update button.
        /// </summary>
        public ButtonViewModel Update { get { return _update; } }

        /// <summary>
        /// Holds the enum's default value until InitializeProperties loads the real branding.
        /// </summary>
        private BrandingType _brandingType;

        /// <summary>
        /// Read in InitializeProperties to choose the diagnose icon, and public so the view can
        /// bind to it.
        /// </summary>
        public BrandingType BrandingType
        {
            get { return _brandingType; }
            // Assignments go through the inherited Set helper rather than writing the field
            // directly, so bindings on BrandingType are told of the change.
            set { Set(() => BrandingType, ref _brandingType, value); }
        }

        #endregion


        #region Protected functions
        /// <summary>
        /// Initializes the properties.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Each flag is the boolean reply to a named query sent through
            // SendNotificationMessageAction; InitializeCommands later reads these flags to hand
            // out keys.
            _calibrateEngine.IsVisible = SendNotificationMessageAction<bool>("GetCalibrateStatus");
            // Utilization shows when either the maintenance or the statistic query answers true;
            // with || the statistic query is not sent when the maintenance query already answered
            // true.
            _utilization.IsVisible = SendNotificationMessageAction<bool>("GetMaintenanceStatus") || SendNotificationMessageAction<bool>("GetStatisticStatus");
            _diagnose.IsVisible = SendNotificationMessageAction<bool>("GetDiagnoseStatus");
            // Backup takes no query and is forced visible; language is not set here at all,
            // because InitializeCommands numbers it unconditionally.
            _backup.IsVisible = true;
            _technologyDatabase.IsVisible = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
            _postforming.IsVisible = SendNotificationMessageAction<bool>("GetPostformingStatus");
            // Forced hidden, so the update button gets neither a key nor an Id.
            _update.IsVisible = false;

            // The reply arrives as an int and is cast straight to BrandingType; it goes through
            // the property so the diagnose icon below is chosen from the loaded value.
            BrandingType = (BrandingType)SendNotificationMessageAction<int>("GetBrandingType");

            // Only Soldetia branding gets the standard icon; every other branding gets the
            // alternate one.
            Diagnose.Image = ResourceAccessor.GetImage("Soldetia.Shared.WPF.Resources", (BrandingType == BrandingType.Soldetia) ? "Images/Symb_Diagnose.png" : "Images/Symb_DiagnoseMellavio.png");

            // Clear the PageHeader
            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Each RelayCommand pairs a handler with a predicate; every predicate here returns
            // true, so only IsVisible, never CanExecute, keeps a feature from being used.
            CalibrateEngineCommand = new RelayCommand(OnCalibrateEngineCommand, canExecuteCalibrateEngineCommand);
            UtilizationCommand = new RelayCommand(OnUtilizationCommand, canExecuteUtilizationCommand);
            LanguageCommand = new RelayCommand(OnLanguageCommand, canExecuteLanguageCommand);
            DiagnoseCommand = new RelayCommand(OnDiagnoseCommand, canExecuteDiagnoseCommand);
            BackupCommand = new RelayCommand(OnBackupCommand, canExecuteBackupCommand);
            TechnologyDatabaseCommand = new RelayCommand(OnTechnologyDatabaseCommand, canExecuteTechnologyDatabaseCommand);
            PostformingCommand = new RelayCommand(OnPostformingCommand, canExecutePostformingCommand);
            UpdateCommand = new RelayCommand(OnUpdateCommand, canExecuteUpdateCommand);

            // Two counters walk the top-row digits and the numeric keypad in step, so each visible
            // button answers to the same digit on both; incrementing before use makes numbering
            // start at 1, not 0.
            Key nextKey1 = Key.D0;
            Key nextKey2 = Key.NumPad0;

            // The order of these blocks, not the enum's or the fields' order, sets the numbering:
            // calibrate, diagnose, utilization, technology database, postforming, backup, update,
            // and language last.
            if (_calibrateEngine.IsVisible)
            {
                Commands.Add(++nextKey1, CalibrateEngineCommand);
                Commands.Add(++nextKey2, CalibrateEngineCommand);
                // The Id is the digit of the key just bound, shown to the user as the button's
                // number; e.g. with calibrate and diagnose hidden but utilization visible,
                // utilization gets D1 and NumPad1, so Id 1.
                _calibrateEngine.Id = (int)nextKey1 - (int)Key.D0;
            }

            if (_diagnose.IsVisible)
            {
                Commands.Add(++nextKey1, DiagnoseCommand);
                Commands.Add(++nextKey2, DiagnoseCommand);
                _diagnose.Id = (int)nextKey1 - (int)Key.D0;
            }

            if (_utilization.IsVisible)
            {
                Commands.Add(++nextKey1, UtilizationCommand);
                Commands.Add(++nextKey2, UtilizationCommand);
                _utilization.Id = (int)nextKey1 - (int)Key.D0;
            }

            if (_technologyDatabase.IsVisible)
            {
                Commands.Add(++nextKey1, TechnologyDatabaseCommand);
                Commands.Add(++nextKey2, TechnologyDatabaseCommand);
                _technologyDatabase.Id = (int)nextKey1 - (int)Key.D0;
            }

            if (_postforming.IsVisible)
            {
                Commands.Add(++nextKey1, PostformingCommand);
                Commands.Add(++nextKey2, PostformingCommand);
                _postforming.Id = (int)nextKey1 - (int)Key.D0;
            }

            if (_backup.IsVisible)
            {
                Commands.Add(++nextKey1, BackupCommand);
                Commands.Add(++nextKey2, BackupCommand);
                _backup.Id = (int)nextKey1 - (int)Key.D0;
            }

            #region TestUpdate
            if (_update.IsVisible)
            {
                Commands.Add(++nextKey1, UpdateCommand);
                Commands.Add(++nextKey2, UpdateCommand);
                _update.Id = (int)nextKey1 - (int)Key.D0;
            }
            #endregion

            // Language is numbered regardless of visibility, so it takes the next digit after the
            // last shown button.
            Commands.Add(++nextKey1, LanguageCommand);
            Commands.Add(++nextKey2, LanguageCommand);
            _language.Id = (int)nextKey1 - (int)Key.D0;

            // VisualCount equals the number of numbered buttons: with only utilization,
            // postforming and backup visible they get 1, 2 and 3, language gets 4, and VisualCount
            // is 4; with every queried feature visible it reaches 7.
            VisualCount = (int)nextKey1 - (int)Key.D0;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Only sends the request; whatever receives "SetPage" performs the actual page switch
        /// using the Description string.
        /// </summary>
        private void OnCalibrateEngineCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.CalibrateEnginePage));
        }

        /// <summary>
        /// Stays enabled; visibility, decided in InitializeProperties, is what hides the feature.
        /// </summary>
        private bool canExecuteCalibrateEngineCommand()
        {
            return true;
        }

        private void OnUtilizationCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.UtilizationPage));
        }

        private bool canExecuteUtilizationCommand()
        {
            return true;
        }

        private void OnLanguageCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.LanguagePage));
        }

        private bool canExecuteLanguageCommand()
        {
            return true;
        }
        /// <summary>
        /// Sends "DiagnoseViewerPage", the Description of DiagnosePage, so the receiving page name
        /// differs from the member name.
        /// </summary>
        private void OnDiagnoseCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.DiagnosePage));
        }

        private bool canExecuteDiagnoseCommand()
        {
            return true;
        }

        private void OnBackupCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.BackupPage));
        }

        private bool canExecuteBackupCommand()
        {
            return true;
        }

        #region TestUpdate
        private void OnUpdateCommand()
        {
        }

        private bool canExecuteUpdateCommand()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Same "SetPage" pattern, carrying the TechnologyDatabasePage description.
        /// </summary>
        private void OnTechnologyDatabaseCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.TechnologyDatabasePage));
        }
        private bool canExecuteTechnologyDatabaseCommand()
        {
            return true;
        }
        /// <summary>
        /// Same "SetPage" pattern, carrying the PostformingPage description.
        /// </summary>
        private void OnPostformingCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.PostformingPage));
        }
        private bool canExecutePostformingCommand()
        {
            return true;
        }

        #endregion
    }
}
