/*
 * Mirrors workflow variables from IWorkFlowService into a status bar. Measured values go into
 * ControlViewModel<double> fields, and availability flags become visibility properties. Those
 * properties share _countOfVisibleLabels, which picks the label scaling. An 8-byte device message
 * is decoded into the keyed Messages list, and the Output log is fed by Messenger notifications.
 * InitializeProperties must first read the saw axis config through a notification. It then
 * composes the imports, registers every change handler and only then sets the initial visibility.
 * UnregisterMessages removes the same handlers and message registrations.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections.KeyedList;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.ViewModel
{
    public class StatusBarViewModel : BaseViewModel
    {
        /// <summary>
        /// Cap for the Output log. OnMessageOutputString removes index 100 only when Count is above
        /// 100, then inserts at 0, so the log settles at 101 entries: at 101 items one is removed
        /// (100) and one inserted (101).
        /// </summary>
        private const uint MaxOutputValue = 100;
        /// <summary>
        /// Each display value is keyed by its WorkflowBaseVars name and starts at 0 until the
        /// matching change handler writes NewValue into it.
        /// </summary>
        private readonly ControlViewModel<double> _actualValue = new ControlViewModel<double>(WorkflowBaseVars.CurrentValue.Name,0);
        private readonly ControlViewModel<double> _cutHeight = new ControlViewModel<double>(WorkflowBaseVars.CutHeight.Name, 0);
        private readonly ControlViewModel<double> _forwardSpeed = new ControlViewModel<double>(WorkflowBaseVars.ForwardSpeed.Name, 0);
        /// <summary>
        /// The lifting table and post forming values use literal names, not WorkflowBaseVars names.
        /// </summary>
        private readonly ControlViewModel<double> _liftingTable = new ControlViewModel<double>("LiftingTable", 0);
        private readonly ControlViewModel<double> _postForming = new ControlViewModel<double>("PostForming", 0);
        private readonly ControlViewModel<double> _pressureBarHeight = new ControlViewModel<double>(WorkflowBaseVars.PressureBarHeight.Name, 0);
        private readonly ControlViewModel<double> _sawCarriageAxis = new ControlViewModel<double>(WorkflowBaseVars.SawCarriageAxis.Name, 0);
        /// <summary>
        /// Index 0 is the lineal axis, 1 is axis 1 and 2 is axis 2, matching the
        /// SawAxisConfigs.Items indices used in InitializeProperties and the availability handlers.
        /// </summary>
        private readonly ControlViewModel<double>[] _sawAxisValue = { new ControlViewModel<double>(WorkflowBaseVars.SawAxisLinealValue.Name, 0), new ControlViewModel<double>(WorkflowBaseVars.SawAxis1Value.Name,0), new ControlViewModel<double>(WorkflowBaseVars.SawAxis2Value.Name, 0) };
        /// <summary>
        /// Created without a collection. InitializeProperties or InitializePropertiesForDesigner
        /// assigns one, and OnMessageOutputString uses Output.Value without a null check.
        /// </summary>
        private readonly ControlViewModel<System.Collections.ObjectModel.ObservableCollection<OutputItem>> _output = new ControlViewModel<System.Collections.ObjectModel.ObservableCollection<OutputItem>>("Output");
        private bool _startCutting;
        private bool _cuttingActive;
        private bool _cuttingFinished;
        private bool _emergency;
        private double _digitsPerResolution;
        private bool _trimMeasure;
        private bool _remainderCutActive;
        /// <summary>
        /// CheckMessages reads indices 0 to 7 of this array, so any array assigned to DeviceMessage
        /// needs at least eight bytes.
        /// </summary>
        private byte[] _deviceMessage = new byte[8];
        /// <summary>
        /// Holds keys 1 to 64 from device message bits and keys offset by 65 from OutputMessage
        /// notifications in one list.
        /// </summary>
        private KeyedList<int, OutputMessage> _messages = new KeyedList<int, OutputMessage>();
        private bool _frontVisible = true;
        /// <summary>
        /// Raised and lowered by the visibility setters; its setter derives ScalingOfVisibleLabels.
        /// The 0.5 default below matches a count of four or fewer.
        /// </summary>
        private int _countOfVisibleLabels;
        private double _scalingOfVisibleLabels = 0.5;
        private bool _isPostFormingVisible;
        private bool _isCutHeightVisible;
        private bool _isPressureBarHeightVisible;
        private bool _isLiftingTableVisible;
        private bool _isLiftingTableEasy;
        /// <summary>
        /// Starts true without being counted in _countOfVisibleLabels; only the
        /// IsSawCarrigeAxisVisible setter adds to the count.
        /// </summary>
        private bool _sawCarrigeAxisVisible = true;
        private bool _sawAxisLinealVisible;
        private bool _sawAxis1Visible;
        private bool _sawAxis2Visible;
        private bool _hasErrors;
        private int _errors;
        private string _errorText;
        private SawAxisConfigs _sawAxisConfigs;
        private bool _isSawbladeConfigVisible;
        /// <summary>
        /// Filled by ApplicationServices.ComposeParts in InitializeProperties, so it is null before
        /// that; the register and unregister paths check for null.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }
        [Import]
        private ISelectionDialogService SelectionDialogService { get; set; }
        public ICommand DeleteOutputCommand { get; set; }
        public ICommand FrontVisibleCommand { get; set; }
        public ICommand ErrorCommand { get; set; }
        public ControlViewModel<double> ActualValue { get { return _actualValue; } }
        public ControlViewModel<double> CutHeight { get { return _cutHeight; } }
        public ControlViewModel<double> ForwardSpeed { get { return _forwardSpeed; } }
        public ControlViewModel<double> LiftingTable { get { return _liftingTable; } }
        public ControlViewModel<double> PostForming { get { return _postForming; } }
        public ControlViewModel<double> PressureBarHeight { get { return _pressureBarHeight; } }
        public ControlViewModel<double> SawCarriageAxis { get { return _sawCarriageAxis; } }
        public ControlViewModel<double> SawAxisLineal { get { return _sawAxisValue[0]; } }
        public ControlViewModel<double> SawAxis1 { get { return _sawAxisValue[1]; } }
        public ControlViewModel<double> SawAxis2 { get { return _sawAxisValue[2]; } }

        public ControlViewModel<System.Collections.ObjectModel.ObservableCollection<OutputItem>> Output { get { return _output; } }
        /// <summary>
        /// Each set, even with an unchanged value, logs "phrase = value" through SendOutputMessage.
        /// For example, true gives the StartSaw phrase followed by " = True". No PropertyChanged is
        /// raised.
        /// </summary>
        public bool StartCutting
        {
            get { return _startCutting; }
            set
            {
                _startCutting = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("StartSaw"), _startCutting);
                SendOutputMessage(s, true);
            }
        }
        /// <summary>
        /// Same pattern as StartCutting: store the flag and log it under the Cutting phrase, with
        /// no change notification.
        /// </summary>
        public bool CuttingActive
        {
            get { return _cuttingActive; }
            set
            {
                _cuttingActive = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("Cutting"), _cuttingActive);
                SendOutputMessage(s, true);
            }
        }
        public bool CuttingFinished
        {
            get { return _cuttingFinished; }
            set
            {
                _cuttingFinished = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("CuttingFinished"), _cuttingFinished);
                SendOutputMessage(s, true);
            }
        }
        /// <summary>
        /// The emergency flag is only logged here; nothing in this class derives other state from
        /// it.
        /// </summary>
        public bool Emergency
        {
            get { return _emergency; }
            set
            {
                _emergency = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("Emergency"), _emergency);
                SendOutputMessage(s, true);
            }
        }
        /// <summary>
        /// Logged with the default double formatting of the current culture, for example 0.5 gives
        /// the phrase followed by " = 0.5" (or "0,5" under a comma culture).
        /// </summary>
        public double DigitsPerResolution
        {
            get { return _digitsPerResolution; }
            set
            {
                _digitsPerResolution = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("DigitsPerResolution"), _digitsPerResolution);
                SendOutputMessage(s, true);
            }
        }
        /// <summary>
        /// The flag is logged under the phrase key "EdgeNotActiv", not under a key named after the
        /// property.
        /// </summary>
        public bool TrimMeasure
        {
            get { return _trimMeasure; }
            set
            {
                _trimMeasure = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("EdgeNotActiv"), _trimMeasure);
                SendOutputMessage(s, true);
            }
        }
        /// <summary>
        /// The backing field is named _remainderCutActive while the property is RemainderCut; the
        /// log uses the RemainderCutActiv phrase.
        /// </summary>
        public bool RemainderCut
        {
            get { return _remainderCutActive; }
            set
            {
                _remainderCutActive = value;
                String s = String.Format("{0} = {1}", Phrase2String.GetString("RemainderCutActiv"), _remainderCutActive);
                SendOutputMessage(s, true);
            }
        }

        /// <summary>
        /// No change notification; OnDeviceMessageChanged replaces the whole array and then calls
        /// CheckMessages.
        /// </summary>
        public byte[] DeviceMessage { get { return _deviceMessage; } set { _deviceMessage = value; } }


        /// <summary>
        /// The setter notifies only when the list object is replaced; AddMessage and RemoveMessage
        /// change the existing list in place.
        /// </summary>
        public KeyedList<int, OutputMessage> Messages { get { return _messages; }
            set { _messages = value;
                OnPropertyChanged("Messages");
            }
        }

        public bool FrontVisible
        {
            get { return _frontVisible; }
            set { _frontVisible = value;
                OnPropertyChanged("FrontVisible");
            }
        }

        /// <summary>
        /// Counts above 4 switch the scale to 0.333, otherwise 0.5. For example, going from 4 to 5
        /// labels sets 0.333, and dropping back to 4 restores 0.5. The scaling notification is
        /// raised before the count notification.
        /// </summary>
        public int CountOfVisibleLabels
        {
            get
            {
                return _countOfVisibleLabels;
            }
            set
            {
                _countOfVisibleLabels = value;
                if (_countOfVisibleLabels > 4)
                {
                    ScalingOfVisibleLabels = 0.333;
                }
                else
                {
                    ScalingOfVisibleLabels = 0.5;
                }

                OnPropertyChanged("CountOfVisibleLabels");
            }
        }

        public double ScalingOfVisibleLabels
        {
            get { return _scalingOfVisibleLabels; }
            set { _scalingOfVisibleLabels = value;
                OnPropertyChanged("ScalingOfVisibleLabels");
            }
        }

        /// <summary>
        /// Only a true assignment touches the count: each one adds one, including a repeated true.
        /// Assigning false leaves the count unchanged.
        /// </summary>
        public bool IsPostFormingVisible
        {
            get
            {
                return _isPostFormingVisible;
            }
            set
            {
                _isPostFormingVisible = value;
                if (value)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsPostFormingVisible");
            }
        }

        /// <summary>
        /// Counts transitions only. False to true adds one, true to false subtracts one, and
        /// repeats do nothing. The field is written after the comparison, so the old value decides.
        /// </summary>
        public bool IsCutHeightVisible
        {
            get { return _isCutHeightVisible; }
            set
            {
                if (value && !_isCutHeightVisible)
                {
                    CountOfVisibleLabels++;
                }
                else if (!value && _isCutHeightVisible)
                {
                    CountOfVisibleLabels--;
                }
                _isCutHeightVisible = value;
                OnPropertyChanged("IsCutHeightVisible");
            }
        }

        /// <summary>
        /// Same rule as IsPostFormingVisible: each true assignment adds one and false never
        /// subtracts.
        /// </summary>
        public bool IsPressureBarHeightVisible
        {
            get { return _isPressureBarHeightVisible; }
            set {
                _isPressureBarHeightVisible = value;
                if (value)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsPressureBarHeightVisible");
            }
        }

        /// <summary>
        /// The getter is true only when the table is flagged visible and not in easy mode. The
        /// setter adds one only on a false-to-true change while easy mode is off and never
        /// subtracts. The raw flag is stored either way.
        /// </summary>
        public bool IsLiftingTableVisible
        {
            get { return _isLiftingTableVisible && !_isLiftingTableEasy; }
            set {
                if (value && !_isLiftingTableVisible && !_isLiftingTableEasy)
                {
                    CountOfVisibleLabels++;
                }
                _isLiftingTableVisible = value;
            OnPropertyChanged("IsLiftingTableVisible");                
            }
        }
        /// <summary>
        /// The combined IsLiftingTableVisible getter depends on this flag. So when easy mode
        /// toggles while the table flag is set, the count moves (+1 leaving easy, -1 entering it)
        /// and IsLiftingTableVisible is re-notified. For example, visible=true and easy false to
        /// true subtracts one and the getter turns false.
        /// </summary>
        public bool IsLiftingTableEasy
        {
            get { return _isLiftingTableEasy; } 
            set {
                var visibilityChanged = value != _isLiftingTableEasy && _isLiftingTableVisible;
                if (visibilityChanged)
                {
                    CountOfVisibleLabels += value ? -1 : 1;
                }
                    
                _isLiftingTableEasy = value;
                if (visibilityChanged)
                {
                    OnPropertyChanged("IsLiftingTableVisible");
                }
                OnPropertyChanged("IsLiftingTableEasy");
            }
        }
        /// <summary>
        /// Each true assignment adds one to the count, including repeats; false never subtracts.
        /// </summary>
        public bool IsSawCarrigeAxisVisible
        {
            get { return _sawCarrigeAxisVisible; } 
            set { _sawCarrigeAxisVisible = value;
                if (value)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsSawCarrigeAxisVisible");
            }
        }
        /// <summary>
        /// The equality guard means repeated true assignments are counted once. A true-to-false
        /// change returns past the guard but does not subtract from the count.
        /// </summary>
        public bool IsSawAxisLinealVisible
        {
            get { return _sawAxisLinealVisible; }

            set
            {
                if (_sawAxisLinealVisible == value)
                {
                    return;
                }
                _sawAxisLinealVisible = value; 
                if (_sawAxisLinealVisible)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsSawAxisLinealVisible");
            }
        }

        /// <summary>
        /// Same guard and counting rule as IsSawAxisLinealVisible, for index 1.
        /// </summary>
        public bool IsSawAxis1Visible
        {
            get { return _sawAxis1Visible; }
            set
            {
                if (_sawAxis1Visible == value)
                {
                    return;
                }

                _sawAxis1Visible = value;
                if (_sawAxis1Visible)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsSawAxis1Visible");
            }
        }

        /// <summary>
        /// Same guard and counting rule as IsSawAxisLinealVisible, for index 2.
        /// </summary>
        public bool IsSawAxis2Visible
        {
            get { return _sawAxis2Visible; }
            set
            {
                if (_sawAxis2Visible == value)
                {
                    return;
                }
                _sawAxis2Visible = value;
                if (_sawAxis2Visible)
                {
                    CountOfVisibleLabels++;
                }
                OnPropertyChanged("IsSawAxis2Visible");
            }
        }

        /// <summary>
        /// Normally driven by the Errors setter rather than set directly.
        /// </summary>
        public bool HasErrors
        {
            get { return _hasErrors; }
            set
            {
                _hasErrors = value;
                OnPropertyChanged("HasErrors");
            }
        }

        /// <summary>
        /// HasErrors follows the count: 0 or any negative value gives false, 3 gives true.
        /// ErrorText is not rebuilt here when the count changes.
        /// </summary>
        public int Errors
        {
            get { return _errors; }
            set
            {
                _errors = value;
                HasErrors = (_errors>0);
                OnPropertyChanged("Errors");
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Read-only; filled in InitializeProperties. Items[0] to Items[2] are read there and in
        /// the availability handlers, so the config needs at least three items.
        /// </summary>
        public SawAxisConfigs SawAxisConfigs
        {
            get { return _sawAxisConfigs; }
        }

        /// <summary>
        /// The equality check skips notification when the value is unchanged. InitializeProperties
        /// writes the field directly, so that first assignment raises no notification.
        /// </summary>
        public bool IsSawbladeConfigVisible
        {
            get
            {
                return _isSawbladeConfigVisible;
            }
            set
            {
                if (_isSawbladeConfigVisible.Equals(value))
                {
                    return;
                }
                _isSawbladeConfigVisible = value;
                OnPropertyChanged("IsSawbladeConfigVisible");
            }
        }

        /// <summary>
        /// Starting from a count of zero, these assignments add one each for post forming, lifting
        /// table, saw carriage, lineal, axis 1 and axis 2. Cut height stays false and adds nothing,
        /// so the count reaches 6 and the scaling becomes 0.333.
        /// </summary>
        protected override void InitializePropertiesForDesigner()
        {
            base.InitializePropertiesForDesigner();
            ActualValue.Value = 0.0;
            CutHeight.Value = 0.0;
            ForwardSpeed.Value = 0.0;
            PostForming.Value = 0.0;
            SawAxisLineal.Value = 0.0;
            SawAxis1.Value = 0.0;
            SawAxis2.Value = 0.0;
            IsPostFormingVisible = true;
            IsLiftingTableVisible = true;
            IsSawCarrigeAxisVisible = true;
            IsCutHeightVisible = false;
            IsSawAxisLinealVisible = true;
            IsSawAxis1Visible = true;
            IsSawAxis2Visible = true;
            Output.Value = new System.Collections.ObjectModel.ObservableCollection<OutputItem>();
        }

        /// <summary>
        /// The order matters. The saw axis config and jutout type are read before composition, and
        /// handlers are registered only once ComposeParts has filled WorkFlowService. The
        /// visibility setters that read SawAxisConfigs.Items run last.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            _sawAxisConfigs = SendNotificationMessageAction<SawAxisConfigs>("GetSawAxisData");
            // Any jutout type other than 2 shows the saw blade config. This also governs pressure
            // bar visibility below and cut height visibility in OnCutHeightEnableChanged.
            _isSawbladeConfigVisible = SendNotificationMessageAction<int>("GetSawBladeJutoutType") != 2;
            // Fills the [Import] properties; before this call WorkFlowService and
            // SelectionDialogService are null.
            ApplicationServices.ComposeParts(this);
            // Without a workflow service nothing is registered, and the display values keep their
            // initial zeros.
            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.CurrentValue, OnCurrentValueChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.CutHeight, OnCutHeightChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CutHeightEnable, OnCutHeightEnableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawCarriageAxis, OnSawCarriageAxisChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawCarriageAxisEnable, OnSawCarriageAxisEnableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.ForwardSpeed, OnForwardSpeedChanged);
                WorkFlowService.RegisterOnChanged<byte[]>(WorkflowBaseVars.DeviceMessage, OnDeviceMessageChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.PressureBarHeight, OnPressureBarHeightChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LiftingTableAvailable, OnLiftingTableAvailableChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LiftingTableLight,
                    OnLiftingTableLightValueChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.LiftingTableValue, OnLiftingTableValueChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.PostformingAvailable,
                    OnPostformingAvailableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.PostformingValue, OnPostformingValueChanged);
                WorkFlowService.RegisterOnChanged<Boolean>(WorkflowBaseVars.SawAxisLinealAvailable,
                    OnSawAxisLinealAvailableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealValue, OnSawAxisLinealValueChanged);
                WorkFlowService.RegisterOnChanged<Boolean>(WorkflowBaseVars.SawAxis1Available, OnSawAxis1AvailableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis1Value, OnSawAxis1ValueChanged);
                WorkFlowService.RegisterOnChanged<Boolean>(WorkflowBaseVars.SawAxis2Available, OnSawAxis2AvailableChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis2Value, OnSawAxis2ValueChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingActive, OnCuttingActiveChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.Emergency, OnEmergencyChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.TrimMeasure, OnTrimMeasureChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutActiveChanged);
                WorkFlowService.RegisterOnChanged<double>(
                    WorkflowBaseVars.DigitsPerResolution,
                    OnDigitsPerResolutionChanged);

            }
            // Assigning false to post forming does not change the count. Pressure bar visibility
            // adds one when the saw blade config is visible. Each enabled saw axis adds one
            // through its guarded setter.
            IsPostFormingVisible = false;
            IsPressureBarHeightVisible = _isSawbladeConfigVisible;
            IsSawAxisLinealVisible = SawAxisConfigs.Items[0].Enable;
            IsSawAxis1Visible = SawAxisConfigs.Items[1].Enable;
            IsSawAxis2Visible = SawAxisConfigs.Items[2].Enable;
            // A fresh log collection, so OnMessageOutputString and OnDeleteOutputCommand have a
            // collection to work on.
            Output.Value = new System.Collections.ObjectModel.ObservableCollection<OutputItem>();            
            Errors = 0;
            // Formatted with Errors, which is 0 at this point; later changes to Errors do not
            // rebuild this text.
            ErrorText = Phrase2String.GetString("ErrorText").FormatWith(Errors); 
        }

        /// <summary>
        /// Each command wraps a private handler of this class with no can-execute condition.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            DeleteOutputCommand = new RelayCommand(OnDeleteOutputCommand);
            FrontVisibleCommand = new RelayCommand(OnFrontVisibleCommand);
            ErrorCommand = new RelayCommand(OnErrorCommand);
        }

        /// <summary>
        /// Both registrations receive every matching content type; the handlers themselves filter
        /// by the Notification string.
        /// </summary>
        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            Messenger.Default.Register<NotificationMessage<String>>(this, OnMessageOutputString);
            Messenger.Default.Register<NotificationMessage<OutputMessage>>(this, OnOutputMessage);
        }

        /// <summary>
        /// Mirrors InitializeProperties handler by handler, passing the same methods. Messenger
        /// registrations are removed before the base class runs its own unregistration.
        /// </summary>
        protected override void UnregisterMessages()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.CurrentValue, OnCurrentValueChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.CutHeight, OnCutHeightChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CutHeightEnable, OnCutHeightEnableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawCarriageAxis, OnSawCarriageAxisChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawCarriageAxisEnable, OnSawCarriageAxisEnableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.ForwardSpeed, OnForwardSpeedChanged);
                WorkFlowService.UnregisterOnChanged<byte[]>(WorkflowBaseVars.DeviceMessage, OnDeviceMessageChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.PressureBarHeight, OnPressureBarHeightChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LiftingTableAvailable,
                    OnLiftingTableAvailableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.LiftingTableValue, OnLiftingTableValueChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LiftingTableLight,
                    OnLiftingTableLightValueChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.PostformingAvailable,
                    OnPostformingAvailableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.PostformingValue, OnPostformingValueChanged);
                WorkFlowService.UnregisterOnChanged<Boolean>(WorkflowBaseVars.SawAxisLinealAvailable,
                    OnSawAxisLinealAvailableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealValue, OnSawAxisLinealValueChanged);
                WorkFlowService.UnregisterOnChanged<Boolean>(WorkflowBaseVars.SawAxis1Available, OnSawAxis1AvailableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxis1Value, OnSawAxis1ValueChanged);
                WorkFlowService.UnregisterOnChanged<Boolean>(WorkflowBaseVars.SawAxis2Available, OnSawAxis2AvailableChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxis2Value, OnSawAxis2ValueChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingActive, OnCuttingActiveChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.Emergency, OnEmergencyChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.TrimMeasure, OnTrimMeasureChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutActiveChanged);
                WorkFlowService.UnregisterOnChanged<double>(
                    WorkflowBaseVars.DigitsPerResolution,
                    OnDigitsPerResolutionChanged);

            }
            Messenger.Default.Unregister<NotificationMessage<String>>(this, OnMessageOutputString);
            Messenger.Default.Unregister<NotificationMessage<OutputMessage>>(this, OnOutputMessage);
            base.UnregisterMessages();
            
        }
        /// <summary>
        /// Logs the start-program phrase with the second argument false, then hides the front
        /// panel, which starts out visible.
        /// </summary>
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);
            SendOutputMessage(Phrase2String.GetString("StartProgram"),false);
            FrontVisible = false;
        }

        #region OnChangeMessages

        /// <summary>
        /// Value handlers copy NewValue straight into the matching display value; ForwardSpeed is
        /// the only one that rescales it.
        /// </summary>
        private void OnCurrentValueChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            ActualValue.Value = args.NewValue;
        }

        private void OnCutHeightChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            CutHeight.Value = args.NewValue;
        }

        /// <summary>
        /// Cut height appears only when the workflow enables it and the saw blade config is
        /// visible. With the config hidden, it stays hidden whatever the enable flag says.
        /// </summary>
        private void OnCutHeightEnableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            IsCutHeightVisible = args.NewValue && IsSawbladeConfigVisible;
        }

        private void OnSawCarriageAxisChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawCarriageAxis.Value = args.NewValue;
        }

        private void OnSawCarriageAxisEnableChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            IsSawCarrigeAxisVisible = args.NewValue;
        }

        /// <summary>
        /// The incoming value is divided by ten before display, for example 125 becomes 12.5.
        /// </summary>
        private void OnForwardSpeedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            ForwardSpeed.Value = args.NewValue/10;
        }

        private void OnPressureBarHeightChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            PressureBarHeight.Value = args.NewValue;
        }

        private void OnStartCuttingChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            StartCutting = args.NewValue;
        }

        private void OnCuttingActiveChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            CuttingActive = args.NewValue;
        }

        private void OnCuttingFinishedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            CuttingFinished = args.NewValue;
        }

        private void OnRemainderCutActiveChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            RemainderCut = args.NewValue;
        }

        /// <summary>
        /// Replaces the whole byte array, then re-evaluates all 64 bits so the Messages list
        /// matches the new state.
        /// </summary>
        private void OnDeviceMessageChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, byte[]> args)
        {
            DeviceMessage = args.NewValue;
            CheckMessages();
        }

        /// <summary>
        /// Walks 8 bytes of 8 bits each, most significant bit first. Key = i*8 + j + 1 with mask
        /// 128 &gt;&gt; j. For example, byte 0 = 0x80 sets key 1, and the lowest bit of byte 1 (j =
        /// 7, mask 1) gives key 16. Set bits add their key and cleared bits remove it, so keys 1 to
        /// 64 mirror the current bits.
        /// </summary>
        private void CheckMessages()
        {
            for (var i = 0; i < 8; i++)
            {
                var message = DeviceMessage[i];
                for (var j = 0; j < 8; j++)
                {
                    var key = i * 8 + (j + 1);
                    var value = (128 >> j);
                    if ((message & value) == value)
                    {
                        AddMessage(key);
                    }
                    else
                    {
                        RemoveMessage(key);
                    }
                }
            }
        }

        /// <summary>
        /// The Contains guard makes removing an absent key a no-op.
        /// </summary>
        private void RemoveMessage(int index)
        {
            if (Messages.Contains(index))
            {
                Messages.Remove(index);
            }
        }

        /// <summary>
        /// Builds the phrase key from the index, for example "Message[12]", and adds only keys not
        /// yet present. The text is added as returned, whereas the overload below skips a null
        /// phrase.
        /// </summary>
        private void AddMessage(int index)
        {
            if (!Messages.Contains(index))
            {
                String msg = Phrase2String.GetString($"Message[{index}]");
                Messages.Add(new OutputMessage(index,msg));
            }
        }
        /// <summary>
        /// Looks up the phrase by the given language id. A key already present is not replaced, and
        /// a null lookup adds nothing.
        /// </summary>
        private void AddMessage(string languageId,int index)
        {
            if (!Messages.Contains(index))
            {
                var msg = Phrase2String.GetString(languageId);
                if (msg != null)
                {
                    Messages.Add(new OutputMessage(index, msg));
                }

            }
        }
        /// <summary>
        /// Forwards to the Emergency setter, which logs the new value.
        /// </summary>
        private void OnEmergencyChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            Emergency = args.NewValue;
        }

        private void OnTrimMeasureChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            TrimMeasure = args.NewValue;
        }

        private void OnDigitsPerResolutionChanged(object target,
            DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            DigitsPerResolution = args.NewValue;
        }

        /// <summary>
        /// Visibility needs both the workflow flag and the lifting table status fetched by
        /// notification. It then passes through the IsLiftingTableVisible setter, which only counts
        /// a rise.
        /// </summary>
        private void OnLiftingTableAvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            var lightValue = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            IsLiftingTableVisible = args.NewValue && lightValue;
        }
        

        /// <summary>
        /// Easy mode is on only when both the light flag and the fetched status are true. Its
        /// setter adjusts the count when the table is flagged visible.
        /// </summary>
        private void OnLiftingTableLightValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            var lightValue = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            IsLiftingTableEasy = args.NewValue && lightValue;
        }

        private void OnLiftingTableValueChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            LiftingTable.Value = args.NewValue;
        }

        /// <summary>
        /// Like the lifting table, post forming needs the workflow flag and the fetched status.
        /// Each true result adds one to the count through the IsPostFormingVisible setter.
        /// </summary>
        private void OnPostformingAvailableChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            var lightValue = SendNotificationMessageAction<bool>("GetPostformingStatus");
            IsPostFormingVisible = args.NewValue && lightValue;
        }

        private void OnPostformingValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            PostForming.Value = args.NewValue;
        }

        /// <summary>
        /// Availability from the workflow is ANDed with the config Enable at index 0, so a disabled
        /// axis stays hidden.
        /// </summary>
        private void OnSawAxisLinealAvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, Boolean> args)
        {
            IsSawAxisLinealVisible = args.NewValue && SawAxisConfigs.Items[0].Enable;
        }

        

        private void OnSawAxisLinealValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxisLineal.Value = args.NewValue;
        }

        /// <summary>
        /// Same rule as the lineal axis, using config index 1.
        /// </summary>
        private void OnSawAxis1AvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, Boolean> args)
        {
            IsSawAxis1Visible = args.NewValue && SawAxisConfigs.Items[1].Enable;
        }

        

        private void OnSawAxis1ValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis1.Value = args.NewValue;
        }

        /// <summary>
        /// Same rule as the lineal axis, using config index 2.
        /// </summary>
        private void OnSawAxis2AvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, Boolean> args)
        {
            IsSawAxis2Visible = args.NewValue && SawAxisConfigs.Items[2].Enable;
        }

       

        private void OnSawAxis2ValueChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis2.Value = args.NewValue;
        }

        #endregion OnChangeMessages
        /// <summary>
        /// Only "SetOutputMessage" is handled; the newest entry goes to index 0 and the oldest is
        /// dropped at index MaxOutputValue.
        /// </summary>
        private void OnMessageOutputString(NotificationMessage<String> msg)
        {
            if (msg.Notification == "SetOutputMessage")
            {
                if (Output.Value.Count > MaxOutputValue)
                {
                    Output.Value.RemoveAt((int)MaxOutputValue);
                }
                Output.Value.Insert(0,new OutputItem(msg.Content));
            }
        }

        private void OnOutputMessage(NotificationMessage<OutputMessage> msg)
        {
            // On set, Message is used as the language id for the phrase lookup and the key is
            // shifted. For example, Key 3 becomes list key 68, so these keys start above the
            // device keys 1 to 64 when Key is 0 or more.
            if (msg.Notification == "SetOutputMessage")
            {
                var outputMsg = msg.Content;
                // 65 (entspricht A in der ASCII Tabelle) + index, um auf Nachricht zu kommen
                // Index 0-64 => A - _
                AddMessage(outputMsg.Message, outputMsg.Key + 65);
            }
            else if (msg.Notification == "ResetOutputMessage")
            {
                // Reset removes the key with the same +65 shift, so set and reset for one Key
                // address the same entry.
                var outputMsg = msg.Content;
                // 65 (entspricht A in der ASCII Tabelle) + index, um auf Nachricht zu kommen
                // Index 0-64 => A - _
                RemoveMessage(outputMsg.Key + 65);
            }
        }


        /// <summary>
        /// Clears the log in place, keeping the same collection instance bound to Output.
        /// </summary>
        private void OnDeleteOutputCommand()
        {
            if (Output.Value!=null)
            {
                Output.Value.Clear();    
            }           
        }

        /// <summary>
        /// Flips the front panel; OnWindowLoaded sets it to false first.
        /// </summary>
        private void OnFrontVisibleCommand()
        {
            FrontVisible = !FrontVisible;
        }

        /// <summary>
        /// The dialog shows the current ErrorText as flash text and a single button entry stamped
        /// with DateTime.Now. The second argument to OpenDialog is null.
        /// </summary>
        private void OnErrorCommand()
        {
            var setupParams = new SelectionSetupParam
            {
                Title = Phrase2String.GetString("ErrorTitlePLC"),
                Info = Phrase2String.GetString("ErrorInfoPLC"),
                FlashText = ErrorText,
                Elements = new SelectionCollection
                {
                    new SelectionInfo("SPS referenzieren", DateTime.Now, null, true, ListItemType.Button)
                }
            };

            SelectionDialogService.OpenDialog(setupParams, null);
        }
    }
}
