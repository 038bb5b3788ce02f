/*
 * Holds the editable calibration values for the lifting table. On initialization it composes MEF
 * imports, reads the calibrate mass and pre-stop point through notification messages, and locks
 * each field that already has a nonzero value. It subscribes to the workflow's lifting-table light
 * variable, which switches the layout between light-barrier and calibrate-mass modes, and
 * unsubscribes in UnregisterMessages. The change command unlocks both fields, and the calibrate
 * command writes the values back through messages and then passes them to the workflow service,
 * choosing the call by the light mode. Leaving the page notifies the workflow and is never
 * refused.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.WPF.Localization;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.PC7000.WPF.CalibrateLiftingTablePage.ViewModel
{
    public class CalibrateLiftingTablePageViewModel : PageViewModel
    {
        #region Private Member

        private double _liftingTableCalibrateMass;
        private double _liftingTablePreStopPoint;
        /// <summary>
        /// Row span 1 or 2, set from EasyLiftingTable: the mass field spans two rows unless light
        /// mode is on.
        /// </summary>
        private int _calibrateMassRowSpan = 1;
        private string _calibrateMassText = Phrase2String.GetString("CalibrateMass");

        /// <summary>
        /// WorkFlow service
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        private bool _readOnlyCalibrateMass;
        private bool _readOnly;
        private bool _readOnlyPreStopPoint;
        private bool _easyLiftingTable;
        #endregion

        /// <summary>
        /// Gets the command change ReadOnly property
        /// </summary>
        public ICommand CommandChangeReadOnly { get; set; }

        public double LiftingTableCalibrateMass
        {
            get { return _liftingTableCalibrateMass; }
            set
            {
                _liftingTableCalibrateMass = value;
                OnPropertyChanged("LiftingTableCalibrateMass");
            }
        }

        /// <summary>
        /// Gets the command calibrate property
        /// </summary>
        public ICommand CommandCalibrate { get; set; }

        public int CalibrateMassRowSpan
        {
            get { return _calibrateMassRowSpan; }
            set
            {
                _calibrateMassRowSpan = value;
                OnPropertyChanged("CalibrateMassRowSpan");
            }
        }

        public string CalibrateMassText
        {
            get { return _calibrateMassText; }
            set
            {
                _calibrateMassText = value;
                OnPropertyChanged("CalibrateMassText");
            }
        }

        public double LiftingTablePreStopPoint
        {
            get { return _liftingTablePreStopPoint; }
            set
            {
                _liftingTablePreStopPoint = value;
                OnPropertyChanged("LiftingTablePreStopPoint");
            }
        }

        public bool ReadOnlyCalibrateMass
        {
            get { return _readOnlyCalibrateMass; }
            set
            {
                _readOnlyCalibrateMass = value;
                // ReadOnly is true only when both fields are locked; for example, after unlocking
                // just the mass, ReadOnly becomes false.
                ReadOnly = _readOnlyCalibrateMass && _readOnlyPreStopPoint;
                OnPropertyChanged("ReadOnlyCalibrateMass");
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }

        public bool ReadOnlyPreStopPoint
        {
            get { return _readOnlyPreStopPoint; }
            set
            {
                _readOnlyPreStopPoint = value;
                ReadOnly = _readOnlyCalibrateMass && _readOnlyPreStopPoint;
                OnPropertyChanged("ReadOnlyPreStopPoint");
            }
        }

        public bool EasyLiftingTable
        {
            get { return _easyLiftingTable; }
            set
            {
                _easyLiftingTable = value;
                // True gives span 1 and the LightBarrierNiveau phrase; false gives span 2 and the
                // CalibrateMass phrase.
                CalibrateMassRowSpan = value ? 1 : 2;
                CalibrateMassText = Phrase2String.GetString(value ? "LightBarrierNiveau" : "CalibrateMass");
                OnPropertyChanged("EasyLiftingTable");
            }
        }

        #region Methods

        /// <summary>
        /// Initialize properties
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Fills the [Import] WorkFlowService property; this must come before the null checks
            // and workflow calls below.
            ApplicationServices.ComposeParts(this);

            LiftingTableCalibrateMass = SendNotificationMessageAction<double>("GetLiftingTableCalibrateMass");
            LiftingTablePreStopPoint = SendNotificationMessageAction<double>("GetLiftingTablePreStopPoints");

            // A stored value of exactly 0 is treated as not yet calibrated and left editable; any
            // other value, such as 12.5, locks the field.
            ReadOnlyCalibrateMass = !LiftingTableCalibrateMass.Equals(0);
            ReadOnlyPreStopPoint = !LiftingTablePreStopPoint.Equals(0);

            SendNotificationMessage("SetPageHeaderDetail", "");
            if (WorkFlowService != null)
            {
                // The handler is registered before the page is announced to the workflow, and it
                // is removed again in UnregisterMessages.
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LiftingTableLight, OnLiftingTableLightValueChanged);
                WorkFlowService.LiftingTableCalibratePage();
            }
        }

        /// <summary>
        /// Initialize commands
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandChangeReadOnly = new RelayCommand(OnCommandChangeReadOnly);
            CommandCalibrate = new RelayCommand(OnCommandCalibrate);
        }

        private void OnLiftingTableLightValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // Forwards the workflow's light flag, which in turn updates the row span and label
            // text through the EasyLiftingTable setter.
            EasyLiftingTable = args.NewValue;
        }

        /// <summary>
        /// Unregister messages
        /// </summary>
        protected override void UnregisterMessages()
        {
            if (WorkFlowService != null)
            {
                // Must use the same handler reference as the registration so that the subscription
                // is removed.
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LiftingTableLight, OnLiftingTableLightValueChanged);
            }
            base.UnregisterMessages();
        }

        /// <summary>
        /// Changed current page onn WorkFlow
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }
            // Always returns true, so this page never blocks navigation; the workflow is only told
            // about the page change.
            return true;
        }

        /// <summary>
        /// Command change readonly to write
        /// Prepare to calibrate again
        /// </summary>
        private void OnCommandChangeReadOnly()
        {
            // Unlocking both fields also clears ReadOnly, since it requires both to be locked.
            ReadOnlyCalibrateMass = false;
            ReadOnlyPreStopPoint = false;
        }

        /// <summary>
        /// Calibrate the lifting table
        /// </summary>
        private void OnCommandCalibrate()
        {
            // The values are sent back through messages before the workflow call, whether or not
            // WorkFlowService is present.
            SendNotificationMessage("SetLiftingTableCalibrateMass", LiftingTableCalibrateMass);
            SendNotificationMessage("SetLiftingTablePreStopPoint", LiftingTablePreStopPoint);

            if (WorkFlowService != null)
            {
                if (EasyLiftingTable)
                {
                    // In light mode the four-argument overload receives the mass, 0, the pre-stop
                    // point and true; otherwise only the mass and true are passed, and the
                    // pre-stop point goes only to the message above.
                    WorkFlowService.SetCalibrateLiftingTable(LiftingTableCalibrateMass, 0, LiftingTablePreStopPoint, true);
                }
                else
                {
                    WorkFlowService.SetCalibrateLiftingTable(LiftingTableCalibrateMass, true);
                }
            }
        }

        #endregion
    }
}
