using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Helpers;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.MainPage.ViewModel
{
    /// <summary>
    /// ViewModel of the MainMenu
    /// </summary>
    public class MainPageViewModel : PageViewModel
    {
        #region private data
        /// <summary>
        /// enthält Pagenamen und Bezeichung
        /// </summary>
        enum PageEnum
        {
            /// <summary>
            /// The Description strings are the page names sent with SetPage and the password check,
            /// and the button texts. Renaming one breaks navigation to that page. The numeric
            /// values are not used for key or button order.
            /// </summary>
            [System.ComponentModel.Description("ManualProgramPage")]
            Manual = 0,                                                                             // Manuelles Programm
            [System.ComponentModel.Description("LabelPrintPage")]
            LabelPrint = 1,                                                                         // Etikettendrucken
            [System.ComponentModel.Description("CuttingPlanPage")]
            CuttingPlan = 2,                                                                        // Zuschnittspläne
            [System.ComponentModel.Description("ServicePage")]
            Service = 3,                                                                            // Service
            [System.ComponentModel.Description("ParamPage")]
            Param = 4,                                                                              // Parameter
        }

        /// <summary>
        /// Every button is created with true. Only LabelPrint has its visibility changed
        /// afterwards, in InitializeProperties.
        /// </summary>
        private readonly ButtonViewModel _manualProgram = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.Manual), true);
        private readonly ButtonViewModel _labelPrint = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.LabelPrint), true);
        private readonly ButtonViewModel _cuttingPlan = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CuttingPlan), true);
        private readonly ButtonViewModel _service = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.Service), true);
        private readonly ButtonViewModel _param = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.Param), true);

        private BrandingType _brandingType;
        #endregion

        #region Comands
        /// <summary>
        /// Command initiating a page change to the cutting lens page.
        /// </summary>
        public ICommand ManualProgramCommand { get; set; }

        /// <summary>
        /// Command initiating a page change to the printing labels  page.
        /// </summary>
        public ICommand LabelPrintCommand { get; set; }

        /// <summary>
        /// Command initiating a page change to the cutting plans page.
        /// </summary>
        public ICommand CuttingPlanCommand { get; set; }

        /// <summary>
        /// Command initiating a page change to the service page.
        /// </summary>
        public ICommand ServiceCommand { get; set; }

        /// <summary>
        /// Command initiating a page change to the parameter page.
        /// </summary>
        public ICommand ParamCommand { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// zu anzeigender Text und Informationen über diesen Text manual Programm
        /// </summary>
        public ButtonViewModel ManualProgram
        {
            get => _manualProgram;
        }


        /// <summary>
        /// zu anzeigender Text und Informationen über diesen Text drucken Etiketten
        /// </summary>
        public ButtonViewModel LabelPrint
        {
            get => _labelPrint;
        }

        /// <summary>
        /// zu anzeigender Text und Informationen über diesen Text Zuschnittplänen
        /// </summary>
        public ButtonViewModel CuttingPlan
        {
            get => _cuttingPlan;
        }

        /// <summary>
        /// zu anzeigender Text und Informationen über diesen Text Service
        /// </summary>
        public ButtonViewModel Service
        {
            get => _service;

        }

        /// <summary>
        /// zu anzeigender Text und Informationen über diesen Text Parameter
        /// </summary>
        public ButtonViewModel Param
        {
            get => _param;
        }

        public BrandingType BrandingType { get => _brandingType; set => Set(() => BrandingType, ref _brandingType, value); }

        #endregion

        #region Methods
        /// <summary>
        /// Initializes all properties on the <see cref="MainPageViewModel"/>.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // The printer type arrives as an int and is cast, so an unknown number becomes an
            // unnamed PrinterType value and hides the label button.
            PrinterType printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
            // ButtonLabelPrint einblenden wenn noch nicht konfiguriert -> erscheint auch bei Etiketten drucken
            LabelPrint.IsVisible = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Zebra;
            
            // Every branding other than Opti, including unknown values, gets the second icon.
            BrandingType = (BrandingType)SendNotificationMessageAction<int>("GetBrandingType");
            if(BrandingType == BrandingType.Opti)
                LabelPrint.Image = ResourceAccessor.GetImage("Soldetia.Shared.WPF.Resources", "Images/Symb_Etikettendrucken.png");
            else
                LabelPrint.Image = ResourceAccessor.GetImage("Soldetia.Shared.WPF.Resources", "Images/Symb_EtikettendruckenMellavio.png");

            // Clears any header detail left by the previous page.
            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        /// <summary>
        /// Initializes all commands in the <see cref="MainPageViewModel"/>.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            ManualProgramCommand = new RelayCommand(OnManualProgramCommand, canExecuteManualProgramCommand);
            LabelPrintCommand = new RelayCommand(OnLabelPrintCommand, canExecuteLabelPrintCommand);
            CuttingPlanCommand = new RelayCommand(OnCuttingPlanCommand, canExecuteCuttingPlanCommand);
            ServiceCommand = new RelayCommand(OnServiceCommand, canExecuteServiceCommand);
            ParamCommand = new RelayCommand(OnParamCommand, canExecuteParamCommand);

            // Each shortcut is registered twice, once on the top-row digits and once on the
            // numeric keypad. Both counters are pre-incremented, so numbering starts at 1 and 0 is
            // never bound.
            Key vKey = Key.D0;
            Key hKey = Key.NumPad0;

            Commands.Add(++vKey, ManualProgramCommand);
            Commands.Add(++hKey, ManualProgramCommand);
            // In the WPF Key enum, D0 is 34, so subtracting 34 turns the top-row key into its
            // digit. For example, D1 is 35, which gives Id 1. The button Id therefore shows the
            // same number as its shortcut.
            ManualProgram.Id = (int)vKey - 34;

            // Cutting plan always gets key 2, even though its enum value is 2 and LabelPrint's is
            // 1.
            Commands.Add(++vKey, CuttingPlanCommand);
            Commands.Add(++hKey, CuttingPlanCommand);
            CuttingPlan.Id = (int)vKey - 34;

            // LabelPrint einblenden wenn noch nicht konfiguriert -> erscheint auch bei Etiketten drucken
            if (LabelPrint.IsVisible)
            {
                Commands.Add(++vKey, LabelPrintCommand);
                Commands.Add(++hKey, LabelPrintCommand);
                LabelPrint.Id = (int)vKey - 34;
            }

            // Service gets key 4 when the label button is visible and key 3 when it is hidden.
            Commands.Add(++vKey, ServiceCommand);
            Commands.Add(++hKey, ServiceCommand);
            Service.Id = (int)vKey - 34;

            // Param is always last, so it gets key 5 or 4.
            Commands.Add(++vKey, ParamCommand);
            Commands.Add(++hKey, ParamCommand);
            Param.Id = (int)vKey - 34;

            // Equals the number of buttons that got an Id: 5 with the label button, 4 without.
            VisualCount = (int)vKey - 34;
        }

        /// <summary>
        /// Controls button when 'ManualProgramCommand' is excuted
        /// </summary>
        private void OnManualProgramCommand()
        {
            // Manual program is protected by the user password level. The page only changes if
            // CheckPwToChangePage lets it.
            CheckPwToChangePage(PasswordSelType.User, EnumUtil.GetDescription(PageEnum.Manual));
        }

        /// <summary>
        /// Controls button when 'ManualProgramCommand' should be excuted
        /// </summary>
        /// <returns>Shold the command be executed</returns>
        private bool canExecuteManualProgramCommand()
        {
            // Always executable, so access is controlled only by the password check on execution.
            return true;
        }

        /// <summary>
        /// Controls button when 'LabelPrintCommand' is excuted
        /// </summary>
        private void OnLabelPrintCommand()
        {
            // Label printing switches page directly, without a password check.
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.LabelPrint));                                                                      
        }

        /// <summary>
        /// Controls button when 'LabelPrintCommand' should be excuted
        /// </summary>
        /// <returns>Shold the command be executed</returns>
        private bool canExecuteLabelPrintCommand()
        {
            // Always executable. When the button is hidden, its shortcut is not registered at all.
            return true;
        }

        /// <summary>
        /// Controls button when 'CuttingPlanCommand' is excuted
        /// </summary>
        private void OnCuttingPlanCommand()
        {
            // Cutting plans use the same user password level as the manual program.
            CheckPwToChangePage(PasswordSelType.User, EnumUtil.GetDescription(PageEnum.CuttingPlan));
        }

        /// <summary>
        /// Controls button when 'CuttingPlanCommand' should be excuted
        /// </summary>
        /// <returns>Shold the command be executed</returns>
        private bool canExecuteCuttingPlanCommand()
        {
            return true;
        }

        /// <summary>
        /// Controls button when 'ParamCommand' is excuted
        /// </summary>
        private void OnParamCommand()
        {
            // Parameters need the parameter password level.
            CheckPwToChangePage(PasswordSelType.Parameter, EnumUtil.GetDescription(PageEnum.Param));
        }

        /// <summary>
        /// Controls button when 'ParamCommand' should be excuted
        /// </summary>
        /// <returns>Shold the command be executed</returns>
        private bool canExecuteParamCommand()
        {
            return true;
        }

        /// <summary>
        /// Controls button when 'ServiceCommand' is excuted
        /// </summary>
        private void OnServiceCommand()
        {
            // Service needs the service password level.
            CheckPwToChangePage(PasswordSelType.Service, EnumUtil.GetDescription(PageEnum.Service));
        }

        /// <summary>
        /// Controls button when 'ServiceCommand' should be excuted
        /// </summary>
        /// <returns>Shold the command be executed</returns>
        private bool canExecuteServiceCommand()
        {
            return true;
        }

        #endregion
    }
}
