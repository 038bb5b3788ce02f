/*
 * Drives a bar of configurable softkeys and a panel of machine technology values: saw blade speed,
 * carriage speed, scoring speed, pressures, F1–F3 switches, step cut, and optional postforming and
 * feed settings. InitializeProperties fetches configuration and current data through notification
 * messages and wraps each TechData property in a control view model that pairs a value with a
 * percentage. It also subscribes to workflow variables, so that machine-side changes flow into the
 * UI. Local edits go back through WorkFlowService.SetTechData or SetPostformingData, and the
 * _updateData flag stops incoming updates from being echoed. Softkey presses go out through
 * SetSoftkeyValues; their shown states return as two packed indicator words whose bit sections map
 * to marker numbers. Cleanup undoes the registrations made in InitializeProperties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface;
using SoftkeyState = Soldetia.Shared.UIConfiguration.Interface.SoftkeyState;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.Helpers;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Range = Soldetia.Shared.Common.Range<int>;

namespace Soldetia.PC7000.WPF.ViewModel
{
  /// <summary>
  /// Implements ISupportDoNotification so that DoNotification can receive ChangeSection reports for
  /// the bit-vector sections that AddSectionForItem registers with this instance.
  /// </summary>
  public class QuickLaunchBarViewModel : BaseViewModel, ISupportDoNotification
  {
    /// <summary>
    /// Divisor applied to the raw motor current reading in
    /// OnSawCarriageFeedSawbladeMotorCurrentChanged before it is scaled by the configured current
    /// bounds.
    /// </summary>
    private const uint ADResolution = 1024;
    private const uint DAResolution = 1000;

    /// <summary>
    /// Filled by ApplicationServices.ComposeParts in InitializeProperties; until then it is null,
    /// which is why the workflow registrations are guarded by a null check.
    /// </summary>
    [Import]
    private IWorkFlowService WorkFlowService { get; set; }
    /// <summary>
    /// Also filled by ComposeParts; when it stays null, no softkey configuration is loaded and
    /// Items remains null.
    /// </summary>
    [Import]
    private IUIConfigurationService UIConfigurationService { get; set; }

    /// <summary>
    /// Bound to the softkeys; OnSoftkeyCommand acts only when the parameter is a
    /// QuickLaunchBarConfigurationItem and ignores anything else.
    /// </summary>
    public ICommand Command { get; set; }
    public ICommand ColumnsCommand { get; set; }
    public ICommand MouseLeftButtonCommand { get; set; }
    public ICommand ContextMenuOpeningTechdataToCommand { get; set; }
    public ICommand CommandSelectCurrentTechData { get; set; }

    /// <summary>
    /// Softkey configuration parsed from the softkeys configuration string; FindItemForMarker
    /// searches it by MarkerNr to route indicator changes back to a button.
    /// </summary>
    private IEnumerable<QuickLaunchBarConfigurationItem> _items;

    public IEnumerable<QuickLaunchBarConfigurationItem> Items
    {
      get { return _items; }
      set { _items = value; }
    }

    /// <summary>
    /// Bounds and enable flags for each technology value; when it is null, none of the technology
    /// view models or handlers are created.
    /// </summary>
    private TechDataConfigs _techDataConfigs;

    public TechDataConfigs TechDataConfigs
    {
      get { return _techDataConfigs; }
    }

    /// <summary>
    /// Holds the property objects whose PropertyChanged events trigger writes to the workflow
    /// service; the whole object is sent on each write.
    /// </summary>
    private TechData _techData;

    public TechData TechData
    {
      get { return _techData; }
    }

    private PostformingDataSettings _postformingData;

    public PostformingDataSettings PostformingData
    {
      get { return _postformingData; }
    }

    /// <summary>
    /// Together with a non-null _postformingData, this decides whether postforming handlers are
    /// attached, whether the postforming context menu entry appears and whether Cleanup detaches
    /// those handlers.
    /// </summary>
    private bool _postformingAvailable;

    public bool PostformingAvailable
    {
      get { return _postformingAvailable; }
      set { _postformingAvailable = value; }
    }

    private FeedDataSettings _feedData;

    public FeedDataSettings FeedData
    {
      get { return _feedData; }
    }
    /// <summary>
    /// Together with a non-null _feedData, this decides whether SelectionType is initialised and
    /// whether the feed workflow entry appears in the context menu.
    /// </summary>
    private bool _feedMultiEnable;

    public bool FeedMultiEnable
    {
      get { return _feedMultiEnable; }
      set { _feedMultiEnable = value; }
    }

    /// <summary>
    /// Value holds the speed and Value2 the integer percent; it is created only when both _techData
    /// and _techDataConfigs exist, and is otherwise null.
    /// </summary>
    private ControlViewModelEx<double, Int32> _sawBladeSpeed;

    public ControlViewModelEx<double, int> SawBladeSpeed
    {
      get { return _sawBladeSpeed; }
    }

    
    /// <summary>
    /// Value holds the carriage speed and Value2 its percent; no converters are passed, so the
    /// handlers keep the two in step through Percent and SawCarriageFeedCorrection.
    /// </summary>
    private ControlViewModelEx<double, double> _forwardSpeed;
    
    public ControlViewModelEx<double, double> ForwardSpeed
    {
      get { return _forwardSpeed; }
    }
    private ControlViewModelEx<double, int> _scoringSpeed;

    public ControlViewModelEx<double, int> ScoringSpeed
    {
      get { return _scoringSpeed; }
    }

    private ControlViewModelEx<double, int> _pressureBar;

    public ControlViewModelEx<double, int> PressureBar
    {
      get { return _pressureBar; }
    }

    private ControlViewModelEx<double, int> _pressureClamp;

    public ControlViewModelEx<double, int> PressureClamp
    {
      get { return _pressureClamp; }
    }

    private ControlViewModelEx<double, int> _pressurePress;

    public ControlViewModelEx<double, int> PressurePress
    {
      get { return _pressurePress; }
    }

    private ControlViewModelEx<double, int> _pressureAlign1;

    public ControlViewModelEx<double, int> PressureAlign1
    {
      get { return _pressureAlign1; }
    }

    private ControlViewModelEx<double, int> _pressureAlign2;

    public ControlViewModelEx<double, int> PressureAlign2
    {
      get { return _pressureAlign2; }
    }

    /// <summary>
    /// Display value computed from the raw motor current; it is set to 0 when the saw blade is not
    /// available.
    /// </summary>
    private readonly ControlViewModel<double> _sawBladeCurrent = new ControlViewModel<double>("TechnologyDataSawbladeCurrent", 0);

    public ControlViewModel<double> SawBladeCurrent
    {
      get { return _sawBladeCurrent; }
    }

    private ControlViewModelEx<bool, bool> _f1;

    public ControlViewModel<bool> F1
    {
      get { return _f1; }
    }

    private ControlViewModel<bool> _f2;

    public ControlViewModel<bool> F2
    {
      get { return _f2; }
    }

    private ControlViewModel<bool> _f3;

    public ControlViewModel<bool> F3
    {
      get { return _f3; }
    }

    private ControlViewModel<int> _stepCut;

    public ControlViewModel<int> StepCut
    {
      get { return _stepCut; }
    }

    private readonly TextViewModel _textPostformingPage = new TextViewModel("PostformingPage");

    public TextViewModel TextPostformingPage
    {
      get { return _textPostformingPage; }
    }

    /// <summary>
    /// Postforming carriage speed, which is separate from ForwardSpeed; changes are copied into
    /// _postformingData and sent by OnPostformingDataPropertyChanged.
    /// </summary>
    private readonly ControlViewModel<double> _sawCarriageSpeed = new ControlViewModel<double>("TechnologyDataForwardSpeed");

    public ControlViewModel<double> SawCarriageSpeed
    {
      get { return _sawCarriageSpeed; }
    }

    /// <summary>
    /// Postforming popup measure; it is synchronised the same way as _sawCarriageSpeed.
    /// </summary>
    private readonly ControlViewModel<double> _popupMeasure = new ControlViewModel<double>("PopupMeasure");

    public ControlViewModel<double> PopupMeasure
    {
      get { return _popupMeasure; }
    }

    private readonly TextViewModel _textUnitUmin = new TextViewModel("UnitUmin");

    public TextViewModel TextUnitUmin
    {
      get { return _textUnitUmin; }
    }

    private readonly TextViewModel _textUnitBar = new TextViewModel("UnitBar");

    public TextViewModel TextUnitBar
    {
      get { return _textUnitBar; }
    }

    private readonly TextViewModel _textUnitP = new TextViewModel("UnitP");

    public TextViewModel TextUnitP
    {
      get { return _textUnitP; }
    }

    private readonly TextViewModel _textTechnologyDataF1TextOn = new TextViewModel("TechnologyDataF1TextOn");

    public TextViewModel TextTechnologyDataF1TextOn
    {
      get { return _textTechnologyDataF1TextOn; }
    }

    private readonly TextViewModel _textTechnologyDataF1TextOff = new TextViewModel("TechnologyDataF1TextOff");

    public TextViewModel TextTechnologyDataF1TextOff
    {
      get { return _textTechnologyDataF1TextOff; }
    }

    private readonly TextViewModel _textTechnologyDataF2TextOn = new TextViewModel("TechnologyDataF2TextOn");

    public TextViewModel TextTechnologyDataF2TextOn
    {
      get { return _textTechnologyDataF2TextOn; }
    }

    private readonly TextViewModel _textTechnologyDataF2TextOff = new TextViewModel("TechnologyDataF2TextOff");

    public TextViewModel TextTechnologyDataF2TextOff
    {
      get { return _textTechnologyDataF2TextOff; }
    }

    private readonly TextViewModel _textTechnologyDataF3TextOn = new TextViewModel("TechnologyDataF3TextOn");

    public TextViewModel TextTechnologyDataF3TextOn
    {
      get { return _textTechnologyDataF3TextOn; }
    }

    private readonly TextViewModel _textTechnologyDataF3TextOff = new TextViewModel("TechnologyDataF3TextOff");

    public TextViewModel TextTechnologyDataF3TextOff
    {
      get { return _textTechnologyDataF3TextOff; }
    }

    private readonly TextViewModel _textBtnOn = new TextViewModel("On");

    public TextViewModel TextBtnOn
    {
      get { return _textBtnOn; }
    }

    private readonly TextViewModel _textBtnOff = new TextViewModel("Off");

    public TextViewModel TextBtnOff
    {
      get { return _textBtnOff; }
    }

    private readonly TextViewModel _textFeedWorkflowType = new TextViewModel("FeedWorkflowType");

    public TextViewModel TextFeedWorkflowType
    {
      get { return _textFeedWorkflowType; }
    }

    private readonly TextViewModel _textSemiAutomaticFeed = new TextViewModel("SemiAutomaticFeed");

    public TextViewModel TextSemiAutomaticFeed
    {
      get { return _textSemiAutomaticFeed; }
    }

    private readonly TextViewModel _textFullyAutomaticFeed = new TextViewModel("FullyAutomaticFeed");

    public TextViewModel TextFullyAutomaticFeed
    {
      get { return _textFullyAutomaticFeed; }
    }

    private readonly TextViewModel _textManuelFeed = new TextViewModel("ManuelFeed");

    public TextViewModel TextManuelFeed
    {
      get { return _textManuelFeed; }
    }

    /// <summary>
    /// Maps an integer percent linearly onto the span from min to max, scales the result by
    /// controllerCorrection, then passes it through range.Bound over that span. Example: min 1000,
    /// max 6000, percent 40 gives 5000 / 100 * 40 + 1000 = 3000; with a correction of 1.2 it gives
    /// 3600.
    /// </summary>
    private double PercentToValue(double max, double min, int percent, double controllerCorrection = 1)
    {
      var range = Ranges.Create(min, max);

      var valueBefore = ((max - min) / 100.0 * percent + min) * controllerCorrection;
      return range.Bound(valueBefore);
    }

    /// <summary>
    /// Inverse of PercentToValue: it divides out the correction, subtracts min and truncates to
    /// int, then uses integer division by the truncated span. Example: value 3100, min 1000, max
    /// 6000 gives 2100 * 100 / 5000 = 42. Fractions are dropped, and max and min must differ by at
    /// least 1 because the span is an integer divisor.
    /// </summary>
    private int ValueToPercent(double max, double min, double value, double controllerCorrection = 1)
    {
      var range = Ranges.Create(0, 100);
      var percentBefore = (int)(value / controllerCorrection - min) * 100 / (int)(max - min);

      return range.Bound(percentBefore);
    }

    /// <summary>
    /// Holds the packed Indicator word; AddSectionForItem adds one section per softkey whose marker
    /// lies in _markerRange.
    /// </summary>
    private readonly BitVectorExt _buttonActions = new BitVectorExt(0);
    /// <summary>
    /// A marker inside this range gets a bit section at offset MarkerNr minus 768, and
    /// DoNotification adds 768 back. Example: MarkerNr 771 gives offset 3.
    /// </summary>
    private readonly Range _markerRange = Ranges.Create(768, 799);

    /// <summary>
    /// Returns the same range instance that CheckSawCarriageRange mutates; it starts at 0 to 1000
    /// until the first check. It bounds incoming carriage speeds and supplies SawCarriageSpeedMax.
    /// </summary>
    public Soldetia.Shared.Common.Range<double> ForwardSpeedRange
    {
      get { return _forwardSpeedRange; }
    }

    /// <summary>
    /// Cleared and refilled by OnCommandContextMenuOpeningTechData each time the menu opens.
    /// </summary>
    public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
    {
      get { return _contextMenuTechDatas; }
      set { Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value); }
    }

    private double _physicalLength;

    /// <summary>
    /// Unlike the Set-based properties, this raises PropertyChanged on every assignment, even when
    /// the value is unchanged.
    /// </summary>
    public double PhysicalLength
    {
      get { return _physicalLength; }
      set
      {
        _physicalLength = value;
        OnPropertyChanged("PhysicalLength");
      }
    }

    private bool _connected;

    public bool Connected
    {
      get { return _connected; }
      set { Set(() => Connected, ref _connected, value); }
    }

    private bool _desktopPanel;

    public bool DesktopPanel
    {
      get { return _desktopPanel; }
      set { Set(() => DesktopPanel, ref _desktopPanel, value); }
    }

    private uint _indicator1;

    /// <summary>
    /// Setting either half recomposes Indicator with Indicator2 in the upper 16 bits. Example:
    /// Indicator2 0x0002 and Indicator1 0x0010 give 0x00020010. Indicator1 must fit in 16 bits, or
    /// it adds into Indicator2's bits.
    /// </summary>
    public uint Indicator1
    {
      get { return _indicator1; }
      set
      {
        Set(() => Indicator1, ref _indicator1, value);
        Indicator = (Indicator2 << 16) + _indicator1;
      }
    }

    private uint _indicator2;

    public uint Indicator2
    {
      get { return _indicator2; }
      set
      {
        Set(() => Indicator2, ref _indicator2, value);
        Indicator = (_indicator2 << 16) + Indicator1;
      }
    }

    private uint _indicator;

    /// <summary>
    /// Loads the word into _buttonActions through an int cast, which keeps the bit pattern, so the
    /// softkey sections see the new bits.
    /// </summary>
    public uint Indicator
    {
      get { return _indicator; }
      set
      {
        Set(() => Indicator, ref _indicator, value);
        _buttonActions.SetValue((int)_indicator);
      }
    }

    private int _sawCarriageFeedSawbladeController;
   
    /// <summary>
    /// Signed percentage from -50 up to +49, derived from the raw controller reading in
    /// OnSawCarriageFeedSawbladeControllerChanged.
    /// </summary>
    public int SawCarriageFeedSawbladeController
    {
      get { return _sawCarriageFeedSawbladeController; }
      set { Set(() => SawCarriageFeedSawbladeController, ref _sawCarriageFeedSawbladeController, value); }
    }

    /// <summary>
    /// Multiplier between 0.5 and just under 1.5; 1 means no correction. It feeds every Percent
    /// conversion of the carriage speed and CheckSawCarriageRange.
    /// </summary>
    private double _sawCarriageFeedCorrection = 1;
    public double SawCarriageFeedCorrection
    {
      get { return _sawCarriageFeedCorrection; }
      set { Set(() => SawCarriageFeedCorrection, ref _sawCarriageFeedCorrection, value); }
    }

    /// <summary>
    /// Starts true so that the saw blade context entry and the current display work before the
    /// workflow first reports availability.
    /// </summary>
    private bool _sawCarriageFeedSawbladeAvaiable = true;

    public bool SawCarriageFeedSawbladeAvaiable
    {
      get { return _sawCarriageFeedSawbladeAvaiable; }
      set { Set(() => SawCarriageFeedSawbladeAvaiable, ref _sawCarriageFeedSawbladeAvaiable, value); }
    }

    private bool _sawCarriageFeedSawbladeOverloaded;

    public bool SawCarriageFeedSawbladeOverloaded
    {
      get { return _sawCarriageFeedSawbladeOverloaded; }
      set { Set(() => SawCarriageFeedSawbladeOverloaded, ref _sawCarriageFeedSawbladeOverloaded, value); }
    }

    private uint _sawCarriageFeedSawbladeMotorCurrent;

    public uint SawCarriageFeedSawbladeMotorCurrent
    {
      get { return _sawCarriageFeedSawbladeMotorCurrent; }
      set { Set(() => SawCarriageFeedSawbladeMotorCurrent, ref _sawCarriageFeedSawbladeMotorCurrent, value); }
    }

    private short _sawCarriageFeedKeySwitch;

    /// <summary>
    /// A nonzero value selects the ForwardSpeed2 bounds instead of ForwardSpeed in
    /// ForwardSpeedLowerBound and ForwardSpeedUpperBound.
    /// </summary>
    public short SawCarriageFeedKeySwitch
    {
      get { return _sawCarriageFeedKeySwitch; }
      set { Set(() => SawCarriageFeedKeySwitch, ref _sawCarriageFeedKeySwitch, value); }
    }

    private short _sawCarriageFeedSwitchCorrection;

    public short SawCarriageFeedSwitchCorrection
    {
      get { return _sawCarriageFeedSwitchCorrection; }
      set { Set(() => SawCarriageFeedSwitchCorrection, ref _sawCarriageFeedSwitchCorrection, value); }
    }

    private short _sawCarriageFeedSwitch;

    public short SawCarriageFeedSwitch
    {
      get { return _sawCarriageFeedSwitch; }
      set { Set(() => SawCarriageFeedSwitch, ref _sawCarriageFeedSwitch, value); }
    }

    private bool _sawCarriageFeedAvailable;

    public bool SawCarriageFeedAvailable
    {
      get { return _sawCarriageFeedAvailable; }
      set { Set(() => SawCarriageFeedAvailable, ref _sawCarriageFeedAvailable, value); }
    }

    public bool ScoreWithSpeedControl
    {
      get { return _scoreWithSpeedControl; }
      set { Set(() => ScoreWithSpeedControl, ref _scoreWithSpeedControl, value); }
    }

    private bool _scoreAvailable;

    public bool ScoreAvailable
    {
      get { return _scoreAvailable; }
      set { Set(() => ScoreAvailable, ref _scoreAvailable, value); }
    }

    private int _columns = 2;

    /// <summary>
    /// Toggled between 2 and 3 by ColumnsCommand and by the ChangeKeyLayout message;
    /// InitializeProperties picks the starting value from the item count.
    /// </summary>
    public int Columns
    {
      get { return _columns; }
      set { Set(() => Columns, ref _columns, value); }
    }

    private ListBox _itemControl;

    public ListBox ItemControl
    {
      get { return _itemControl; }
      set { Set(() => ItemControl, ref _itemControl, value); }
    }

    private int _selectedIndex;

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set { Set(() => SelectedIndex, ref _selectedIndex, value); }
    }

    private int _selectionType;

    /// <summary>
    /// Also writes the value into _feedData.FeedWorkflowType, so it must only be set once _feedData
    /// is non-null.
    /// </summary>
    public int SelectionType
    {
      get { return _selectionType; }
      set
      {
        Set(() => SelectionType, ref _selectionType, value);
        _feedData.FeedWorkflowType.Value = value;
      }
    }

    private QuickLaunchBarConfigurationItem _selectedItem;

    public QuickLaunchBarConfigurationItem SelectedItem
    {
      get { return _selectedItem; }
      set { Set(() => SelectedItem, ref _selectedItem, value); }
    }

    private void SetFocus(QuickLaunchBarConfigurationItem item)
    {
      if (_itemControl == null)
      {
        return;
      }

      var container = _itemControl.ItemContainerGenerator.ContainerFromItem(item);
      if (container != null)
      {
        var button = container.GetVisualDescendent<StateImageButton>();
        if (button != null)
        {
          button.Focus();
          Keyboard.PrimaryDevice.Focus(button);
        }
      }
    }

    /// <summary>
    /// Wires services, data and softkeys in a fixed order; each step relies on fields filled by the
    /// steps before it.
    /// </summary>
    protected override void InitializeProperties()
    {
      base.InitializeProperties();

      // ComposeParts must run first; without it the imported services stay null, and neither
      // workflow registrations nor softkey loading happen.
      ApplicationServices.ComposeParts(this);
      if (WorkFlowService != null)
      {
        // Each registration below has a matching unregistration in Cleanup, with the same
        // variable, type and handler.
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.DesktopPanel, OnDesktopPanelChanged);
        WorkFlowService.RegisterOnChanged<uint>(WorkflowBaseVars.Indicator1, OnIndicator1Changed);
        WorkFlowService.RegisterOnChanged<uint>(WorkflowBaseVars.Indicator2, OnIndicator2Changed);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectedChanged);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.ScoreAvailable, OnScoreAvailableChanged);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.ScoreWithSpeedControl, OnScoreWithSpeedControlChanged);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedAvailable, OnSawCarriageFeedAvailableChanged);
        WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedSwitch, OnSawCarriageFeedSwitchChanged);
        WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedSwitchCorrection, OnSawCarriageFeedSwitchCorrectionChanged);
        WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedKeySwitch, OnSawCarriageFeedKeySwitchChanged);
        WorkFlowService.RegisterOnChanged<uint>(WorkflowBaseVars.SawCarriageFeedSawbladeMotorCurrent, OnSawCarriageFeedSawbladeMotorCurrentChanged);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedSawbladeOverloaded, OnSawCarriageFeedSawbladeOverloadedChanged);
        WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedSawbladeAvaiable, OnSawCarriageFeedSawbladeAvaiableChanged);
        WorkFlowService.RegisterOnChanged<uint>(WorkflowBaseVars.SawCarriageFeedSawbladeController, OnSawCarriageFeedSawbladeControllerChanged);
        WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.CutHeightSteps, OnCutHeightStepsChanged);

        WorkFlowService.RegisterOnChanged<MaterialData>(WorkflowBaseVars.TechData, OnTechDataChanged);
        WorkFlowService.RegisterOnChanged<PostformingDataSettings>(WorkflowBaseVars.PostformingData, OnPostformingDataChanged);
      }

      // Both objects arrive by notification message; the block below runs only if both are
      // present.
      _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");
      _techData = new TechData(SendNotificationMessageAction<TechDataSettings>("GetTechDataSettings"));


      if (_techData != null && _techDataConfigs != null)
      {
        // The debouncer is created before the handlers are attached, because
        // OnSawCarriageSpeedPropertyChanged calls _plcDebouncer.Invoke as soon as a speed change
        // arrives.
        _plcDebouncer = new Debouncer(TimeSpan.FromSeconds(0.150), WriteTechDataToPlc);

        // Carriage speed and its percent get dedicated handlers that convert between the two;
        // every other property shares OnTechDataPropertyChanged, which sends the whole TechData
        // immediately.
        _techData.SawBladeSpeed.PropertyChanged += OnTechDataPropertyChanged;
        _techData.SawCarriageSpeed.PropertyChanged += OnSawCarriageSpeedPropertyChanged;
        _techData.SawCarriageSpeedPercent.PropertyChanged += OnSawCarriageSpeedPercentPropertyChanged;
        _techData.ScoringSpeed.PropertyChanged += OnTechDataPropertyChanged;
        _techData.PressureBar.PropertyChanged += OnTechDataPropertyChanged;
        _techData.PressureClamp.PropertyChanged += OnTechDataPropertyChanged;
        _techData.PressurePress.PropertyChanged += OnTechDataPropertyChanged;
        _techData.PressureAlign1.PropertyChanged += OnTechDataPropertyChanged;
        _techData.PressureAlign2.PropertyChanged += OnTechDataPropertyChanged;
        _techData.F1.PropertyChanged += OnTechDataPropertyChanged;
        _techData.F2.PropertyChanged += OnTechDataPropertyChanged;
        _techData.F3.PropertyChanged += OnTechDataPropertyChanged;
        _techData.StepCut.PropertyChanged += OnTechDataPropertyChanged;

        SawCarriageFeedKeySwitch = _techData.SawCarriageFeedKeySwitch.Value;
        SawCarriageFeedCorrection = _techData.SawCarriageFeedCorrection.Value;
        CheckSawCarriageRange();

        _techData.SawBladeSpeedMax = _techDataConfigs.SawBladeSpeed.UpperBound;
        _techData.SawCarriageSpeedMax = ForwardSpeedRange.UpperBound;
        _techData.ScoringSpeedMax = _techDataConfigs.ScoringSpeed.UpperBound;
        _techData.PressureBarMax = _techDataConfigs.PressureBar.UpperBound;
        _techData.PressureClampMax = _techDataConfigs.PressureClamp.UpperBound;
        _techData.PressurePressMax = _techDataConfigs.PressurePress.UpperBound;
        _techData.PressureAlign1Max = _techDataConfigs.PressureAlign1.UpperBound;
        _techData.PressureAlign2Max = _techDataConfigs.PressureAlign2.UpperBound;

        // The converter lambdas ignore their argument and read the instance's own Value2 or Value
        // through the captured field, so referring to _sawBladeSpeed inside its own initializer
        // works once the assignment has finished.
        _sawBladeSpeed = new ControlViewModelEx<double, int>("TechnologyDataSawbladeSpeed", null, val => PercentToValue(_techDataConfigs.SawBladeSpeed.UpperBound, _techDataConfigs.SawBladeSpeed.LowerBound, _sawBladeSpeed.Value2), val => ValueToPercent(_techDataConfigs.SawBladeSpeed.UpperBound, _techDataConfigs.SawBladeSpeed.LowerBound, _sawBladeSpeed.Value), _techData.SawBladeSpeed, null);
        _sawBladeSpeed.Value = _techData.SawBladeSpeed.Value;
        // Saw blade speed is enabled here, so incoming workflow data overwrites it until it is
        // switched off through the context menu.
        _techData.SawBladeSpeed.Enable = true;

        _forwardSpeed = new ControlViewModelEx<double, double>("TechnologyDataForwardSpeed", null, null, null, _techData.SawCarriageSpeed, _techData.SawCarriageSpeedPercent);
        _forwardSpeed.Value = _techData.SawCarriageSpeed.Value;
        // The flag makes OnSawCarriageSpeedPercentPropertyChanged skip converting the new percent
        // back into a speed, which would otherwise change the speed just loaded.
        _notUpdateSawCarriageSpeedData = true;
        _forwardSpeed.Value2 = Percent.FromValue(_forwardSpeed.Value, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);
        _notUpdateSawCarriageSpeedData = false;
        _scoringSpeed = new ControlViewModelEx<double, int>("TechnologyDataScoringSpeed", null, val => PercentToValue(_techDataConfigs.ScoringSpeed.UpperBound, _techDataConfigs.ScoringSpeed.LowerBound, _scoringSpeed.Value2), val => ValueToPercent(_techDataConfigs.ScoringSpeed.UpperBound, _techDataConfigs.ScoringSpeed.LowerBound, _scoringSpeed.Value), _techData.ScoringSpeed, null);
        _scoringSpeed.Value = _techData.ScoringSpeed.Value;
        _pressureBar = new ControlViewModelEx<double, int>("TechnologyDataPressureBar", null, val => PercentToValue(_techDataConfigs.PressureBar.UpperBound, _techDataConfigs.PressureBar.LowerBound, _pressureBar.Value2), val => ValueToPercent(_techDataConfigs.PressureBar.UpperBound, _techDataConfigs.PressureBar.LowerBound, _pressureBar.Value), _techData.PressureBar, null);
        _pressureBar.Value = _techData.PressureBar.Value;
        _pressureClamp = new ControlViewModelEx<double, int>("TechnologyDataPressureClamp", null, val => PercentToValue(_techDataConfigs.PressureClamp.UpperBound, _techDataConfigs.PressureClamp.LowerBound, _pressureClamp.Value2), val => ValueToPercent(_techDataConfigs.PressureClamp.UpperBound, _techDataConfigs.PressureClamp.LowerBound, _pressureClamp.Value), _techData.PressureClamp, null);
        _pressureClamp.Value = _techData.PressureClamp.Value;
        _pressurePress = new ControlViewModelEx<double, int>("TechnologyDataPressurePress", null, val => PercentToValue(_techDataConfigs.PressurePress.UpperBound, _techDataConfigs.PressurePress.LowerBound, _pressurePress.Value2), val => ValueToPercent(_techDataConfigs.PressurePress.UpperBound, _techDataConfigs.PressurePress.LowerBound, _pressurePress.Value), _techData.PressurePress, null);
        _pressurePress.Value = _techData.PressurePress.Value;
        _pressureAlign1 = new ControlViewModelEx<double, int>("TechnologyDataPressureAlign1", null, val => PercentToValue(_techDataConfigs.PressureAlign1.UpperBound, _techDataConfigs.PressureAlign1.LowerBound, _pressureAlign1.Value2), val => ValueToPercent(_techDataConfigs.PressureAlign1.UpperBound, _techDataConfigs.PressureAlign1.LowerBound, _pressureAlign1.Value), _techData.PressureAlign1, null);
        _pressureAlign1.Value = _techData.PressureAlign1.Value;
        _pressureAlign2 = new ControlViewModelEx<double, int>("TechnologyDataPressureAlign2", null, val => PercentToValue(_techDataConfigs.PressureAlign2.UpperBound, _techDataConfigs.PressureAlign2.LowerBound, _pressureAlign2.Value2), val => ValueToPercent(_techDataConfigs.PressureAlign2.UpperBound, _techDataConfigs.PressureAlign2.LowerBound, _pressureAlign2.Value), _techData.PressureAlign2, null);
        _pressureAlign2.Value = _techData.PressureAlign2.Value;
        // For the switches and step cut, the back-conversion simply reads the current TechData
        // value, with no scaling.
        _f1 = new ControlViewModelEx<bool, bool>("TechnologyDataF1", null, null, val => _techData.F1.Value, _techData.F1, null);
        _f1.Value = _techData.F1.Value;
        _f2 = new ControlViewModelEx<bool, bool>("TechnologyDataF2", null, null, val => _techData.F2.Value, _techData.F2, null);
        _f2.Value = _techData.F2.Value;
        _f3 = new ControlViewModelEx<bool, bool>("TechnologyDataF3", null, null, val => _techData.F3.Value, _techData.F3, null);
        _f3.Value = _techData.F3.Value;
        _stepCut = new ControlViewModelEx<int, int>("TechnologyDataStepCut", null, null, val => _techData.StepCut.Value, _techData.StepCut, null);
        _stepCut.Value = _techData.StepCut.Value;

       

      }

      // Table width, postforming status and settings are fetched whether or not technology data
      // exists.
      PhysicalLength = SendNotificationMessageAction<double>("GetTableWidth");
      _postformingAvailable = SendNotificationMessageAction<bool>("GetPostformingStatus");
      _postformingData = SendNotificationMessageAction<PostformingDataSettings>("GetPostformingDataSettings");

      // The postforming handlers are attached under the same condition that Cleanup uses to detach
      // them.
      if (_postformingAvailable && _postformingData != null)
      {
        _sawCarriageSpeed.Value = _postformingData.SawCarriageSpeed.Value;
        _sawCarriageSpeed.PropertyChanged += OnPostformingDataPropertyChanged;
        _popupMeasure.Value = _postformingData.PopupMeasure.Value;
        _popupMeasure.PropertyChanged += OnPostformingDataPropertyChanged;
      }

      _feedMultiEnable = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
      _feedData = SendNotificationMessageAction<FeedDataSettings>("GetFeedDataSettings");

      if (_feedMultiEnable && _feedData != null)
      {
        // Assigned only after _feedData has been fetched and checked, because the SelectionType
        // setter writes into it.
        SelectionType = _feedData.FeedWorkflowType.Value;
      }

      if (UIConfigurationService != null)
      {
        var config = "";
        // An empty or missing configuration string leaves Items null, so no bit sections are
        // created and the column count stays at 2.
        config = SendNotificationMessageAction<string>("GetSoftkeysConfiguration");

        if (!string.IsNullOrEmpty(config))
        {
          Items = UIConfigurationService.GetQuickLaunchBarConfiguration(config);
          if (Items != null)
          {
            foreach (var item in Items)
            {
              // Only items whose marker lies in _markerRange receive a section; all others are
              // silently skipped.
              AddSectionForItem(item);
            }

            // Example: 12 items give 3 columns and 10 give 2; IsOneEnabled then forces 3 whatever
            // the count is.
            Columns = Items.Count() > 10 ? 3 : 2;

            if (_techDataConfigs != null && _techDataConfigs.IsOneEnabled)
            {
              Columns = 3;
            }
          }


        }
      }
    }
    private void OnChangeStepCut(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Value": break;
      }
    }

    /// <summary>
    /// Sends the complete _techData to the workflow service; it is the debouncer's target and is
    /// also called directly by ChangeForwardSpeedRange.
    /// </summary>
    private void WriteTechDataToPlc()
    {
      if (!Dispatcher.CurrentDispatcher.CheckAccess())
      {
        Dispatcher.CurrentDispatcher.Invoke(WriteTechDataToPlc);
        return;
      }

      WorkFlowService.SetTechData(_techData);
    }

    /// <summary>
    /// Copies whichever postforming control changed into _postformingData, then sends the full
    /// settings; it does nothing while OnPostformingDataChanged has _updateData switched off.
    /// </summary>
    private void OnPostformingDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!_updateData)
      {
        return;
      }

      if (sender == _sawCarriageSpeed)
      {
        _postformingData.SawCarriageSpeed.Value = _sawCarriageSpeed.Value;
      }
      else if (sender == _popupMeasure)
      {
        _postformingData.PopupMeasure.Value = _popupMeasure.Value;
      }

      WorkFlowService.SetPostformingData(_postformingData);
    }

    /// <summary>
    /// Schedules a debounced write for every local carriage speed change, then recomputes the
    /// percent unless the speed was itself derived from the percent.
    /// </summary>
    private void OnSawCarriageSpeedPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!_updateData)
      {
        return;
      }

      _plcDebouncer.Invoke();

      // Set while the percent handler or the controller handler writes Value; recomputing the
      // percent here would convert the result straight back.
      if (_notUpdateSawCarriageSpeedPercentData)
      {
        return;
      }

      // Guards the percent write, so OnSawCarriageSpeedPercentPropertyChanged does not turn it
      // into yet another speed change.
      _notUpdateSawCarriageSpeedData = true;
      _forwardSpeed.Value2 = Percent.FromValue(_forwardSpeed.Value, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);
      _notUpdateSawCarriageSpeedData = false;
    }

    /// <summary>
    /// Converts an edited percent into a speed using the current bounds and correction; unlike the
    /// speed handler, it does not check _updateData.
    /// </summary>
    private void OnSawCarriageSpeedPercentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (_notUpdateSawCarriageSpeedData)
      {
        return;
      }
      _notUpdateSawCarriageSpeedPercentData = true;
      _forwardSpeed.Value = Percent.ToValue(_forwardSpeed.Value2, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);

      _notUpdateSawCarriageSpeedPercentData = false;
    }

    /// <summary>
    /// Sends the whole TechData on any change to a shared-handler property, except while
    /// _updateData is false during an incoming update.
    /// </summary>
    private void OnTechDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!_updateData)
      {
        return;
      }
      
      WorkFlowService.SetTechData(_techData);
    }

    /// <summary>
    /// Rebuilds the menu on every opening, so it reflects the current runtime state. Each entry
    /// gets the property as its command parameter and the property's Enable value. The saw blade
    /// entry also needs the saw blade to be available, and the scoring entry needs
    /// ScoreWithSpeedControl.
    /// </summary>
    private void OnCommandContextMenuOpeningTechData()
    {
      ContextMenuTechDatas.Clear();
      if (_techData != null && _techDataConfigs != null)
      {
        if (_techDataConfigs.SawBladeEnable && SawCarriageFeedSawbladeAvaiable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(SawBladeSpeed.Text, CommandSelectCurrentTechData, _techData.SawBladeSpeed, _techData.SawBladeSpeed.Enable));
        }
        if (_techDataConfigs.ForwardSpeedEnable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(ForwardSpeed.Text, CommandSelectCurrentTechData, _techData.SawCarriageSpeed, _techData.SawCarriageSpeed.Enable));
        }
        if (_techDataConfigs.ScoringSpeedEnable && ScoreWithSpeedControl)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(ScoringSpeed.Text, CommandSelectCurrentTechData, _techData.ScoringSpeed, _techData.ScoringSpeed.Enable));
        }
        if (_techDataConfigs.PressureBarEnable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(PressureBar.Text, CommandSelectCurrentTechData, _techData.PressureBar, _techData.PressureBar.Enable));
        }
        if (_techDataConfigs.PressureClampEnable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(PressureClamp.Text, CommandSelectCurrentTechData, _techData.PressureClamp, _techData.PressureClamp.Enable));
        }
        if (_techDataConfigs.PressurePressEnable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(PressurePress.Text, CommandSelectCurrentTechData, _techData.PressurePress, _techData.PressurePress.Enable));
        }
        if (_techDataConfigs.PressureAlign1Enable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(PressureAlign1.Text, CommandSelectCurrentTechData, _techData.PressureAlign1, _techData.PressureAlign1.Enable));
        }
        if (_techDataConfigs.PressureAlign2Enable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(PressureAlign2.Text, CommandSelectCurrentTechData, _techData.PressureAlign2, _techData.PressureAlign2.Enable));
        }
        if (_techDataConfigs.F1Enable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(F1.Text, CommandSelectCurrentTechData, _techData.F1, _techData.F1.Enable));
        }
        if (_techDataConfigs.F2Enable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(F2.Text, CommandSelectCurrentTechData, _techData.F2, _techData.F2.Enable));
        }
        if (_techDataConfigs.F3Enable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(F3.Text, CommandSelectCurrentTechData, _techData.F3, _techData.F3.Enable));
        }
        if (_techDataConfigs.StepCutEnable)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(StepCut.Text, CommandSelectCurrentTechData, _techData.StepCut, _techData.StepCut.Enable));
        }

        if (_postformingAvailable && _postformingData != null)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(Soldetia.Shared.WPF.Localization.Phrase2String.GetString("PostformingPage"), CommandSelectCurrentTechData, _postformingData.PopupMeasure, _postformingData.PopupMeasure.Enable));
        }

        if (_feedMultiEnable && _feedData != null)
        {
          ContextMenuTechDatas.Add(new MenuItemViewModel(Soldetia.Shared.WPF.Localization.Phrase2String.GetString("FeedWorkflowType"), CommandSelectCurrentTechData, _feedData.FeedWorkflowType, _feedData.FeedWorkflowType.Enable));
        }

      }
    }

    /// <summary>
    /// Flips Enable on the chosen property; Enable decides whether OnTechDataChanged and
    /// UpdateStepCut may overwrite that value. Parameters that are not IPropertyBase are ignored.
    /// </summary>
    private void OnCommandSelectCurrentTechData(object property)
    {
      var item = property as IPropertyBase;

      if (item != null)
      {
        item.Enable = !item.Enable;
      }
    }

    protected override void InitializeCommands()
    {
      base.InitializeCommands();
      // The three RelayCommand<object> handlers each cast their parameter and do nothing when the
      // cast fails.
      Command = new RelayCommand<object>(OnSoftkeyCommand);
      ColumnsCommand = new RelayCommand<object>(OnColumnsCommand);
      MouseLeftButtonCommand = new RelayCommand<object>(OnMouseLeftButtonCommand);

      ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
      CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);
    }

    protected override void RegisterMessages()
    {
      base.RegisterMessages();
      // Registered for all NotificationMessage traffic; OnMessageCommand reacts to only two
      // notification strings.
      MessengerInstance.Register<NotificationMessage>(this, OnMessageCommand);
    }

    /// <summary>
    /// Undoes every workflow registration and the messenger registration, then detaches the
    /// property handlers under the same conditions used to attach them.
    /// </summary>
    public override void Cleanup()
    {
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.DesktopPanel, OnDesktopPanelChanged);
      WorkFlowService.UnregisterOnChanged<uint>(WorkflowBaseVars.Indicator1, OnIndicator1Changed);
      WorkFlowService.UnregisterOnChanged<uint>(WorkflowBaseVars.Indicator2, OnIndicator2Changed);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectedChanged);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.ScoreAvailable, OnScoreAvailableChanged);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.ScoreWithSpeedControl, OnScoreWithSpeedControlChanged);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedAvailable, OnSawCarriageFeedAvailableChanged);
      WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedSwitch, OnSawCarriageFeedSwitchChanged);
      WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedSwitchCorrection, OnSawCarriageFeedSwitchCorrectionChanged);
      WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.SawCarriageFeedKeySwitch, OnSawCarriageFeedKeySwitchChanged);
      WorkFlowService.UnregisterOnChanged<uint>(WorkflowBaseVars.SawCarriageFeedSawbladeMotorCurrent, OnSawCarriageFeedSawbladeMotorCurrentChanged);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedSawbladeOverloaded, OnSawCarriageFeedSawbladeOverloadedChanged);
      WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawCarriageFeedSawbladeAvaiable, OnSawCarriageFeedSawbladeAvaiableChanged);
      WorkFlowService.UnregisterOnChanged<uint>(WorkflowBaseVars.SawCarriageFeedSawbladeController, OnSawCarriageFeedSawbladeControllerChanged);
      WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.CutHeightSteps, OnCutHeightStepsChanged);
      WorkFlowService.UnregisterOnChanged<MaterialData>(WorkflowBaseVars.TechData, OnTechDataChanged);
      WorkFlowService.UnregisterOnChanged<PostformingDataSettings>(WorkflowBaseVars.PostformingData, OnPostformingDataChanged);
      MessengerInstance.Unregister<NotificationMessage>(this, OnMessageCommand);

      if (_techData != null && _techDataConfigs != null)
      {
        _techData.SawBladeSpeed.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.SawCarriageSpeed.PropertyChanged -= OnSawCarriageSpeedPropertyChanged;
        _techData.SawCarriageSpeedPercent.PropertyChanged -= OnSawCarriageSpeedPercentPropertyChanged;
        _techData.ScoringSpeed.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.PressureBar.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.PressureClamp.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.PressurePress.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.PressureAlign1.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.PressureAlign2.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.F1.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.F2.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.F3.PropertyChanged -= OnTechDataPropertyChanged;
        _techData.StepCut.PropertyChanged -= OnTechDataPropertyChanged;

      }

      if (_postformingAvailable && _postformingData != null)
      {
        _sawCarriageSpeed.PropertyChanged -= OnPostformingDataPropertyChanged;
        _popupMeasure.PropertyChanged -= OnPostformingDataPropertyChanged;
      }

      base.Cleanup();
    }

    /// <summary>
    /// ChangeKeyLayout toggles between 2 and 3 columns. ChangeDefaultStepcut sets step cut to 1
    /// with _updateData still true, so the StepCut handler sends it on when step cut is enabled.
    /// </summary>
    private void OnMessageCommand(NotificationMessage msg)
    {
      switch (msg.Notification)
      {
        case "ChangeKeyLayout":
          Columns = Columns == 2 ? 3 : 2;
          break;
        case "ChangeDefaultStepcut":
          UpdateStepCut(1);
          break;
      }
    }

    /// <summary>
    /// Applies workflow technology data to the local copy, then sends the merged result back once.
    /// </summary>
    private void OnTechDataChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, MaterialData> args)
    {
      var data = args.NewValue;
      if (data != null && _techData != null)
      {
        // While the flag is off, the PropertyChanged handlers do not send each field separately; a
        // single SetTechData call follows the loop.
        _updateData = false;
        // Only enabled properties take the incoming value; disabled ones keep their local value,
        // which the final write then sends back.
        if (_techData.SawBladeSpeed.Enable)
        {
          _techData.SawBladeSpeed.Value = data.SawBladeSpeed;
          _sawBladeSpeed.Value = _techData.SawBladeSpeed.Value;
        }
        if (_techData.SawCarriageSpeed.Enable)
        {
          // The incoming speed is bounded to the current ForwardSpeedRange. The percent is
          // recomputed here because the speed handler returns early while _updateData is false.
          _techData.SawCarriageSpeed.Value = ForwardSpeedRange.Bound(data.SawCarriageSpeed);
          _forwardSpeed.Value = _techData.SawCarriageSpeed.Value;
          _notUpdateSawCarriageSpeedData = true;
          _forwardSpeed.Value2 = Percent.FromValue(_forwardSpeed.Value, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);
          _notUpdateSawCarriageSpeedData = false;
        }
        if (_techData.ScoringSpeed.Enable)
        {
          _techData.ScoringSpeed.Value = data.ScoringSpeed;
          _scoringSpeed.Value = _techData.ScoringSpeed.Value;
        }
        if (_techData.PressureBar.Enable)
        {
          _techData.PressureBar.Value = data.PressureBar;
          _pressureBar.Value = _techData.PressureBar.Value;
        }
        if (_techData.PressureClamp.Enable)
        {
          _techData.PressureClamp.Value = data.PressureClamp;
          _pressureClamp.Value = _techData.PressureClamp.Value;
        }
        if (_techData.PressurePress.Enable)
        {
          _techData.PressurePress.Value = data.PressurePress;
          _pressurePress.Value = _techData.PressurePress.Value;
        }
        if (_techData.PressureAlign1.Enable)
        {
          _techData.PressureAlign1.Value = data.PressureAlign1;
          _pressureAlign1.Value = _techData.PressureAlign1.Value;
        }
        if (_techData.PressureAlign2.Enable)
        {
          _techData.PressureAlign2.Value = data.PressureAlign2;
          _pressureAlign2.Value = _techData.PressureAlign2.Value;
        }
        if (_techData.F1.Enable)
        {
          _techData.F1.Value = data.F1;
          _f1.Value = _techData.F1.Value;
        }
        if (_techData.F2.Enable)
        {
          _techData.F2.Value = data.F2;
          _f2.Value = _techData.F2.Value;
        }
        if (_techData.F3.Enable)
        {
          _techData.F3.Value = data.F3;
          _f3.Value = _techData.F3.Value;
        }
        if (_techData.StepCut.Enable)
        {
          _techData.StepCut.Value = data.StepCut;
          _stepCut.Value = _techData.StepCut.Value;
        }
        _updateData = true;
        // Sends the full TechData once; it includes the locally held values of disabled
        // properties.
        WorkFlowService.SetTechData(_techData);
      }
    }

    /// <summary>
    /// Copies both postforming values into the local settings and the bound controls with
    /// write-back suppressed, then sends the settings once.
    /// </summary>
    private void OnPostformingDataChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, PostformingDataSettings> args)
    {
      var data = args.NewValue;
      if (data != null && _postformingData != null)
      {
        _updateData = false;

        _postformingData.SawCarriageSpeed.Value = data.SawCarriageSpeed.Value;
        SawCarriageSpeed.Value = _postformingData.SawCarriageSpeed.Value;

        _postformingData.PopupMeasure.Value = data.PopupMeasure.Value;
        PopupMeasure.Value = _postformingData.PopupMeasure.Value;

        _updateData = true;

        WorkFlowService.SetPostformingData(_postformingData);
      }
    }

    /// <summary>
    /// Last raw controller reading; it starts at 0, so an initial reading of 0 is treated as
    /// unchanged.
    /// </summary>
    private uint _oldPotiDigits;
    /// <summary>
    /// Converts the raw controller reading into a signed percentage and a speed correction, then
    /// re-derives the carriage speed from the unchanged percent. Readings are ignored while
    /// disconnected and when they repeat.
    /// </summary>
    private void OnSawCarriageFeedSawbladeControllerChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, uint> args)
    {
      if (!Connected)
      {
        return;
      }
      if (_oldPotiDigits == args.NewValue)
      {
        return;
      }

      // The reading is recorded before the _forwardSpeed null check, so a reading received without
      // technology data still counts as seen.
      _oldPotiDigits = args.NewValue;

      if (_forwardSpeed == null) {
          return;
      }

      // Readings below 512 lower the correction and readings from 512 up raise it. Example: 256
      // gives corrValue 0.25, controller -25 and correction 0.75; 768 gives +25 and 1.25; 0 gives
      // -50 and 0.5; 1023 gives 49 and about 1.499.
      const int motorStep = 512;
      if (args.NewValue < motorStep){
        double corrValue = (double)(motorStep - args.NewValue) / (double)motorStep / 2;
        SawCarriageFeedSawbladeController = (int)(-corrValue * 100);
        SawCarriageFeedCorrection = 1 - corrValue;
      } else {
        double corrValue = (double)(args.NewValue - motorStep) / (double)motorStep / 2;
        SawCarriageFeedSawbladeController = (int)(corrValue * 100);
        SawCarriageFeedCorrection = 1 + corrValue;
      }
     
      if (_techData != null)
      {
        // The correction is stored in TechData, so InitializeProperties can restore it and each
        // SetTechData carries it.
        _techData.SawCarriageFeedCorrection.Value = SawCarriageFeedCorrection;
      }
      // The percent stays as it was and only the speed is recomputed under the new correction; the
      // flag keeps the speed handler from recomputing the percent.
      _notUpdateSawCarriageSpeedPercentData = true;
      _forwardSpeed.Value = Percent.ToValue(_forwardSpeed.Value2, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);
      _notUpdateSawCarriageSpeedPercentData = false;
      // Runs after the speed update; ForwardSpeedRange reflects the new correction only from this
      // point on.
      CheckSawCarriageRange();
    }

    private void OnSawCarriageFeedSawbladeAvaiableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      SawCarriageFeedSawbladeAvaiable = args.NewValue;
    }

    private void OnSawCarriageFeedSawbladeOverloadedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      SawCarriageFeedSawbladeOverloaded = args.NewValue;
    }

    private void OnSawCarriageFeedSawbladeMotorCurrentChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, uint> args)
    {
      // Example: raw 512 with current bounds of 10 to 20 gives 512 / 1024 * (20 / 10) * 100 = 100.
      // The configured lower bound is used as a divisor, so it must be nonzero.
      SawCarriageFeedSawbladeMotorCurrent = args.NewValue;

      if (_techDataConfigs != null && SawCarriageFeedSawbladeAvaiable)
      {
        SawBladeCurrent.Value = (args.NewValue / (double)ADResolution) * ((double)_techDataConfigs.SawBladeCurrent.UpperBound / (double)_techDataConfigs.SawBladeCurrent.LowerBound) * 100;
      }
      else
      {
        SawBladeCurrent.Value = 0;
      }
    }

    private void OnSawCarriageFeedKeySwitchChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
    {
      // Key switch changes are applied only while connected; otherwise the stored switch and speed
      // range stay unchanged.
      if (Connected)
      {
        ChangeForwardSpeedRange(args.NewValue);
      }
    }

    /// <summary>
    /// Switching the range stores the switch in the view model and TechData and recomputes the
    /// corrected range. It then bounds the speed into that range, updates SawCarriageSpeedMax,
    /// recomputes the percent against the new bounds and writes to the workflow immediately instead
    /// of through the debouncer.
    /// </summary>
    private void ChangeForwardSpeedRange(short forwardSpeedSwitch)
    {
      SawCarriageFeedKeySwitch = forwardSpeedSwitch;
      if (_techData != null && _techDataConfigs != null)
      {
        _techData.SawCarriageFeedKeySwitch.Value = SawCarriageFeedKeySwitch;
        CheckSawCarriageRange();
        _forwardSpeed.Value = ForwardSpeedRange.Bound(_forwardSpeed.Value);
        _techData.SawCarriageSpeedMax = ForwardSpeedUpperBound;
        _notUpdateSawCarriageSpeedData = true;
        _forwardSpeed.Value2 = Percent.FromValue(_forwardSpeed.Value, ForwardSpeedUpperBound, ForwardSpeedLowerBound, SawCarriageFeedCorrection);
        _notUpdateSawCarriageSpeedData = false;
        WriteTechDataToPlc();
      }
    }

    /// <summary>
    /// A correction below 1 lowers the upper bound and one of 1 or above raises the lower bound.
    /// Example: bounds 1 to 20 with correction 0.75 give 1 to 15, and with 1.25 give 1.25 to 20.
    /// </summary>
    private void CheckSawCarriageRange()
    {
      var upperLimit = ForwardSpeedUpperBound;
      if (SawCarriageFeedCorrection < 1)
      {
        upperLimit = upperLimit * SawCarriageFeedCorrection;
      }
      ForwardSpeedRange.UpperBound = upperLimit;

      var lowerLimit = ForwardSpeedLowerBound;
      if (SawCarriageFeedCorrection >= 1)
      {
        lowerLimit = lowerLimit * SawCarriageFeedCorrection;
      }
      ForwardSpeedRange.LowerBound = lowerLimit;
    }

    /// <summary>
    /// Both bound properties read _techDataConfigs directly, so they may only be used when it is
    /// non-null.
    /// </summary>
    double ForwardSpeedLowerBound
    {
      get
      {
        if (SawCarriageFeedKeySwitch != 0)
        {
          return _techDataConfigs.ForwardSpeed2.LowerBound;
        }
        return _techDataConfigs.ForwardSpeed.LowerBound;
      }
    }

    double ForwardSpeedUpperBound
    {
      get
      {
        if (SawCarriageFeedKeySwitch != 0)
        {
          return _techDataConfigs.ForwardSpeed2.UpperBound;
        }
        return _techDataConfigs.ForwardSpeed.UpperBound;
      }
    }

    private void OnSawCarriageFeedSwitchCorrectionChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
    {
      SawCarriageFeedSwitchCorrection = args.NewValue;
    }

    private void OnSawCarriageFeedSwitchChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
    {
      SawCarriageFeedSwitch = args.NewValue;
    }

    private void OnSawCarriageFeedAvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      SawCarriageFeedAvailable = args.NewValue;
    }

    private void OnScoreWithSpeedControlChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      ScoreWithSpeedControl = args.NewValue;
    }

    private void OnScoreAvailableChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      ScoreAvailable = args.NewValue;
    }

    private void OnConnectedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      Connected = args.NewValue;
    }

    private void OnIndicator2Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, uint> args)
    {
      Indicator2 = args.NewValue;
    }

    private void OnIndicator1Changed(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, uint> args)
    {
      Indicator1 = args.NewValue;
    }

    private void OnDesktopPanelChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
    {
      DesktopPanel = args.NewValue;
    }

    /// <summary>
    /// Logs the new step count, then applies it with write-back suppressed, so a value that came
    /// from the workflow is not sent straight back.
    /// </summary>
    private void OnCutHeightStepsChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
    {
      var stepCut = args.NewValue;
      SendOutputMessage("Stufenschnitt: [{0}] Stufen".FormatWith(stepCut));
      Loggers.GetLoggerFor(typeof(QuickLaunchBarViewModel)).Info.Write("Stufenschnitt: [{0}] Stufen".FormatWith(stepCut));
      _updateData = false;
      UpdateStepCut(stepCut);
      _updateData = true;
    }

    /// <summary>
    /// Step cut changes only while its Enable flag is set; _stepCut is null when no technology data
    /// was loaded, hence the inner check.
    /// </summary>
    void UpdateStepCut(short stepCut)
    {
      if (_techData != null && _techData.StepCut.Enable)
      {
        _techData.StepCut.Value = stepCut;
        if (_stepCut != null)
        {
          _stepCut.Value = _techData.StepCut.Value;
        }
      }
    }

    /// <summary>
    /// Toggles the column count only when the click originates on the ScrollViewer itself, such as
    /// the empty background, and not on a button inside it.
    /// </summary>
    private void OnColumnsCommand(object obj)
    {
      var e = obj as MouseButtonEventArgs;

      if (e != null && e.OriginalSource.GetType() == typeof(ScrollViewer))
      {
        Columns = Columns == 2 ? 3 : 2;
      }
    }

    /// <summary>
    /// Cleared during incoming workflow updates so that property handlers skip writing back; it
    /// must be restored to true afterwards, or local edits stop reaching the workflow.
    /// </summary>
    private bool _updateData = true;
    /// <summary>
    /// Starts true so the scoring speed context entry is offered before the workflow reports this
    /// flag.
    /// </summary>
    private bool _scoreWithSpeedControl = true;
    private Debouncer _plcDebouncer;
    /// <summary>
    /// Set while Value is derived from the percent, so the speed handler does not recompute the
    /// percent.
    /// </summary>
    private bool _notUpdateSawCarriageSpeedPercentData;
    /// <summary>
    /// Set while Value2 is derived from the speed, so the percent handler does not recompute the
    /// speed.
    /// </summary>
    private bool _notUpdateSawCarriageSpeedData;
    readonly Soldetia.Shared.Common.Range<double> _forwardSpeedRange = Ranges.Create<double>(0, 1000);
    private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();

    /// <summary>
    /// When the click lands on a Rectangle in the list box, finds the item container under the
    /// pointer and selects its index; clicks outside any container leave the selection alone.
    /// </summary>
    private void OnMouseLeftButtonCommand(object obj)
    {
      var e = obj as MouseButtonEventArgs;

      if (e != null && e.OriginalSource is Rectangle)
      {
        var listbox = e.Source as ListBox;

        if (listbox != null)
        {
          var listBoxItem = listbox.GetItemContainerFromPointInItemsControl(e.GetPosition(listbox));

          if (listBoxItem != null)
          {
            SelectedIndex = listbox.ItemContainerGenerator.IndexFromContainer(listBoxItem);
          }
        }
      }
    }
    
    private void OnSoftkeyCommand(object param)
    {
      var item = param as QuickLaunchBarConfigurationItem;

      if (item != null)
      {
        UpdateButtons(item);
      }
    }

    /// <summary>
    /// Sends a softkey press to the workflow service according to the key's type. When connected,
    /// the displayed state is updated later from the indicator bits through DoNotification; when
    /// offline, the item's state is advanced locally.
    /// </summary>
    private void UpdateButtons(QuickLaunchBarConfigurationItem item)
    {
      if (item == null)
      {
        return;
      }

      // Index order defines the cycling order of multi-state keys: First, then Second, then the
      // third state, then back to First.
      var imageTable = new[] { StateImageButton.ImageState.First, StateImageButton.ImageState.Second, StateImageButton.ImageState.Thrid };

      switch (item.SoftkeyState)
      {
        case SoftkeyState.Push:
          // A push key is sent twice, first with true and then without the value argument.
          WorkFlowService.SetSoftkeyValues((BusinessLogic.Interface.WorkFlow.SoftkeyState)item.SoftkeyState, item.MarkerNr, true);
          WorkFlowService.SetSoftkeyValues((BusinessLogic.Interface.WorkFlow.SoftkeyState)item.SoftkeyState, item.MarkerNr);
          break;
        case SoftkeyState.OnOff:
          {
            // An on/off key sends true when it currently shows First and false otherwise; offline,
            // it flips between Second and First.
            var newValue = item.CurrentState == (int)StateImageButton.ImageState.First;
            WorkFlowService.SetSoftkeyValues((BusinessLogic.Interface.WorkFlow.SoftkeyState)item.SoftkeyState, item.MarkerNr, newValue);
            if (!Connected)
            {
              item.CurrentState = newValue ? (int)StateImageButton.ImageState.Second : (int)StateImageButton.ImageState.First;
            }
          }
          break;
        default:
          {
            // The enum's underlying value is used as the number of states. The values array holds
            // 3 entries, so this case expects at most 3.
            var size = (int)item.SoftkeyState;
            var values = new bool[3];
            for (var i = 0; i < size; ++i)
            {
              values[i] = item.CurrentState == (int)imageTable[i];
              if (!values[i])
              {
                continue;
              }
              // Advances cyclically to the next state. Example: with size 3 and a key showing
              // Second (i = 1), newState is 2 and the values sent are false, false, true; from the
              // third state, newState wraps to 0. If no state matches, nothing is sent.
              var newState = i == size - 1 ? 0 : i + 1;
              values[i] = false;
              values[newState] = true;

              WorkFlowService.SetSoftkeyValues((BusinessLogic.Interface.WorkFlow.SoftkeyState)item.SoftkeyState, item.MarkerNr, values[0], values[1], values[2]);
              if (!Connected)
              {
                item.CurrentState = (int)imageTable[newState];
              }
              break;
            }
          }
          break;
      }
    }

    /// <summary>
    /// Registers a section for one softkey at its marker offset. The size is 1 by default, 3 for
    /// TwoStates and 7 for ThreeStates; DoNotification reads the section value back and tests its
    /// low bits.
    /// </summary>
    private void AddSectionForItem(QuickLaunchBarConfigurationItem item)
    {
      if (_markerRange.Contains(item.MarkerNr))
      {
        var offset = (short)(item.MarkerNr - _markerRange.LowerBound);
        short size = 1;
        switch (item.SoftkeyState)
        {
          case SoftkeyState.TwoStates:
            size = 3;
            break;
          case SoftkeyState.ThreeStates:
            size = 7;
            break;
        }
        _buttonActions.AddSection(this, OnSectionChanged, size, offset);
      }
    }

    /// <summary>
    /// Returns the first item with the given marker, or null when none matches.
    /// </summary>
    private QuickLaunchBarConfigurationItem FindItemForMarker(int markerNr)
    {
      var query =
        from item in _items.Cast<QuickLaunchBarConfigurationItem>()
        where (item != null && item.MarkerNr == markerNr)
        select item;

      return query.FirstOrDefault();
    }
    public List<bool> List = new List<bool>();
    /// <summary>
    /// Maps a changed section back to its softkey through the marker offset, then sets the item's
    /// CurrentState from the section bits. A marker with no configured item is ignored.
    /// </summary>
    public void DoNotification(ChangeSection changeSection)
    {
      // Example: section offset 3 gives marker 768 + 3 = 771.
      var markerNr = _markerRange.LowerBound + changeSection.Section.Offset;
      var item = FindItemForMarker(markerNr);

      if (item != null)
      {
        var value = _buttonActions.Data[changeSection.Section];
        
        // An on/off key looks only at bit 0x1: set means state 1 and clear means state 0.
        if (item.SoftkeyState == SoftkeyState.OnOff)
        {
          item.CurrentState = ((value & 0x1) == 0) ? 0 : 1;
          return;
        }

        // Other keys take the lowest set bit: 0x1 gives state 0, 0x2 gives state 1 and 0x4 gives
        // state 2. Example: value 0x6 gives state 1, because 0x1 is clear and 0x2 is set. With no
        // bits set, the state is left unchanged.
        if ((value & 0x01) != 0)
        {
          item.CurrentState = 0;
          return;
        }

        if ((value & 0x02) != 0)
        {
          item.CurrentState = 1;
          return;
        }

        if ((value & 0x04) != 0)
        {
          item.CurrentState = 2;
          return;
        }
      }
    }

    private void OnSectionChanged()
    {
    }
  }
}
