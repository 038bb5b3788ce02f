/*
 * Holds three saw-axis values (lineal, axis 1 and axis 2) for a control bar and keeps them in step
 * with stored settings, workflow offsets and an optional linked IControlSawAxisValues.
 * InitializeProperties composes imports, subscribes to three workflow difference variables, and
 * fetches axis configs and stored settings by notification message. If both arrive, it brings the
 * stored values into the configured ranges and wires change handlers. A value change is written
 * back to settings when UpdateSettings is true, and passed to the linked object when UpdateData is
 * true. Axis 2's lower bound follows axis 1 plus its workflow difference, and Cleanup and
 * UnregisterMessages remove the subscriptions.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;

using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;

namespace Soldetia.PC7000.WPF.ViewModel
{
    /// <summary>
    /// Also implements IControlSawAxisValues, so one instance can serve as another's
    /// ControlSawAxisValues and receive its values through the Set…Data methods.
    /// </summary>
    public class AxisControlBarViewModel : BaseViewModel, IControlSawAxisValues
    {
        #region Imports

        /// <summary>
        /// Filled by ApplicationServices.ComposeParts in InitializeProperties; every use checks for
        /// null, so the view model still works without a workflow service.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        #endregion

        #region Private Variables


        /// <summary>
        /// Latest workflow offsets, stored by the On…DiffChanged handlers; of the three, only
        /// SawAxis1Diff affects behaviour, through axis 2's lower bound.
        /// </summary>
        private double _sawAxisLinealDiff;

        private double _sawAxis1Diff;

        private double _sawAxis2Diff;

        /// <summary>
        /// Cleared only for the duration of a Set…Data call, so the value change it causes is not
        /// passed back to ControlSawAxisValues.
        /// </summary>
        private bool _updateData = true;

        /// <summary>
        /// When false, edits stay local and SawAxisData is not updated, and axis 2's range is no
        /// longer adjusted when axis 1 changes.
        /// </summary>
        private bool _updateSettings = true;

        /// <summary>
        /// Default range, replaced in InitializeProperties by a copy of the third config item's
        /// range once configs and settings are both available.
        /// </summary>
        private Range<double> _sawAxis2Range = Ranges.Create(0.00, 4000.00);

        private SawAxisConfigs _sawAxisConfigs;

        private readonly ControlViewModel<double> _sawAxisLineal = new ControlViewModel<double>("SawAxisLinealValue", 0.00, null, true);

        private readonly ControlViewModel<double> _sawAxis1 = new ControlViewModel<double>("SawAxis1Value", 0.00, null, true);

        private readonly ControlViewModel<double> _sawAxis2 = new ControlViewModel<double>("SawAxis2Value", 0.00, null, true);

        private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel("ItemMeasure");

        private SawAxisDataSettings _sawAxisData;

        private IControlSawAxisValues _controlSawAxisValues;

        #endregion

        #region Public Properties

        public double SawAxisLinealDiff
        {
            get { return _sawAxisLinealDiff; }
            set { _sawAxisLinealDiff = value; }
        }

        public double SawAxis1Diff
        {
            get { return _sawAxis1Diff; }
            set { _sawAxis1Diff = value; }
        }

        public double SawAxis2Diff
        {
            get { return _sawAxis2Diff; }
            set { _sawAxis2Diff = value; }
        }

        public bool UpdateData
        {
            get { return _updateData; }
            set { _updateData = value; }
        }

        public bool UpdateSettings
        {
            get { return _updateSettings; }
            set { _updateSettings = value; }
        }

        public SawAxisConfigs SawAxisConfigs
        {
            get { return _sawAxisConfigs; }
        }

        public SawAxisDataSettings SawAxisData
        {
            get { return _sawAxisData; }
        }

        /// <summary>
        /// Setting a linked object pushes all three current values and enable flags to it at once,
        /// but only after settings have loaded; otherwise it gets values only on the next change.
        /// </summary>
        public IControlSawAxisValues ControlSawAxisValues
        {
            get { return _controlSawAxisValues; }
            set
            {
                _controlSawAxisValues = value;
                if (_controlSawAxisValues != null && _sawAxisData != null)
                {
                    _controlSawAxisValues.SetSawAxisLinealData(SawAxisLineal.Value, SawAxisData.SawAxisLineal.Value.Enable);
                    _controlSawAxisValues.SetSawAxis1Data(SawAxis1.Value, SawAxisData.SawAxis1.Value.Enable);
                    _controlSawAxisValues.SetSawAxis2Data(SawAxis2.Value, SawAxisData.SawAxis2.Value.Enable);
                }
            }
        }

        public Range<double> SawAxis2Range
        {
            get { return _sawAxis2Range; }
        }

        public ControlViewModel<double> SawAxisLineal
        {
            get { return _sawAxisLineal; }
        }

        public ControlViewModel<double> SawAxis1
        {
            get { return _sawAxis1; }
        }

        public ControlViewModel<double> SawAxis2
        {
            get { return _sawAxis2; }
        }

        public string ElementMeasureText
        {
            get { return _elementMeasureText.Text; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// UpdateSettings is taken from the argument, so an instance can be created whose edits
        /// never reach the stored settings.
        /// </summary>
        public AxisControlBarViewModel(bool updateSettings = true)
        {
            UpdateSettings = updateSettings;
        }

        #endregion

        #region Inherited methods

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            ApplicationServices.ComposeParts(this);

            if (WorkFlowService != null)
            {
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealDiff, OnSawAxisLinealDiffChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis1Diff, OnSawAxis1DiffChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis2Diff, OnSawAxis2DiffChanged);
            }

            // Both results may be null; the clamping and every property-change subscription below
            // depend on both being present.
            _sawAxisConfigs = SendNotificationMessageAction<SawAxisConfigs>("GetSawAxisData");
            _sawAxisData = SendNotificationMessageAction<SawAxisDataSettings>("GetSawAxisDataSettings");

            if (_sawAxisData != null && _sawAxisConfigs != null)
            {
                // Items 0, 1 and 2 are used as the lineal, axis 1 and axis 2 configs; each stored
                // value goes through that config's Range.Bound before becoming the displayed
                // value.
                SawAxisLineal.Value = _sawAxisConfigs.Items[0].Range.Bound(_sawAxisData.SawAxisLineal.Value.Value);
                SawAxis1.Value = _sawAxisConfigs.Items[1].Range.Bound(_sawAxisData.SawAxis1.Value.Value);
                SawAxis2.Value = _sawAxisConfigs.Items[2].Range.Bound(_sawAxisData.SawAxis2.Value.Value);

                // A new Range is built so that later changes to SawAxis2Range.LowerBound leave the
                // configured range unchanged.
                _sawAxis2Range = new Range<double>(_sawAxisConfigs.Items[2].Range.LowerBound, _sawAxisConfigs.Items[2].Range.UpperBound);
                // Example: axis 1 at 1200 with a difference of 5 and a configured lower bound of 0
                // gives axis 2 a lower bound of 1205; if the sum were below the configured bound,
                // it would stay.
                if (SawAxis1.Value + SawAxis1Diff >= _sawAxisConfigs.Items[2].Range.LowerBound)
                {
                    SawAxis2Range.LowerBound = SawAxis1.Value + SawAxis1Diff;
                }

                // Subscriptions are made only inside this null check; Cleanup uses the same
                // condition to remove them.
                SawAxisLineal.PropertyChanged += OnSawAxisLinealPropertyChanged;
                SawAxis1.PropertyChanged += OnSawAxis1PropertyChanged;
                SawAxis2.PropertyChanged += OnSawAxis2PropertyChanged;
                _sawAxisData.SawAxisLineal.Value.PropertyChanged += OnSawAxisConfigLinealPropertyChanged;
                _sawAxisData.SawAxis1.Value.PropertyChanged += OnSawAxisConfigSaw1PropertyChanged;
                _sawAxisData.SawAxis2.Value.PropertyChanged += OnSawAxisConfigSaw2PropertyChanged;
            }
        }

        /// <summary>
        /// Stores the new offset and writes it to both the logger and the output message channel.
        /// </summary>
        private void OnSawAxisLinealDiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxisLinealDiff = args.NewValue;

            var logText = "Lineal Differenz: {0}".FormatWith(SawAxisLinealDiff);
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(AxisControlBarViewModel)).Info.Write(logText);
            SendOutputMessage(logText, false);
        }

        private void OnSawAxis1DiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis1Diff = args.NewValue;
            var logText = "Saege 1 Differenz: {0}".FormatWith(SawAxis1Diff);
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(AxisControlBarViewModel)).Info.Write(logText);
            SendOutputMessage(logText, false);

            // Only moves the lower bound; axis 2's current value is brought into the new range the
            // next time axis 1 changes with UpdateSettings set.
            if (_sawAxisConfigs != null && SawAxis1.Value + SawAxis1Diff >= _sawAxisConfigs.Items[2].Range.LowerBound)
            {
                SawAxis2Range.LowerBound = SawAxis1.Value + SawAxis1Diff;
            }
        }

        private void OnSawAxis2DiffChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            SawAxis2Diff = args.NewValue;

            var logText = "Saege 2 Differenz: {0}".FormatWith(SawAxis2Diff);
            Soldetia.Shared.Common.Loggers.GetLoggerFor(typeof(AxisControlBarViewModel)).Info.Write(logText);
            SendOutputMessage(logText, false);
        }

        /// <summary>
        /// Detaches the same three handlers registered in InitializeProperties before the base
        /// class unregisters its own messages.
        /// </summary>
        protected override void UnregisterMessages()
        {
            if (WorkFlowService != null)
            {
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealDiff, OnSawAxisLinealDiffChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxis1Diff, OnSawAxis1DiffChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.SawAxis2Diff, OnSawAxis2DiffChanged);
            }

            base.UnregisterMessages();
        }

        /// <summary>
        /// Uses the subscription condition from InitializeProperties, so handlers are removed only
        /// if they were added.
        /// </summary>
        public override void Cleanup()
        {
            if (_sawAxisData != null && _sawAxisConfigs != null)
            {
                SawAxisLineal.PropertyChanged -= OnSawAxisLinealPropertyChanged;
                SawAxis1.PropertyChanged -= OnSawAxis1PropertyChanged;
                SawAxis2.PropertyChanged -= OnSawAxis2PropertyChanged;
                _sawAxisData.SawAxisLineal.Value.PropertyChanged -= OnSawAxisConfigLinealPropertyChanged;
                _sawAxisData.SawAxis1.Value.PropertyChanged -= OnSawAxisConfigSaw1PropertyChanged;
                _sawAxisData.SawAxis2.Value.PropertyChanged -= OnSawAxisConfigSaw2PropertyChanged;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Reacts only to changes of the stored Enable flag, forwarding the current value with the
        /// new flag unless a Set…Data call is in progress.
        /// </summary>
        private void OnSawAxisConfigLinealPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Enable") && ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxisLinealData(SawAxisLineal.Value, SawAxisData.SawAxisLineal.Value.Enable);
            }
        }

        private void OnSawAxisConfigSaw1PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Enable") && ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxis1Data(SawAxis1.Value, SawAxisData.SawAxis1.Value.Enable);
            }
        }

        private void OnSawAxisConfigSaw2PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Enable") && ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxis2Data(SawAxis2.Value, SawAxisData.SawAxis2.Value.Enable);
            }
        }

        /// <summary>
        /// Persists the edited value first, then forwards it together with the stored enable flag.
        /// </summary>
        private void OnSawAxisLinealPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (UpdateSettings)
            {
                SawAxisData.SawAxisLineal.Value.Value = SawAxisLineal.Value;
            }

            if (ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxisLinealData(SawAxisLineal.Value, SawAxisData.SawAxisLineal.Value.Enable);
            }
        }

        private void OnSawAxis1PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (UpdateSettings)
            {
                SawAxisData.SawAxis1.Value.Value = SawAxis1.Value;
                // Example: configured lower bound 0, difference 10, axis 1 set to 500 gives a
                // lower bound of 510; axis 2 at 300 is reassigned through Bound, which raises
                // OnSawAxis2PropertyChanged so the new value is saved and forwarded.
                if (SawAxis1.Value + SawAxis1Diff >= _sawAxisConfigs.Items[2].Range.LowerBound)
                {
                    SawAxis2Range.LowerBound = SawAxis1.Value + SawAxis1Diff;
                    var newValue = SawAxis2Range.Bound(SawAxis2.Value);
                    SawAxis2.Value = newValue;
                }
                else if (SawAxis2Range.LowerBound != _sawAxisConfigs.Items[2].Range.LowerBound)
                {
                    // When axis 1 plus its offset falls below the configured bound, a previously
                    // raised lower bound is returned to the configured value, and axis 2 keeps its
                    // value.
                    SawAxis2Range.LowerBound = _sawAxisConfigs.Items[2].Range.LowerBound;
                }
            }

            if (ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxis1Data(SawAxis1.Value, SawAxisData.SawAxis1.Value.Enable);
            }
        }

        private void OnSawAxis2PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (UpdateSettings)
            {
                SawAxisData.SawAxis2.Value.Value = SawAxis2.Value;
            }

            if (ControlSawAxisValues != null && UpdateData)
            {
                ControlSawAxisValues.SetSawAxis2Data(SawAxis2.Value, SawAxisData.SawAxis2.Value.Enable);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The enable argument is not used here; the value change runs the property handler, which
        /// still saves to settings if UpdateSettings is true but does not forward it back.
        /// </summary>
        public void SetSawAxisLinealData(double value, bool enable)
        {
            UpdateData = false;
            SawAxisLineal.Value = value;
            UpdateData = true;
        }

        public void SetSawAxis1Data(double value, bool enable)
        {
            UpdateData = false;
            SawAxis1.Value = value;
            UpdateData = true;
        }

        public void SetSawAxis2Data(double value, bool enable)
        {
            UpdateData = false;
            SawAxis2.Value = value;
            UpdateData = true;
        }

        #endregion
    }
}
