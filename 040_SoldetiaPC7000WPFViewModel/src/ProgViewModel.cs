/*
 * Abstract base view model for a cutting program page that copies workflow variables into bindable
 * properties and lets derived view models react to them. After the base initialization, MEF
 * composition fills the imported workflow service, and one handler is then registered for each of
 * seven workflow variables. Each handler writes the new value into the matching property, and some
 * setters then call a virtual hook that derived classes override. Handlers are unregistered before
 * the base cleanup runs. A separate test timer can toggle two of these properties without any
 * workflow input.
 */
using System.Timers;

namespace Soldetia.PC7000.WPF.ViewModel {
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
    using Soldetia.Shared.Common.Composition;
    using Soldetia.Shared.Common.DynamicProperties;
    using Soldetia.Shared.WPF.Lib.ViewModel;

    /// <summary>
    /// Derived page view models inherit the workflow bindings and override the empty On… hooks to
    /// add behaviour.
    /// </summary>
    public abstract class ProgViewModel : PageViewModel {
        #region private example fields

        /// <summary>
        /// Backing fields are written only through the property setters below, so the Set helper
        /// and the hooks always run.
        /// </summary>
        private bool _sawbladeRotate;
        private bool _startCuttingActive;
        private double _currentValue;
        private bool _cuttingActive;
        private bool _cuttingFinished;
        private bool _lockMaterialActive;
        private double _remainderCutValue;

        #endregion //private example fields

        #region imports

        /// <summary>
        /// Gets/sets the WorkFlow Services
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        #endregion //imports

        /// <summary>
        /// Each call creates and starts another timer, so calling this twice gives two independent
        /// sources toggling the same properties.
        /// </summary>
        protected void SetTestTimer()
        {
            // The interval is 4000 ms, and AutoReset makes Elapsed repeat instead of firing once.
            System.Timers.Timer timer = new System.Timers.Timer(4000);
            timer.Elapsed += OnTimedEvent;
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        #region public / protected properties

        public bool SawbladeRotate {
            get { return _sawbladeRotate; }
            set { Set(() => SawbladeRotate, ref _sawbladeRotate, value); }
        }

        public bool StartCuttingActive {
            get { return _startCuttingActive; }
            set
            {
                Set(() => StartCuttingActive, ref _startCuttingActive, value);
                // The hook runs whenever true is assigned, including a repeated true, and never
                // when false is assigned.
                if (_startCuttingActive)
                {
                    OnStartCutting();
                }
            }
        }

        public double CurrentValue {
            get { return _currentValue; }
            set
            {
                Set(() => CurrentValue, ref _currentValue, value);
                // The hook runs on every assignment, whatever the value.
                OnCurrentValueChanged();
            }
        }

        public bool CuttingActive {
            get { return _cuttingActive; }
            set
            {
                Set(() => CuttingActive, ref _cuttingActive, value);
                if (_cuttingActive)
                {
                    OnCuttingActive();
                }
            }
        }

        public bool CuttingFinished {
            get { return _cuttingFinished; }
            set
            {
                Set(() => CuttingFinished, ref _cuttingFinished, value);
                if (_cuttingFinished)
                {
                    OnCuttingFinished();
                }
            }
        }

        public bool LockMaterialActive {
            get { return _lockMaterialActive; }
            set
            {
                Set(() => LockMaterialActive, ref _lockMaterialActive, value);
                // The hook runs for both true and false, so each timer tick that flips this
                // property also calls OnLockMaterial.
                OnLockMaterial();
            }
        }

        public double RemainderCutValue {
            get { return _remainderCutValue; }
            set { Set(() => RemainderCutValue, ref _remainderCutValue, value); }
        }

        #endregion //public/protected properties

        #region protected members

        /// <summary>
        /// Raised by System.Timers.Timer, which without a synchronizing object calls this on a
        /// thread-pool thread and not on the UI thread. Each tick inverts both flags: for example,
        /// false/false becomes true/true, then false/false again.
        /// </summary>
        protected virtual void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            SawbladeRotate = !SawbladeRotate;
            LockMaterialActive = !LockMaterialActive;
        }

        /// <summary>
        /// The default hooks do nothing, so the properties only store their values unless a derived
        /// class overrides a hook.
        /// </summary>
        protected virtual void OnStartCutting()
        {
            // overwritten in the derived view model if needed
        }

        protected virtual void OnCuttingActive()
        {
            // overwritten in the derived view model if needed
        }

        protected virtual void OnCuttingFinished()
        {
            // overwritten in the derived view model if needed
        }

        protected virtual void OnLockMaterial()
        {
            // overwritten in the derived view model if needed
        }

        protected virtual void OnCurrentValueChanged()
        {
            // overwritten in the derived view model if needed
        }

        #endregion //protected methods

        #region base class overrides

        /// <summary>
        /// Initializes the non-serializable view model properties to their
        ///   default values.
        /// </summary>
        /// <remarks>
        /// This method is only called if the view model hasn't been restored
        ///   from state saved in the session.
        /// </remarks>
        protected override void InitializeProperties()
        {
            // The order matters: composition must fill WorkFlowService before registration, or
            // RegisterWorkflowPropertyChanged finds it null and registers nothing.
            base.InitializeProperties();

            // This is required for MEF classes to function properly
            ApplicationServices.ComposeParts(this);

            // Register properties changed from workflow thread
            RegisterWorkflowPropertyChanged();
        }

        /// <summary>
        /// Necessary clean up is done here.
        /// </summary>
        protected override void UnregisterMessages()
        {
            // Unregister workflow property changes
            UnregisterWorkflowPropertyChanged();

            // Workflow handlers are removed before the base cleanup, so the workflow stops calling
            // into this instance first.
            base.UnregisterMessages();
        }

        /// <summary>
        /// Register for NotifyPropertyChanged
        /// </summary>
        protected virtual void RegisterWorkflowPropertyChanged()
        {
            // Without an imported service, no handlers are registered and the properties keep
            // their defaults.
            if (WorkFlowService != null) {
                // This list must match the one in UnregisterWorkflowPropertyChanged: the same
                // variable, the same value type and the same method. If they differ, a handler
                // stays registered after cleanup.
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawBladeRunning, OnSawBladeRunningChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.CurrentValue, OnCurrentValueChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingActive, OnCuttingActiveChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LockMaterial, OnLockMaterialChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.RemainderCutValue, OnRemainderCutValueChanged);
            }
        }

        /// <summary>
        /// Unregister for NotifyPropertyChange.
        /// </summary>
        protected virtual void UnregisterWorkflowPropertyChanged()
        {
            if (WorkFlowService != null) {
                // The handlers are removed with the same method groups that registered them, so
                // the service can match each pair.
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.SawBladeRunning, OnSawBladeRunningChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.CurrentValue, OnCurrentValueChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingActive, OnCuttingActiveChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LockMaterial, OnLockMaterialChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.RemainderCutValue, OnRemainderCutValueChanged);
            }
        }

        /// <summary>
        /// Data varaiable for the sawing unit
        /// </summary>
        private void OnSawBladeRunningChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // Unlike the other handlers, this one takes a WorkFlowViewModel target instead of
            // object. Any signature change has to fit both RegisterOnChanged and
            // UnregisterOnChanged.
            SawbladeRotate = args.NewValue;
        }

        private void OnStartCuttingChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            // Assigning through the property, not the field, makes a true value from the workflow
            // reach OnStartCutting.
            StartCuttingActive = args.NewValue;
        }

        private void OnCurrentValueChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            // Going through the property calls OnCurrentValueChanged() with no arguments. C# picks
            // that overload over this two-argument handler by its argument count.
            CurrentValue = args.NewValue;
        }

        private void OnCuttingActiveChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            CuttingActive = args.NewValue;
        }

        private void OnCuttingFinishedChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            CuttingFinished = args.NewValue;
        }

        private void OnLockMaterialChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
        {
            LockMaterialActive = args.NewValue;
        }

        private void OnRemainderCutValueChanged(object target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            // The new value is stored first and then checked, so a zero is briefly visible in the
            // property before it is replaced.
            RemainderCutValue = args.NewValue;
            // A value of exactly zero is replaced by 40: NewValue 0 gives RemainderCutValue 0 and
            // then 40, while NewValue 12.5 stays 12.5. The int literal converts to double, so the
            // check compares with 0.0.
            if (RemainderCutValue.Equals(0)) {
                RemainderCutValue = 40;
            }
        }

        #endregion //base class overrides
    }
}
