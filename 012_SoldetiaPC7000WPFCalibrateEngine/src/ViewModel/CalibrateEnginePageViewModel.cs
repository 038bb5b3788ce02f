/*
 * Backs the engine calibration menu, a set of buttons that each open one calibration page.
 * InitializeProperties asks the rest of the application, through notification messages, for the
 * machine configuration. From the answers it picks the page for the saw blade button and decides
 * which buttons are visible. InitializeCommands then binds a relay command to each button and
 * gives digit and numpad hotkeys only to visible buttons, numbering them in display order. Each
 * command sends a SetPage message with the target page's Description string, except the machine
 * slider command, which first goes through a password check.
 */
namespace Soldetia.PC7000.WPF.CalibrateEnginePage.ViewModel
{
    using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.DynamicProperties;
    using Soldetia.Shared.WPF.Lib.Configs;
    using GalaSoft.MvvmLight.CommandWpf;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using Soldetia.Shared.WPF.Lib.ViewModel;

    public class CalibrateEnginePageViewModel : PageViewModel
    {
        #region Public Properties
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }
        #region Relay Command
        public ICommand CalibrateMachineSliderCommand { get; set; }

        public ICommand CalibrateSawbladeOverhangCommand { get; set; }

        public ICommand CalibrateScoringUnitCommand { get; set; }

        public ICommand CalibrateLiftingTableCommand { get; set; }

        public ICommand CalibrateSawAxisCommand { get; set; }


        #endregion

        #region ButtonViewModel

        /// <summary>
        /// The machine slider button has no visibility condition in this class, and it always
        /// receives hotkey 1 in InitializeCommands.
        /// </summary>
        private readonly ButtonViewModel _calibrateMachineSlider = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CalibrateMachineSlider), true);
        public ButtonViewModel CalibrateMachineSlider
        {
            get { return _calibrateMachineSlider; }
        }

        /// <summary>
        /// This field is neither readonly nor set inline because its caption depends on the saw
        /// blade type, which is known only in InitializeProperties. It stays null until then.
        /// </summary>
        private ButtonViewModel _calibrateSawbladeOverhang;
        public ButtonViewModel CalibrateSawbladeOverhang
        {
            get { return _calibrateSawbladeOverhang; }
        }

        private readonly ButtonViewModel _calibrateScoringUnit = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CalibrateScoringUnit), true);
        public ButtonViewModel CalibrateScoringUnit
        {
            get { return _calibrateScoringUnit; }
        }

        private readonly ButtonViewModel _calibrateLiftingTable = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CalibrateLiftingTable), true);
        public ButtonViewModel CalibrateLiftingTable
        {
            get { return _calibrateLiftingTable; }
        }
        private readonly ButtonViewModel _calibrateSawAxis = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.CalibrateSawAxis), true);
        public ButtonViewModel CalibrateSawAxis
        {
            get { return _calibrateSawAxis; }
        }

        #endregion
        #endregion

        #region Private variables
        /// <summary>
        /// Holds the page name that the overhang button opens: the bevel depth page for a bridge
        /// saw, otherwise the saw blade overhang page.
        /// </summary>
        private string _sawBladeTypePage;
        // Get Infos at the time the Event occurs
        private bool _stopButtonPushedFromPLC;
        #endregion

        #region Private Methods
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // The integer reply is cast to SawBladeType, and only BRIDGE_SAW changes which page is
            // chosen.
            SawBladeType sawBladeType = (SawBladeType) SendNotificationMessageAction<int>("GetSawBladeType");
            _sawBladeTypePage = EnumUtil.GetDescription(sawBladeType == SawBladeType.BRIDGE_SAW 
                ? PageEnum.CalibrateBevelDepth 
                : PageEnum.CalibrateSawbladeOverhang);

            // This button is created before the visibility assignments below because one of them
            // reaches it through the CalibrateSawbladeOverhang property, which would otherwise
            // return null.
            _calibrateSawbladeOverhang = new ButtonViewModel(_sawBladeTypePage, true);
            CalibrateScoringUnit.IsVisible = SendNotificationMessageAction<bool>("GetCalibrateScoringUnitStatus");
            CalibrateLiftingTable.IsVisible = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            // As on the parameter page, only jutout type TypeEvk hides the overhang calibration.
            CalibrateSawbladeOverhang.IsVisible = SendNotificationMessageAction<int>("GetSawBladeJutoutType") != (int)SawBladeJutoutType.TypeEvk;
            // The saw axis button is shown when IsOneEnabled is true on the saw axis configuration
            // that the message returns.
            CalibrateSawAxis.IsVisible = SendNotificationMessageAction<SawAxisConfigs>("GetSawAxisData").IsOneEnabled;
            var test = WorkFlowService;
        }


        /// <summary>
        /// Reads the IsVisible flags assigned in InitializeProperties and the overhang button
        /// created there, so that method must have run first.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Click Relay-Command trigger
            CalibrateMachineSliderCommand = new RelayCommand(OnCalibrateMachineSliderCommand, canExecuteCalibrateMachineSliderCommand);
            CalibrateSawbladeOverhangCommand = new RelayCommand(OnCalibrateSawbladeOverhangCommand, canExecuteCalibrateSawbladeOverhangCommand);
            CalibrateScoringUnitCommand = new RelayCommand(OnCalibrateScoringUnitCommand, canExecuteCalibrateScoringUnitCommand);
            CalibrateLiftingTableCommand = new RelayCommand(OnCalibrateLiftingTableCommand, canExecuteCalibrateLiftingTableCommand);
            CalibrateSawAxisCommand = new RelayCommand(OnCalibrateSawAxisCommand, canExecuteCalibrateSawAxisCommand);

            // Hotkey

            Key hotkey = Key.D0;
            // In WPF, D0 to D9 and NumPad0 to NumPad9 are consecutive enum values, so each
            // pre-increment steps to the next digit. The first button therefore gets D1 and
            // NumPad1.
            Key numHotkey = Key.NumPad0;
            Commands.Add(++hotkey, CalibrateMachineSliderCommand);
            Commands.Add(++numHotkey, CalibrateMachineSliderCommand);

            // The Id is the button's digit, taken as an offset from D0: D1 minus D0 gives 1.
            _calibrateMachineSlider.Id = hotkey - Key.D0;

            // Hidden buttons get no hotkey and no Id, and later buttons close the gap. For
            // example, with the overhang button hidden and the scoring button visible, scoring
            // takes D2 and NumPad2 and gets Id 2.
            if (CalibrateSawbladeOverhang.IsVisible)
            {
                Commands.Add(++hotkey, CalibrateSawbladeOverhangCommand);
                Commands.Add(++numHotkey, CalibrateSawbladeOverhangCommand);
                _calibrateSawbladeOverhang.Id = hotkey - Key.D0;
            }         

            if (CalibrateScoringUnit.IsVisible)
            {
                Commands.Add(++hotkey, CalibrateScoringUnitCommand);
                Commands.Add(++numHotkey, CalibrateScoringUnitCommand);
                _calibrateScoringUnit.Id = hotkey - Key.D0;
            }

            if (CalibrateLiftingTable.IsVisible)
            {              

              Commands.Add(++hotkey, CalibrateLiftingTableCommand);
              Commands.Add(++numHotkey, CalibrateLiftingTableCommand);
              _calibrateLiftingTable.Id = hotkey - Key.D0;
               

            }
            if (CalibrateSawAxis.IsVisible)
            {
                Commands.Add(++hotkey, CalibrateSawAxisCommand);
                Commands.Add(++numHotkey, CalibrateSawAxisCommand);
                _calibrateSawAxis.Id = hotkey - Key.D0;
            }

            // The hotkey has advanced once per visible button, so VisualCount equals that count,
            // from 1 up to 5.
            VisualCount = hotkey - Key.D0;
            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        /// <summary>
        /// The Description strings are the page names sent with SetPage. CalibrateBevelDepth has no
        /// button of its own and replaces the overhang page only for bridge saws.
        /// </summary>
        private enum PageEnum
        {
            [Description("CalibrateMachineSliderPage")]
            CalibrateMachineSlider,

            [Description("CalibrateSawbladeOverhangPage")]
            CalibrateSawbladeOverhang,

            [Description("CalibrateBevelDepthPage")]
            CalibrateBevelDepth,

            [Description("CalibrateScoringUnitPage")]
            CalibrateScoringUnit,

            [Description("CalibrateLiftingTablePage")]
            CalibrateLiftingTable,

            [Description("CalibrateSawAxisPage")]
            CalibrateSawAxis
        }


        #endregion

        #region Manual Scoring Unit
        /// <summary>
        /// Opens the scoring unit page directly, with no password check.
        /// </summary>
        private void OnCalibrateScoringUnitCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.CalibrateScoringUnit));
        }

        private bool canExecuteCalibrateScoringUnitCommand()
        {
            return true;
        }


        /// <summary>
        /// Stores args.NewValue, the flag's value after a change on WorkFlowViewModel, as the
        /// current stop-button state.
        /// </summary>
        public void OnStopButtonPushedFromPLCChangedCommand(object target,
            DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
                _stopButtonPushedFromPLC = args.NewValue;
        }

        #endregion

        #region Manual Machine Slider

        #region Relay Command

        private void OnCalibrateMachineSliderCommand()
        {
            // Unlike the other buttons, this one reaches its page through CheckPwToChangePage with
            // the temporary setup password type instead of sending SetPage directly.
            CheckPwToChangePage(PasswordSelType.TempSetupPw, EnumUtil.GetDescription(PageEnum.CalibrateMachineSlider));
        }

        /// <summary>
        /// Every can-execute predicate in this class returns true, so no command ever disables its
        /// button, and only the IsVisible flags limit which calibrations are offered.
        /// </summary>
        private bool canExecuteCalibrateMachineSliderCommand()
        {
            return true;
        }

        #endregion

        #endregion

        #region Manual SawBlade Overhang

        #region Relay Command

        private void OnCalibrateSawbladeOverhangCommand()
        {
            // Uses the page name chosen in InitializeProperties, so on a bridge saw this button
            // opens the bevel depth page.
            SendNotificationMessage("SetPage", _sawBladeTypePage);
        }

        private bool canExecuteCalibrateSawbladeOverhangCommand()
        {
            return true;
        }

        #endregion

        #endregion

        #region Manual LiftingTable

        #region Relay Command

        /// <summary>
        /// Sends the lifting table page name straight to SetPage. The button exists only when the
        /// lifting table status message returned true.
        /// </summary>
        private void OnCalibrateLiftingTableCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.CalibrateLiftingTable));
        }

        private bool canExecuteCalibrateLiftingTableCommand()
        {
            return true;
        }

        #endregion
        #endregion

        #region Manual SawAxis

        #region Relay Command

        /// <summary>
        /// Sends the saw axis page name straight to SetPage. This button, like the lifting table
        /// one, gets a hotkey only when it is visible.
        /// </summary>
        private void OnCalibrateSawAxisCommand()
        {
            SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.CalibrateSawAxis));
        }

        private bool canExecuteCalibrateSawAxisCommand()
        {
            return true;
        }


        #endregion
        #endregion
    }
}
