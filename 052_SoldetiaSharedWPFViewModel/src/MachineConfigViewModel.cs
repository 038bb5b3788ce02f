/*
 * Keeps the machine configuration that a WPF screen edits and exposes it in two ways: as bindable
 * properties inherited from MachinePropertiesViewModel, and through the shared MVVM Light
 * Messenger. Other components change a value by sending NotificationMessage<T> with a "Set..."
 * key, and read one by sending NotificationMessageAction<T> with a "Get..." key and a callback.
 * Load, OnLoadFromRegistryCommand and LoadFromResourceString get a MachineConfig through
 * MachineConfigFileHandler and push every field into the properties with GetData, which ends by
 * clearing Modified. Save pulls the properties back into a new MachineConfigFile with SetData and
 * hands it to the handler. RegisterMessages and Cleanup must list the same subscriptions, and
 * Cleanup also detaches and disposes config objects, so the instance is finished after it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using System;
using System.Runtime.CompilerServices;


namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// Adds persistence, commands and message routing on top of MachinePropertiesViewModel. Every
    /// configuration property read or written here, from Customer to Klemmer15, TableConfigs,
    /// Modified and DisableNotification, is inherited, so whatever their setters do is not visible
    /// from this class.
    /// </summary>
    public class MachineConfigViewModel : MachinePropertiesViewModel
    {
        /// <summary>
        /// Calls the base first so its own registrations are in place, then subscribes this
        /// instance to one plain message type and ten Set/Get pairs. Each Register call binds the
        /// method group OnMessage or OnMessageAction to the overload whose parameter matches the
        /// generic type. A new payload type therefore needs a new overload, a Register line here
        /// and a matching Unregister line in Cleanup.
        /// </summary>
        protected override void RegisterMessages()
        {
            base.RegisterMessages();

            // Listen to the messages

            // ViewModel message
            Messenger.Default.Register<NotificationMessage>(this, OnMessageCommand);

            // Set GeneralScreen properties
            Messenger.Default.Register<NotificationMessage<string>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<bool>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<int>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<double>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<CommunicationConfigs>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<TechDataConfigs>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<TableConfigs>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<PostProcessConfigs>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<SawAxisConfigs>>(this, OnMessage);
            // RangeValue<double> is registered as its own closed generic type, so a message
            // carrying a RangeValue of any other element type never reaches this handler.
            Messenger.Default.Register<NotificationMessage<RangeValue<double>>>(this, OnMessage);

            // Get GeneralScreen properties
            Messenger.Default.Register<NotificationMessageAction<string>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<bool>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<int>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<double>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<CommunicationConfigs>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<TechDataConfigs>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<TableConfigs>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<PostProcessConfigs>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<SawAxisConfigs>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<RangeValue<double>>>(this, OnMessageAction);
        }

        /// <summary>
        /// Reverses RegisterMessages one entry at a time. Each Unregister names the same message
        /// type and the same handler method, so it removes only that subscription from the shared
        /// messenger. Unsubscribing comes first so that a later Set...Data message cannot hand this
        /// instance a new config object after RemoveHandlers has detached and disposed the current
        /// ones.
        /// </summary>
        public override void Cleanup()
        {
            // Clean up if needed
            // Remove Eventhandling
            // Unregister form Message

            // ViewModel message
            Messenger.Default.Unregister<NotificationMessage>(this, OnMessageCommand);

            // Set GeneralScreen properties
            Messenger.Default.Unregister<NotificationMessage<string>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<bool>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<int>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<double>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<CommunicationConfigs>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<TechDataConfigs>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<TableConfigs>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<PostProcessConfigs>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<SawAxisConfigs>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<RangeValue<double>>>(this, OnMessage);

            // Get GeneralScreen properties
            Messenger.Default.Unregister<NotificationMessageAction<string>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<bool>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<int>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<double>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<CommunicationConfigs>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<TechDataConfigs>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<TableConfigs>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<PostProcessConfigs>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<SawAxisConfigs>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<RangeValue<double>>>(this, OnMessageAction);

            // Remove the handling 
            RemoveHandlers();
            
            // Then cleanup base
            base.Cleanup();
        }

        /// <summary>
        ///     Remove event handlers.
        /// </summary>
        private void RemoveHandlers()
        {
            // PostProcessConfigs and CommunicationConfigs are only detached from
            // OnModifiedPropertyChanged. Neither is disposed anywhere in this class.
            if (PostProcessConfigs != null)
            {
                PostProcessConfigs.PropertyChanged -= OnModifiedPropertyChanged;
            }

            if (TableConfigs != null)
            {
                TableConfigs.PropertyChanged -= OnModifiedPropertyChanged;
            }

            if (CommunicationConfigs != null)
            {
                CommunicationConfigs.PropertyChanged -= OnModifiedPropertyChanged;
            }

            // The calibrate range value is detached through its PropertyChanged event only. It
            // gets no RemovePropertyChangedHandler call and no Dispose.
            if (MaterialSliderCalibrateRangeValue != null)
            {
                MaterialSliderCalibrateRangeValue.PropertyChanged -= OnModifiedPropertyChanged;
            }

            // This second TableConfigs block runs after the plain event removal above. It also
            // unsubscribes through RemovePropertyChangedHandler and then disposes the object.
            if (TableConfigs != null)
            {
                TableConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                TableConfigs.Dispose();
            }

            // TechDataConfigs is detached through both its PropertyChanged event and
            // RemovePropertyChangedHandler. Dispose comes last so that neither removal runs on an
            // object that is already disposed.
            if (TechDataConfigs != null)
            {
                TechDataConfigs.PropertyChanged -= OnModifiedPropertyChanged;
                TechDataConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                TechDataConfigs.Dispose();
            }

            // SawAxisConfigs is detached only through RemovePropertyChangedHandler and then
            // disposed, the same end state as the table and tech-data objects.
            if (SawAxisConfigs != null)
            {
                SawAxisConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                SawAxisConfigs.Dispose();
            }
        }

        /// <summary>
        ///     Initializes all properties.
        /// </summary>
        protected override void InitializeProperties()
        {
            // The base runs first, so any unit type it assigns is replaced by the Metric value set
            // below.
            base.InitializeProperties();

            // The value read here is thrown away by the discard. The statement runs only for the
            // effect of evaluating Localization.Instance and its CultureNames getter at this point
            // in initialization.
            _ = Localization.Localization.Instance.CultureNames;
            // GetData never assigns CurrentMeasureUnitType, so every instance starts metric and
            // stays metric across loads unless something else changes the property.
            CurrentMeasureUnitType = MeasureUnitType.Metric;
        }

        /// <summary>
        ///     Initializes all commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // The base commands are created first. The three below are new objects each time this
            // method runs and replace whatever the public setters held before.
            base.InitializeCommands();
            // The CommandWpf RelayCommand re-queries CanExecute through WPF's CommandManager, so
            // the enabled state of bound controls follows the CanExecute methods below without
            // explicit RaiseCanExecuteChanged calls.
            LoadCommand = new RelayCommand(OnLoadCommand, CanExecuteLoadCommand);
            LoadFromRegistryCommand = new RelayCommand(OnLoadFromRegistryCommand, CanExecuteLoadFromRegistryCommand);
            // Of the three commands, only this one has a real condition: CanExecuteSaveCommand
            // returns Modified.
            SaveCommand = new RelayCommand(OnSaveCommand, CanExecuteSaveCommand);
        }

        /// <summary>
        ///     Gets or sets the command that starts load procedure.
        /// </summary>
        public ICommand LoadCommand { get; set; }

        /// <summary>
        ///     Gets or sets the command that loads the configuration from the registry.
        /// </summary>
        public ICommand LoadFromRegistryCommand { get; set; }

        /// <summary>
        ///     Gets or sets the command that starts saving procedure.
        /// </summary>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        ///     Called when Load command is executed.
        /// </summary>
        public void OnLoadCommand()
        {
            // Delegates to the virtual Load, so a subclass that overrides Load also changes what
            // this command does. Load reads the file through the handler and passes its
            // FileContent to GetData.
            Load();
        }

        /// <summary>
        ///     Specifies whether the Load command can be executed.
        /// </summary>
        private bool CanExecuteLoadCommand()
        {
            // Always true. Loading is allowed even with unsaved edits, and GetData then overwrites
            // them and clears Modified.
            return true;
        }

        /// <summary>
        /// Reads a stored configuration through the file handler's registry loader. A non-null
        /// result fills every property from its FileContent and marks the configuration valid. A
        /// null result resets the view model from a newly constructed MachineConfig, whose defaults
        /// come from that class, and marks it invalid. In both branches GetData has already cleared
        /// Modified, so the form shows as unchanged afterwards.
        /// </summary>
        public void OnLoadFromRegistryCommand()
        {
            var cfg = _configFile.LoadConfigFromRegistry();
            if (cfg != null)
            {
                // FileContent is the MachineConfig carried inside the loaded file object, the same
                // member that Load and Save work with.
                GetData(cfg.FileContent);
                ValidConfiguration = true;
            }
            else
            {
                // Falling back to a blank MachineConfig keeps every property in a defined state
                // instead of leaving the previous machine's values on screen.
                GetData(new MachineConfig());
                ValidConfiguration = false;
            }
        }

        /// <summary>
        /// Same flow as OnLoadFromRegistryCommand, except that the configuration comes from an XML
        /// string the caller passes together with a key the file handler uses with it. No command
        /// is bound to it, so callers invoke it directly.
        /// </summary>
        public void LoadFromResourceString(string xmlKey, string xmlConfig)
        {
            var cfg = _configFile.LoadConfigFromString(xmlKey, xmlConfig);
            if (cfg != null)
            {
                GetData(cfg.FileContent);
                ValidConfiguration = true;
            }
            else
            {
                // Null from the handler resets to defaults. ValidConfiguration then reads false,
                // and other components can see that through the "GetValidConfiguration" message.
                GetData(new MachineConfig());
                ValidConfiguration = false;
            }
        }

        /// <summary>
        /// Always true, like the Load command, so loading from the registry is never blocked by
        /// unsaved edits.
        /// </summary>
        private bool CanExecuteLoadFromRegistryCommand()
        {
            return true;
        }

        /// <summary>
        ///     Called when Save command is executed.
        /// </summary>
        public void OnSaveCommand()
        {
            // Checks Modified again even though CanExecuteSaveCommand already does, because this
            // method is public and can be called directly, bypassing the command's CanExecute.
            // With no changes, nothing is written.
            if (Modified)
            {
                // Save it
                Save();
            }
        }

        /// <summary>
        ///     Specifies whether the Save command can be executed.
        /// </summary>
        private bool CanExecuteSaveCommand()
        {
            // WPF reads this through RelayCommand's requery, so a bound Save control is enabled
            // only while Modified is true. Save sets it back to false after a successful write.
            return Modified;
        }

        #region Message handling

        // Listen to the messages
        /// <summary>
        ///     ViewModel message handler.
        /// </summary>
        private void OnMessageCommand(NotificationMessage msg)
        {
            if (msg.Notification == "NotifyShutdown")
            {
            }
        }

        /// <summary>
        ///     Set general properties.
        /// </summary>
        private void OnMessage(NotificationMessage<string> msg)
        {
            // A C# string switch compares by exact, case-sensitive equality. An unknown key
            // matches no case and is ignored without any error, so a sender with a misspelled key
            // silently changes nothing. Each case stores Content as it is, including null.
            switch (msg.Notification)
            {
                // The key naming rule is "Set" plus a suffix, with the matching Get handler using
                // "Get" plus the same suffix. Both switches must be edited together when a key is
                // added.
                case "SetCommonCustomer":
                    Customer = msg.Content;
                    break;
                case "SetCommonType":
                    Type = msg.Content;
                    break;
                case "SetCommonMachineNr":
                    MachineNr = msg.Content;
                    break;
                case "SetCommonYearBuild":
                    YearBuild = msg.Content;
                    break;
                // The path values are stored as given. Nothing here checks that they exist or are
                // well formed.
                case "SetPathMiniOptimizer":
                    PathMiniOptimizer = msg.Content;
                    break;
                case "SetPathOptimizer":
                    PathOptimizer = msg.Content;
                    break;
                case "SetPathOptimizerArchive":
                    PathOptimizerArchive = msg.Content;
                    break;
                case "SetPathOptimizerFormat":
                    PathOptimizerFormat = msg.Content;
                    break;
                case "SetPathOptimizerDone":
                    PathOptimizerDone = msg.Content;
                    break;
                case "SetPathCoWin":
                    PathCoWin = msg.Content;
                    break;
                case "SetPathCoWinData":
                    PathCoWinData = msg.Content;
                    break;
                case "SetCoWinReportComponent":
                    CoWinReportComponent = msg.Content;
                    break;
                case "SetCoWinReportRemainderComponent":
                    CoWinReportRemainderComponent = msg.Content;
                    break;
                case "SetCoWinReportRemainderStripe":
                    CoWinReportRemainderStripe = msg.Content;
                    break;
                case "SetPathLabelLayout":
                    PathLabelLayout = msg.Content;
                    break;
                // ControllerType and AluSawType are carried as strings in this class, not
                // converted to enums like PrinterType.
                case "SetControllerType":
                    ControllerType = msg.Content;
                    break;
                case "SetAluSawType":
                    AluSawType = msg.Content;
                    break;
                // SetData rebuilds ServicePassword from Passwords.ToXml() before saving, so a
                // string placed here does not by itself reach the saved configuration.
                case "SetServicePassword":
                    ServicePassword = msg.Content;
                    break;
                case "SetSoftkeysConfiguration":
                    SoftkeysConfiguration = msg.Content;
                    break;
                // Usage
                case "SetHardwareConfiguration":
                    // HardwareConfiguration and SoftkeysConfiguration are plain strings here too,
                    // and GetData and SetData copy them unchanged.
                    HardwareConfiguration = msg.Content;
                    break;
                case "SetWarehousePath":
                    WarehousePath = msg.Content;
                    break;
                case "SetWarehouseFilename":
                    WarehouseFilename = msg.Content;
                    break;
            }
        }

        private void OnMessageAction(NotificationMessageAction<string> msg)
        {
            // Counterpart of the string Set handler. For each suffix it returns the same property
            // that the Set key writes. An unknown key leaves the requester's callback uncalled, so
            // a requester cannot tell "no such key" from "no answer".
            switch (msg.Notification)
            {
                case "GetCommonCustomer":
                    // Execute calls the requester's callback with the current value before Send
                    // returns.
                    msg.Execute(Customer);
                    break;
                case "GetCommonType":
                    msg.Execute(Type);
                    break;
                case "GetCommonMachineNr":
                    msg.Execute(MachineNr);
                    break;
                case "GetCommonYearBuild":
                    msg.Execute(YearBuild);
                    break;
                case "GetPathMiniOptimizer":
                    msg.Execute(PathMiniOptimizer);
                    break;
                case "GetPathOptimizer":
                    msg.Execute(PathOptimizer);
                    break;
                case "GetPathOptimizerArchive":
                    msg.Execute(PathOptimizerArchive);
                    break;
                case "GetPathOptimizerFormat":
                    msg.Execute(PathOptimizerFormat);
                    break;
                case "GetPathOptimizerDone":
                    msg.Execute(PathOptimizerDone);
                    break;
                case "GetPathCoWin":
                    msg.Execute(PathCoWin);
                    break;
                case "GetPathCoWinData":
                    msg.Execute(PathCoWinData);
                    break;
                case "GetCoWinReportComponent":
                    msg.Execute(CoWinReportComponent);
                    break;
                case "GetCoWinReportRemainderComponent":
                    msg.Execute(CoWinReportRemainderComponent);
                    break;
                case "GetCoWinReportRemainderStripe":
                    msg.Execute(CoWinReportRemainderStripe);
                    break;
                case "GetPathLabelLayout":
                    msg.Execute(PathLabelLayout);
                    break;
                case "GetControllerType":
                    msg.Execute(ControllerType);
                    break;
                case "GetAluSawType":
                    msg.Execute(AluSawType);
                    break;
                case "GetServicePassword":
                    msg.Execute(ServicePassword);
                    break;
                case "GetSoftkeysConfiguration":
                    msg.Execute(SoftkeysConfiguration);
                    break;
                // Usage
                case "GetHardwareConfiguration":
                    msg.Execute(HardwareConfiguration);
                    break;
                case "GetWarehousePath":
                    msg.Execute(WarehousePath);
                    break;
                case "GetWarehouseFilename":
                    msg.Execute(WarehouseFilename);
                    break;
            }
        }

        /// <summary>
        ///     Set general properties.
        /// </summary>
        private void OnMessage(NotificationMessage<bool> msg)
        {
            // Same key dispatch as the string handler, for bool values: program switches,
            // installed hardware flags, hardware features and usage flags.
            switch (msg.Notification)
            {
                // Each flag is stored as sent. Nothing here enforces dependencies between flags,
                // for example between ActivateAluSaw and AluSawNoCut.
                case "SetSingleCutProgStatus":
                    SingleCutProgStatus = msg.Content;
                    break;
                case "SetStripeProgStatus":
                    StripeProgStatus = msg.Content;
                    break;
                case "SetFormatProgStatus":
                    FormatProgStatus = msg.Content;
                    break;
                case "SetNutProgStatus":
                    NutProgStatus = msg.Content;
                    break;
                case "SetMiterCutProgStatus":
                    MiterCutProgStatus = msg.Content;
                    break;
                case "SetCutoutsProgStatus":
                    CutoutsProgStatus = msg.Content;
                    break;
                case "SetManualCuttingPlanStatus":
                    ManualCuttingPlanStatus = msg.Content;
                    break;
                case "SetManualCuttingPlanExtensionStatus":
                    ManualCuttingPlanExtensionStatus = msg.Content;
                    break;
                case "SetOptimizeStatus":
                    OptimizeStatus = msg.Content;
                    break;
                case "SetCuttingPlanStatus":
                    CuttingPlanStatus = msg.Content;
                    break;
                case "SetIntelligentStripeStackingStatus":
                    IntelligentStripeStackingStatus = msg.Content;
                    break;
                case "SetAutomaticPlanProcess":
                    AutomaticPlanProcess = msg.Content;
                    break;
                // Hardware installed
                // No translation becauase preserver gray colour
                case "SetTensionfreeImersion":
                    // This key has no Available suffix, but it writes
                    // TensionfreeImersionAvailable. The Get key with the same suffix reads that
                    // property back.
                    TensionfreeImersionAvailable = msg.Content;
                    break;
                case "SetChippingAvailable":
                    ChippingAvailable = msg.Content;
                    break;
                case "SetBarcodeScannerAvailable":
                    BarcodeScannerAvailable = msg.Content;
                    break;
                case "SetLabelPrintStatus":
                    LabelPrintStatus = msg.Content;
                    break;
                case "SetStatisticStatus":
                    StatisticStatus = msg.Content;
                    break;
                case "SetDiagnoseStatus":
                    DiagnoseStatus = msg.Content;
                    break;
                case "SetTechDatabaseStatus":
                    TechDatabaseStatus = msg.Content;
                    break;
                case "SetVacuumFeedStatus":
                    VacuumFeedStatus = msg.Content;
                    break;
                case "SetRobotFeedStatus":
                    RobotFeedStatus = msg.Content;
                    break;
                case "SetManuelFeedStatus":
                    ManuelFeedStatus = msg.Content;
                    break;
                case "SetMultiFeedStatus":
                    MultiFeedStatus = msg.Content;
                    break;
                case "SetCalibrateStatus":
                    CalibrateStatus = msg.Content;
                    break;
                case "SetCalibrateScoringUnitStatus":
                    CalibrateScoringUnitStatus = msg.Content;
                    break;
                case "SetPostformingStatus":
                    PostformingStatus = msg.Content;
                    break;
                case "SetMaintenanceStatus":
                    MaintenanceStatus = msg.Content;
                    break;
                case "SetLiftingTableStatus":
                    LiftingTableStatus = msg.Content;
                    break;
                case "SetLiftingTableAlignmentCrosswise":
                    LiftingTableAlignmentCrosswise = msg.Content;
                    break;
                case "SetBtnAutoTrimming":
                    BtnAutoTrimming = msg.Content;
                    break;
                // Hardware features
                case "SetForwardSpeed":
                    // ForwardSpeed is a bool in this handler, while the ForwardSpeedMin and
                    // ForwardSpeedMax limits arrive as doubles through the double handler.
                    ForwardSpeed = msg.Content;
                    break;
                case "SetSawbladeOverhangType":
                    SawbladeOverhangType = msg.Content;
                    break;
                case "SetActivateScoring":
                    ActivateScoring = msg.Content;
                    break;
                case "SetInsertRabbet":
                    InsertRabbet = msg.Content;
                    break;
                case "SetActivateAluSaw":
                    ActivateAluSaw = msg.Content;
                    break;
                case "SetAluSawNoCut":
                    AluSawNoCut = msg.Content;
                    break;
                case "SetSawBladeDeviationActivate":
                    SawBladeDeviationActivate = msg.Content;
                    break;
                case "SetTensionCutOut":
                    TensionCutOut = msg.Content;
                    break;
                case "SetSawCarriageDirectionRightLeft":
                    SawCarriageDirectionRightLeft = msg.Content;
                    break;
                case "SetDemoMode":
                    // DemoMode is copied in GetData and written out in SetData like any other
                    // flag, so a value set here persists on the next save.
                    DemoMode = msg.Content;
                    break;
                case "SetValidConfiguration":
                    // ValidConfiguration is also set by OnLoadFromRegistryCommand and
                    // LoadFromResourceString. A message here overrides their result until the next
                    // of those loads, while GetData and Load leave it untouched.
                    ValidConfiguration = msg.Content;
                    break;
                // Usage
                case "SetWarehouseStatus":
                    WarehouseStatus = msg.Content;
                    break;
                case "SetAutomaticTurnTableStatus":
                    AutomaticTurnTableStatus = msg.Content;
                    break;
                case "SetCalculateStatisticData":
                    CalculateStatisticData = msg.Content;
                    break;
            }
        }

        /// <summary>
        ///     Get general properties.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<bool> msg)
        {
            // Returns the bool properties that the Set handler writes. The keys are matched
            // exactly as written below.
            switch (msg.Notification)
            {
                case "GetSingleCutProgStatus":
                    msg.Execute(SingleCutProgStatus);
                    break;
                case "GetStripeProgStatus":
                    msg.Execute(StripeProgStatus);
                    break;
                case "GetFormatProgStatus":
                    msg.Execute(FormatProgStatus);
                    break;
                case "GetNutProgStatus":
                    msg.Execute(NutProgStatus);
                    break;
                case "GetMiterCutProgStatus":
                    msg.Execute(MiterCutProgStatus);
                    break;
                case "GetCutoutsProgStatus":
                    msg.Execute(CutoutsProgStatus);
                    break;
                case "GetManualCuttingPlanStatus":
                    msg.Execute(ManualCuttingPlanStatus);
                    break;
                case "GetManualCuttingPlanExtensionStatus":
                    msg.Execute(ManualCuttingPlanExtensionStatus);
                    break;
                case "GetOptimizeStatus":
                    msg.Execute(OptimizeStatus);
                    break;
                case "GetCuttingPlanStatus":
                    msg.Execute(CuttingPlanStatus);
                    break;
                case "GetIntelligentStripeStackingStatus":
                    msg.Execute(IntelligentStripeStackingStatus);
                    break;
                case "GetAutomaticPlanProcess":
                    msg.Execute(AutomaticPlanProcess);
                    break;
                case "GetChippingAvailable":
                    msg.Execute(ChippingAvailable);
                    break;
                case "GetBarcodeScannerAvailable":
                    msg.Execute(BarcodeScannerAvailable);
                    break;
                case "GetTensionfreeImersion":
                    // This key reads TensionfreeImersionAvailable, the property that
                    // "SetTensionfreeImersion" writes.
                    msg.Execute(TensionfreeImersionAvailable);
                    break;
                case "GetLabelPrintStatus":
                    msg.Execute(LabelPrintStatus);
                    break;
                case "GetStatisticStatus":
                    msg.Execute(StatisticStatus);
                    break;
                case "GetDiagnoseStatus":
                    msg.Execute(DiagnoseStatus);
                    break;
                case "GetTechDatabaseStatus":
                    msg.Execute(TechDatabaseStatus);
                    break;
                case "GetVacuumFeedStatus":
                    msg.Execute(VacuumFeedStatus);
                    break;
                case "GetRobotFeedStatus":
                    msg.Execute(RobotFeedStatus);
                    break;
                case "GetManuelFeedStatus":
                    msg.Execute(ManuelFeedStatus);
                    break;
                case "GetMultiFeedStatus":
                    msg.Execute(MultiFeedStatus);
                    break;
                case "GetCalibrateStatus":
                    msg.Execute(CalibrateStatus);
                    break;
                case "GetCalibrateScoringUnitStatus":
                    msg.Execute(CalibrateScoringUnitStatus);
                    break;
                case "GetPostformingStatus":
                    msg.Execute(PostformingStatus);
                    break;
                case "GetMaintenanceStatus":
                    msg.Execute(MaintenanceStatus);
                    break;
                case "GetLiftingTableStatus":
                    msg.Execute(LiftingTableStatus);
                    break;
                case "GetLiftingTableAlignmentCrosswise":
                    msg.Execute(LiftingTableAlignmentCrosswise);
                    break;
                case "GetBtnAutoTrimming":
                    msg.Execute(BtnAutoTrimming);
                    break;
                case "GetForwardSpeed":
                    msg.Execute(ForwardSpeed);
                    break;
                case "GetSawbladeOverhangType":
                    msg.Execute(SawbladeOverhangType);
                    break;
                case "GetActivateScoring":
                    msg.Execute(ActivateScoring);
                    break;
                case "GetInsertRabbet":
                    msg.Execute(InsertRabbet);
                    break;
                case "GetActivateAluSaw":
                    msg.Execute(ActivateAluSaw);
                    break;
                case "GetAluSawNoCut":
                    msg.Execute(AluSawNoCut);
                    break;
                case "GetSawBladeDeviationActivate":
                    msg.Execute(SawBladeDeviationActivate);
                    break;
                case "GetTensionCutOut":
                    msg.Execute(TensionCutOut);
                    break;
                case "GetSawCarriageDirectionRightLeft":
                    msg.Execute(SawCarriageDirectionRightLeft);
                    break;
                case "GetDemoMode":
                    msg.Execute(DemoMode);
                    break;
                case "GetValidConfiguration":
                    // Lets other components ask whether the last registry or string load returned
                    // a configuration. The answer is false after a fallback to defaults.
                    msg.Execute(ValidConfiguration);
                    break;
                // Usage
                case "GetWarehouseStatus":
                    msg.Execute(WarehouseStatus);
                    break;
                case "GetAutomaticTurnTableStatus":
                    msg.Execute(AutomaticTurnTableStatus);
                    break;
                // Matched by exact string, so a requester must send this key exactly as it is
                // spelled here to read CalculateStatisticData.
                case "GeCalculatetStatisticData":
                    msg.Execute(CalculateStatisticData);
                    break;
            }
        }

        /// <summary>
        ///     Set general properties.
        /// </summary>
        private void OnMessage(NotificationMessage<int> msg)
        {
            // Same dispatch for int values: cutting length, KlemmerLength, KlemmerWidth, Klemmer1
            // to Klemmer15, saw current and revolution limits, alu saw settings, and enum settings
            // that arrive as numbers.
            switch (msg.Notification)
            {
                case "SetCuttingLengthMax":
                    // Values are stored without range checks, so zero or negative numbers are kept
                    // as sent.
                    CuttingLengthMax = msg.Content;
                    break;
                case "SetKlemmerLength":
                    KlemmerLength = msg.Content;
                    break;
                case "SetKlemmerWidth":
                    KlemmerWidth = msg.Content;
                    break;
                case "SetKlemmer1":
                    // Klemmer1 to Klemmer15 are fifteen separate properties, each with its own
                    // key. Supporting more means a new property, new Set and Get cases, and new
                    // lines in GetData and SetData.
                    Klemmer1 = msg.Content;
                    break;
                case "SetKlemmer2":
                    Klemmer2 = msg.Content;
                    break;
                case "SetKlemmer3":
                    Klemmer3 = msg.Content;
                    break;
                case "SetKlemmer4":
                    Klemmer4 = msg.Content;
                    break;
                case "SetKlemmer5":
                    Klemmer5 = msg.Content;
                    break;
                case "SetKlemmer6":
                    Klemmer6 = msg.Content;
                    break;
                case "SetKlemmer7":
                    Klemmer7 = msg.Content;
                    break;
                case "SetKlemmer8":
                    Klemmer8 = msg.Content;
                    break;
                case "SetKlemmer9":
                    Klemmer9 = msg.Content;
                    break;
                case "SetKlemmer10":
                    Klemmer10 = msg.Content;
                    break;
                case "SetKlemmer11":
                    Klemmer11 = msg.Content;
                    break;
                case "SetKlemmer12":
                    Klemmer12 = msg.Content;
                    break;
                case "SetKlemmer13":
                    Klemmer13 = msg.Content;
                    break;
                case "SetKlemmer14":
                    Klemmer14 = msg.Content;
                    break;
                case "SetKlemmer15":
                    Klemmer15 = msg.Content;
                    break;
                case "SetSawCurrentRated":
                    SawCurrentRated = msg.Content;
                    break;
                case "SetSawCurrentOverload":
                    SawCurrentOverload = msg.Content;
                    break;
                case "SetSawRevolutionMin":
                    SawRevolutionMin = msg.Content;
                    break;
                case "SetSawRevolutionMax":
                    SawRevolutionMax = msg.Content;
                    break;
                case "SetScoringRevolutionMin":
                    ScoringRevolutionMin = msg.Content;
                    break;
                case "SetScoringRevolutionMax":
                    ScoringRevolutionMax = msg.Content;
                    break;
                case "SetAluSawDistance":
                    AluSawDistance = msg.Content;
                    break;
                case "SetAluSawStartBanLong":
                    AluSawStartBanLong = msg.Content;
                    break;
                case "SetAluSawStartBanShort":
                    AluSawStartBanShort = msg.Content;
                    break;
                case "SetConfigBtnIndex":
                    // ConfigBtnIndex is reachable only through these messages. GetData and SetData
                    // do not copy it, so it is not part of the saved configuration.
                    ConfigBtnIndex = msg.Content;
                    break;
                // Printer Type - Soldetia or Avery
                case "SetPrinterType":
                    // Casting an int to an enum does not check that the number is a defined
                    // member, so any number is stored. GetData instead converts from the config's
                    // stored form through EnumUtil.GetEnumValue.
                    PrinterType = (PrinterType) msg.Content;
                    break;
                // Saw blade type - top or bottom jutout
                case "SetSawBladeJutoutType":
                    SawBladeJutoutType = (SawBladeJutoutType) msg.Content;
                    break;
                // Saw blade type - one or some
                case "SetSawBladeType":
                    // Same unchecked int-to-enum cast as PrinterType. A sender has to use the
                    // enum's numeric values, not its descriptions.
                    SawBladeType = (SawBladeType) msg.Content;
                    break;
                // supported branding type
                case "SetBrandingType":
                    BrandingType = (BrandingType) msg.Content;
                    break;
                // Setting Password as service/bedienpasswort
                case "SetPasswordSelType":
                    PasswordSelType = (PasswordSelType) msg.Content;
                    break;
                // Get the integer value to correct the saw blade deviation change between the right and the left side
                // on the saw axis
                case "SetSawBladeDeviationValue":
                    // Signed int, so negative corrections pass through unchanged.
                    SawBladeDeviationValue = msg.Content;
                    break;
                // Sliderwert für die Presserdeckplatte (Pergament minus einstellen)
                case "SetMaterialSliderMinus":
                    MaterialSliderMinus = msg.Content;
                    break;
                // Migrationsschnitt in mm
                case "SetTrimmingLimit":
                    TrimmingLimit = msg.Content;
                    break;
                case "SetVacuumFeedPlaceCount":
                    // VacuumFeedPlaceCount pairs with the VacuumFeedStatus flag from the bool
                    // handler. Both are copied by GetData and SetData.
                    VacuumFeedPlaceCount = msg.Content;
                    break;
            }
        }

        /// <summary>
        ///     Get general properties.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<int> msg)
        {
            // Returns the int properties in the same key order as the Set handler. For every
            // suffix the Get key reads the property that the Set key writes.
            switch (msg.Notification)
            {
                case "GetCuttingLengthMax":
                    msg.Execute(CuttingLengthMax);
                    break;
                case "GetKlemmerLength":
                    msg.Execute(KlemmerLength);
                    break;
                case "GetKlemmerWidth":
                    msg.Execute(KlemmerWidth);
                    break;
                case "GetKlemmer1":
                    msg.Execute(Klemmer1);
                    break;
                case "GetKlemmer2":
                    msg.Execute(Klemmer2);
                    break;
                case "GetKlemmer3":
                    msg.Execute(Klemmer3);
                    break;
                case "GetKlemmer4":
                    msg.Execute(Klemmer4);
                    break;
                case "GetKlemmer5":
                    msg.Execute(Klemmer5);
                    break;
                case "GetKlemmer6":
                    msg.Execute(Klemmer6);
                    break;
                case "GetKlemmer7":
                    msg.Execute(Klemmer7);
                    break;
                case "GetKlemmer8":
                    msg.Execute(Klemmer8);
                    break;
                case "GetKlemmer9":
                    msg.Execute(Klemmer9);
                    break;
                case "GetKlemmer10":
                    msg.Execute(Klemmer10);
                    break;
                case "GetKlemmer11":
                    msg.Execute(Klemmer11);
                    break;
                case "GetKlemmer12":
                    msg.Execute(Klemmer12);
                    break;
                case "GetKlemmer13":
                    msg.Execute(Klemmer13);
                    break;
                case "GetKlemmer14":
                    msg.Execute(Klemmer14);
                    break;
                case "GetKlemmer15":
                    msg.Execute(Klemmer15);
                    break;
                case "GetSawCurrentRated":
                    msg.Execute(SawCurrentRated);
                    break;
                case "GetSawCurrentOverload":
                    msg.Execute(SawCurrentOverload);
                    break;
                case "GetSawRevolutionMin":
                    msg.Execute(SawRevolutionMin);
                    break;
                case "GetSawRevolutionMax":
                    msg.Execute(SawRevolutionMax);
                    break;
                case "GetScoringRevolutionMin":
                    msg.Execute(ScoringRevolutionMin);
                    break;
                case "GetScoringRevolutionMax":
                    msg.Execute(ScoringRevolutionMax);
                    break;
                case "GetAluSawDistance":
                    msg.Execute(AluSawDistance);
                    break;
                case "GetAluSawStartBanLong":
                    msg.Execute(AluSawStartBanLong);
                    break;
                case "GetAluSawStartBanShort":
                    msg.Execute(AluSawStartBanShort);
                    break;
                case "GetConfigBtnIndex":
                    msg.Execute(ConfigBtnIndex);
                    break;
                // Printer Type - Soldetia or Avery
                case "GetPrinterType":
                    msg.Execute(PrinterType);
                    break;
                // Saw blade type - top or bottom jutout
                case "GetSawBladeJutoutType":
                    msg.Execute(SawBladeJutoutType);
                    break;
                // Saw blade type - one or some
                case "GetSawBladeType":
                    msg.Execute(SawBladeType);
                    break;
                // supported branding type
                case "GetBrandingType":
                    msg.Execute(BrandingType);
                    break;
                // Setting Password as service/bedienpasswort
                case "GetPasswordSelType":
                    msg.Execute(PasswordSelType);
                    break;
                // Get the integer value to correct the saw blade deviation change between the right and the left side
                // on the saw axis
                case "GetSawBladeDeviationValue":
                    msg.Execute(SawBladeDeviationValue);
                    break;
                // Sliderwert für die Presserdeckplatte (Pergament minus einstellen)
                case "GetMaterialSliderMinus":
                    msg.Execute(MaterialSliderMinus);
                    break;
                // Migrationsschnitt in mm
                case "GetTrimmingLimit":
                    msg.Execute(TrimmingLimit);
                    break;
                case "GetVacuumFeedPlaceCount":
                    msg.Execute(VacuumFeedPlaceCount);
                    break;
            }
        }

        /// <summary>
        ///     Set general properties.
        /// </summary>
        private void OnMessage(NotificationMessage<double> msg)
        {
            // Same dispatch for double measurements and limits. Content is stored without range
            // checks, so pairs such as ForwardSpeedMin1 and ForwardSpeedMax1 can be set
            // independently and in any order, and nothing keeps the minimum below the maximum.
            switch (msg.Notification)
            {
                // measure values
                case "SetTableHeigth":
                    // The table size values are stored as doubles here and in GetData and SetData,
                    // with no rounding in this class.
                    TableHeigth = msg.Content;
                    break;
                case "SetTableWidth":
                    TableWidth = msg.Content;
                    break;
                case "SetLateralPresserMaximum":
                    LateralPresserMaximum = msg.Content;
                    break;
                // Hardware features
                case "SetForwardSpeedMin1":
                    // ForwardSpeedMin2 and ForwardSpeedMax2 below form a second, independent pair,
                    // and each of the four values has its own key.
                    ForwardSpeedMin1 = msg.Content;
                    break;
                case "SetForwardSpeedMax1":
                    ForwardSpeedMax1 = msg.Content;
                    break;
                case "SetForwardSpeedMin2":
                    ForwardSpeedMin2 = msg.Content;
                    break;
                case "SetForwardSpeedMax2":
                    ForwardSpeedMax2 = msg.Content;
                    break;
                case "SetPreassureKlemmer":
                    // The two pressure values are independent doubles with separate keys.
                    PreassureKlemmer = msg.Content;
                    break;
                case "SetPreassurePress":
                    PreassurePress = msg.Content;
                    break;
                // Adjacent Side: eg 14mm (200mm x 400mm => 200mm x 386mm)
                case "SetAdjacentSide":
                    AdjacentSide = msg.Content;
                    break;
                // Calibrate Mass: 1000g
                case "SetCalibrateMass":
                    CalibrateMass = msg.Content;
                    break;
                // distance for positioning of the serrate unit's rotation axis
                case "SetRotationDistance":
                    RotationDistance = msg.Content;
                    break;
                // beerecken
                // distance for positioning "beerecken" action, setting the stick out of rotation axis
                case "SetRotationAxisStickOut":
                    RotationAxisStickOut = msg.Content;
                    break;
                // beerecken
                // resolution for positioning "beerecken" action, resolution of rotation axis
                case "SetRotationAxisStickOutResolution":
                    RotationAxisStickOutResolution = msg.Content;
                    break;
                // Basic positions / correction / minimal / best
                case "SetAluSawSlot":
                    AluSawSlot = msg.Content;
                    break;
                // 1,2mm
                case "SetAluSawCuttingCorrection":
                    AluSawCuttingCorrection = msg.Content;
                    break;
                // 10mm
                case "SetAluSawCutMinimal":
                    AluSawCutMinimal = msg.Content;
                    break;
                // 20mm
                case "SetAluSawCutOptimal":
                    AluSawCutOptimal = msg.Content;
                    break;
                // linearmotorberecken
                case "SetSawBladeJutoutMaximum":
                    SawBladeJutoutMaximum = msg.Content;
                    break;
                // minimaler Abstand zwischen Absaugung und Sägemehlkehlung
                case "SetSawBladeJutoutResolution":
                    SawBladeJutoutResolution = msg.Content;
                    break;
                case "SetSawBladeJutoutAxisDistance":
                    // SawBladeJutoutAxisDistance carries no unit comment. GetData and SetData copy
                    // it as it is, next to the other jutout values.
                    SawBladeJutoutAxisDistance = msg.Content;
                    break;
            }
        }

        /// <summary>
        ///     Get general properties.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<double> msg)
        {
            // Mirrors the double Set handler key by key. Requesters get the current double,
            // including any value set by message since the last load.
            switch (msg.Notification)
            {
                // measure values
                case "GetTableHeigth":
                    msg.Execute(TableHeigth);
                    break;
                case "GetTableWidth":
                    msg.Execute(TableWidth);
                    break;
                case "GetLateralPresserMaximum":
                    msg.Execute(LateralPresserMaximum);
                    break;
                // Hardware features
                case "GetForwardSpeedMin1":
                    msg.Execute(ForwardSpeedMin1);
                    break;
                case "GetForwardSpeedMax1":
                    msg.Execute(ForwardSpeedMax1);
                    break;
                case "GetForwardSpeedMin2":
                    msg.Execute(ForwardSpeedMin2);
                    break;
                case "GetForwardSpeedMax2":
                    msg.Execute(ForwardSpeedMax2);
                    break;
                case "GetPreassureKlemmer":
                    msg.Execute(PreassureKlemmer);
                    break;
                case "GetPreassurePress":
                    msg.Execute(PreassurePress);
                    break;
                // Adjacent Side: eg 14mm (200mm x 400mm => 200mm x 386mm)
                case "GetAdjacentSide":
                    msg.Execute(AdjacentSide);
                    break;
                // Calibrate Mass: 1000g
                case "GetCalibrateMass":
                    msg.Execute(CalibrateMass);
                    break;
                // distance for positioning of the serrate unit's rotation axis
                case "GetRotationDistance":
                    msg.Execute(RotationDistance);
                    break;
                // beerecken
                // distance for positioning "beerecken" action, setting the stick out of rotation axis
                case "GetRotationAxisStickOut":
                    msg.Execute(RotationAxisStickOut);
                    break;
                // beerecken
                // resolution for positioning "beerecken" action, resolution of rotation axis
                case "GetRotationAxisStickOutResolution":
                    msg.Execute(RotationAxisStickOutResolution);
                    break;
                // Basic positions / correction / minimal / best
                case "GetAluSawSlot":
                    msg.Execute(AluSawSlot);
                    break;
                // 1,2mm
                case "GetAluSawCuttingCorrection":
                    msg.Execute(AluSawCuttingCorrection);
                    break;
                // 10mm
                case "GetAluSawCutMinimal":
                    msg.Execute(AluSawCutMinimal);
                    break;
                // 20mm
                case "GetAluSawCutOptimal":
                    msg.Execute(AluSawCutOptimal);
                    break;
                // linearmotorberecken
                case "GetSawBladeJutoutMaximum":
                    msg.Execute(SawBladeJutoutMaximum);
                    break;
                // minimaler Abstand zwischen Absaugung und Sägemehlkehlung
                case "GetSawBladeJutoutResolution":
                    msg.Execute(SawBladeJutoutResolution);
                    break;
                case "GetSawBladeJutoutAxisDistance":
                    msg.Execute(SawBladeJutoutAxisDistance);
                    break;
            }
        }

        /// <summary>
        ///     Get all communication.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<CommunicationConfigs> msg)
        {
            // Only the exact key "GetCommunication" is answered. Any other key on this message
            // type leaves the callback uncalled.
            if (msg.Notification == "GetCommunication")
            {
                // Hands over the object currently held in CommunicationConfigs, which may be null
                // if a null was set or loaded.
                msg.Execute(CommunicationConfigs);
            }
        }

        /// <summary>
        ///     Set all communication.
        /// </summary>
        private void OnMessage(NotificationMessage<CommunicationConfigs> msg)
        {
            if (msg.Notification == "SetCommunication")
            {
                // Replaces the whole CommunicationConfigs object instead of copying fields into
                // it. Null is accepted, and the null check in RemoveHandlers covers that case.
                CommunicationConfigs = msg.Content;
            }
        }

        /// <summary>
        ///     Get all tech data.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<TechDataConfigs> msg)
        {
            if (msg.Notification == "GetTechData")
            {
                // Returns the current TechDataConfigs object. After Cleanup, that is the object
                // RemoveHandlers disposed.
                msg.Execute(TechDataConfigs);
            }
        }

        /// <summary>
        ///     Set all tech data.
        /// </summary>
        private void OnMessage(NotificationMessage<TechDataConfigs> msg)
        {
            if (msg.Notification == "SetTechData")
            {
                // The object assigned here becomes the one RemoveHandlers detaches and disposes
                // during Cleanup, unless another load or message replaces it first.
                TechDataConfigs = msg.Content;
            }
        }

        /// <summary>
        ///     Get all table configs.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<TableConfigs> msg)
        {
            if (msg.Notification == "GetTableData")
            {
                // Key "GetTableData"; Table, not TableConfigs, is the suffix these two keys share.
                msg.Execute(TableConfigs);
            }
        }

        /// <summary>
        ///     Set all table configs.
        /// </summary>
        private void OnMessage(NotificationMessage<TableConfigs> msg)
        {
            if (msg.Notification == "SetTableData")
            {
                // A TableConfigs assigned here is disposed at Cleanup, so an object passed in by
                // message is disposed by this view model as well.
                TableConfigs = msg.Content;
            }
        }

        /// <summary>
        ///     Get all PostProcess configs.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<PostProcessConfigs> msg)
        {
            if (msg.Notification == "GetPostProcess")
            {
                // Key "GetPostProcess" answers with the current PostProcessConfigs, which may be
                // null.
                msg.Execute(PostProcessConfigs);
            }
        }

        /// <summary>
        ///     Set all PostProcess configs.
        /// </summary>
        private void OnMessage(NotificationMessage<PostProcessConfigs> msg)
        {
            if (msg.Notification == "SetPostProcess")
            {
                // Unlike the table, tech-data and saw-axis objects, a PostProcessConfigs assigned
                // here is only detached at Cleanup, never disposed.
                PostProcessConfigs = msg.Content;
            }
        }

        /// <summary>
        ///     Get all SawAxis configs.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<SawAxisConfigs> msg)
        {
            if (msg.Notification == "GetSawAxisData")
            {
                // Key "GetSawAxisData" answers with the SawAxisConfigs object that Cleanup later
                // disposes.
                msg.Execute(SawAxisConfigs);
            }
        }

        /// <summary>
        ///     Set all SawAxis configs.
        /// </summary>
        private void OnMessage(NotificationMessage<SawAxisConfigs> msg)
        {
            if (msg.Notification == "SetSawAxisData")
            {
                // Like the table and tech-data objects, whatever SawAxisConfigs holds at Cleanup
                // is disposed.
                SawAxisConfigs = msg.Content;
            }
        }

        /// <summary>
        ///     Get all MaterialSlider config.
        /// </summary>
        private void OnMessageAction(NotificationMessageAction<RangeValue<double>> msg)
        {
            if (msg.Notification == "GetMaterialSliderCalibrateRangeValue")
            {
                // The material slider calibrate range is the only RangeValue carried over
                // messages, under this single key.
                msg.Execute(MaterialSliderCalibrateRangeValue);
            }
        }

        /// <summary>
        ///     Set all MaterialSlider config.
        /// </summary>
        private void OnMessage(NotificationMessage<RangeValue<double>> msg)
        {
            if (msg.Notification == "SetMaterialSliderCalibrateRangeValue")
            {
                // Content is stored as it is. SetData later passes this object to the config
                // directly, without CloneObject.
                MaterialSliderCalibrateRangeValue = msg.Content;
            }
        }

        #endregion Message handling

        #region Configuration handling

        /// <summary>
        ///     Refresh all configurations from outside
        /// </summary>
        public void GetData(MachineConfig config)
        {
            // Copies every field of a MachineConfig into the view model. config must not be null,
            // because its first member access would throw NullReferenceException.
            // DisableNotification is raised for the whole copy and lowered only after Modified has
            // been cleared. ValidConfiguration, ConfigBtnIndex and CurrentMeasureUnitType are not
            // part of this copy.
            DisableNotification = true;

            Customer = config.Customer;
            Type = config.Type;
            MachineNr = config.MachineNr;
            YearBuild = config.YearBuild;

            // Passwords is parsed from the XML string first, and the raw string is kept in
            // ServicePassword only if parsing succeeds. On InvalidOperationException the warning
            // is logged, ServicePassword keeps its previous value, and loading carries on with the
            // remaining fields. Any other exception type propagates and ends the copy.
            try
            {
                Passwords.FromXml(config.Passwords);
                ServicePassword = config.Passwords;
            }
            catch (InvalidOperationException ioe)
            {
                // nameof(config.Passwords) gives the member name "Passwords", so the log text
                // names the field and never includes its content.
                var txt = "ReadFromXML: {0}".FormatWith(nameof(config.Passwords));
                Loggers.GetLoggerFor(typeof(MachineConfigViewModel)).Warning.Write(txt, ioe);
            }

            DemoMode = config.DemoMode;
            // Enum settings are held in MachineConfig in the form that SetData writes with
            // EnumUtil.GetDescription and are turned back into enum values here with
            // EnumUtil.GetEnumValue. The two calls must stay paired for each of the five enum
            // properties.
            BrandingType = EnumUtil.GetEnumValue<BrandingType>(config.BrandingType);
            PasswordSelType = EnumUtil.GetEnumValue<PasswordSelType>(config.PasswordSelType);
            TableHeigth = config.TableHeigth;
            TableWidth = config.TableWidth;
            LateralPresserMaximum = config.LateralPresserMaximum;
            PathMiniOptimizer = config.PathMiniOptimizer;
            PathOptimizer = config.PathOptimizer;
            PathOptimizerArchive = config.PathOptimizerArchive;
            PathOptimizerFormat = config.PathOptimizerFormat;
            PathOptimizerDone = config.PathOptimizerDone;
            PathCoWin = config.PathCoWin;
            PathCoWinData = config.PathCoWinData;
            PathLabelLayout = config.PathLabelLayout;
            WarehouseStatus = config.WarehouseStatus;
            // WarehouseDrive and MiterCuts travel only through GetData and SetData. No Set or Get
            // message in this class reaches them.
            WarehouseDrive = config.WarehouseDrive;
            WarehousePath = config.WarehousePath;
            WarehouseFilename = config.WarehouseFilename;
            SingleCutProgStatus = config.SingleCutProgStatus;
            StripeProgStatus = config.StripeProgStatus;
            FormatProgStatus = config.FormatProgStatus;
            NutProgStatus = config.NutProgStatus;
            MiterCutProgStatus = config.MiterCutProgStatus;
            CutoutsProgStatus = config.CutoutsProgStatus;
            ManualCuttingPlanStatus = config.ManualCuttingPlanStatus;
            ManualCuttingPlanExtensionStatus = config.ManualCuttingPlanExtensionStatus;
            OptimizeStatus = config.OptimizeStatus;
            CuttingPlanStatus = config.CuttingPlanStatus;
            IntelligentStripeStackingStatus = config.IntelligentStripeStackingStatus;
            AutomaticTurnTableStatus = config.AutomaticTurnTableStatus;
            AutomaticPlanProcess = config.AutomaticPlanProcess;
            ChippingAvailable = config.ChippingAvailable;
            TensionfreeImersionAvailable = config.TensionfreeImersionAvailable;
            BarcodeScannerAvailable = config.BarcodeScannerAvailable;
            LabelPrintStatus = config.LabelPrintStatus;
            CalibrateStatus = config.CalibrateStatus;
            CalibrateScoringUnitStatus = config.CalibrateScoringUnitStatus;
            PostformingStatus = config.PostformingStatus;
            MaintenanceStatus = config.MaintenanceStatus;
            StatisticStatus = config.StatisticStatus;
            DiagnoseStatus = config.DiagnoseStatus;
            TechDatabaseStatus = config.TechDatabaseStatus;
            VacuumFeedStatus = config.VacuumFeedStatus;
            VacuumFeedPlaceCount = config.VacuumFeedPlaceCount;
            LiftingTableStatus = config.LiftingTableStatus;
            LiftingTableAlignmentCrosswise = config.LiftingTableAlignmentCrosswise;
            RobotFeedStatus = config.RobotFeedStatus;
            ManuelFeedStatus = config.ManuelFeedStatus;
            MultiFeedStatus = config.MultiFeedStatus;
            SoftkeysConfiguration = config.SoftkeysConfiguration;
            HardwareConfiguration = config.HardwareConfiguration;
            BtnAutoTrimming = config.BtnAutoTrimming;
            MiterCuts = config.MiterCuts;
            SawbladeOverhangType = config.SawbladeOverhangType;
            RotationAxisStickOut = config.RotationAxisStickOut;
            RotationAxisStickOutResolution = config.RotationAxisStickOutResolution;
            ActivateScoring = config.ActivateScoring;
            AdjacentSide = config.AdjacentSide;
            CalibrateMass = config.CalibrateMass;
            RotationDistance = config.RotationDistance;
            InsertRabbet = config.InsertRabbet;
            CoWinReportComponent = config.CoWinReportComponent;
            CoWinReportRemainderComponent = config.CoWinReportRemainderComponent;
            CoWinReportRemainderStripe = config.CoWinReportRemainderStripe;
            TrimmingLimit = config.TrimmingLimit;
            SawBladeDeviationActivate = config.SawBladeDeviationActivate;
            SawBladeDeviationValue = config.SawBladeDeviationValue;
            SawBladeJutoutMaximum = config.SawBladeJutoutMaximum;
            SawBladeJutoutResolution = config.SawBladeJutoutResolution;
            SawBladeJutoutAxisDistance = config.SawBladeJutoutAxisDistance;
            MaterialSliderMinus = config.MaterialSliderMinus;
            SawCurrentRated = config.SawCurrentRated;
            SawCurrentOverload = config.SawCurrentOverload;
            SawRevolutionMin = config.SawRevolutionMin;
            SawRevolutionMax = config.SawRevolutionMax;
            ForwardSpeed = config.ForwardSpeed;
            ForwardSpeedMin1 = config.ForwardSpeedMin1;
            ForwardSpeedMax1 = config.ForwardSpeedMax1;
            ForwardSpeedMin2 = config.ForwardSpeedMin2;
            ForwardSpeedMax2 = config.ForwardSpeedMax2;
            PreassureKlemmer = config.PreassureKlemmer;
            PreassurePress = config.PreassurePress;
            ScoringRevolutionMin = config.ScoringRevolutionMin;
            ScoringRevolutionMax = config.ScoringRevolutionMax;
            ControllerType = config.ControllerType;
            TensionCutOut = config.TensionCutOut;
            CuttingLengthMax = config.CuttingLengthMax;
            KlemmerLength = config.KlemmerLength;
            KlemmerWidth = config.KlemmerWidth;
            Klemmer1 = config.Klemmer1;
            Klemmer2 = config.Klemmer2;
            Klemmer3 = config.Klemmer3;
            Klemmer4 = config.Klemmer4;
            Klemmer5 = config.Klemmer5;
            Klemmer6 = config.Klemmer6;
            Klemmer7 = config.Klemmer7;
            Klemmer8 = config.Klemmer8;
            Klemmer9 = config.Klemmer9;
            Klemmer10 = config.Klemmer10;
            Klemmer11 = config.Klemmer11;
            Klemmer12 = config.Klemmer12;
            Klemmer13 = config.Klemmer13;
            Klemmer14 = config.Klemmer14;
            Klemmer15 = config.Klemmer15;
            ActivateAluSaw = config.ActivateAluSaw;
            AluSawType = config.AluSawType;
            AluSawDistance = config.AluSawDistance;
            AluSawSlot = config.AluSawSlot;
            AluSawCuttingCorrection = config.AluSawCuttingCorrection;
            AluSawCutMinimal = config.AluSawCutMinimal;
            AluSawCutOptimal = config.AluSawCutOptimal;
            AluSawStartBanLong = config.AluSawStartBanLong;
            AluSawStartBanShort = config.AluSawStartBanShort;
            AluSawNoCut = config.AluSawNoCut;
            // The range value is taken straight from config, and so are the five sub-config
            // objects at the end of this method.
            MaterialSliderCalibrateRangeValue = config.MaterialSliderCalibrateRangeValue;
            SawCarriageDirectionRightLeft = config.SawCarriageDirectionRightLeft;
            CalculateStatisticData = config.CalculateStatisticData;
            PrinterType = EnumUtil.GetEnumValue<PrinterType>(config.PrinterType);
            SawBladeJutoutType = EnumUtil.GetEnumValue<SawBladeJutoutType>(config.SawBladeJutoutType);
            SawBladeType = EnumUtil.GetEnumValue<SawBladeType>(config.SawBladeType);
            // The sub-configurations are assigned after all scalar fields. From here on they are
            // the objects that RemoveHandlers detaches at Cleanup.
            CommunicationConfigs = config.CommunicationConfigs;
            TechDataConfigs = config.TechDataConfigs;
            TableConfigs = config.TableConfigs;
            PostProcessConfigs = config.PostProcessConfigs;
            SawAxisConfigs = config.SawAxisConfigs;
            // Cleared after all assignments so that the loaded state is the baseline. The Save
            // command stays disabled until Modified becomes true again, whatever the setters above
            // did to it.
            Modified = false;

            DisableNotification = false;
        }

        /// <summary>
        ///     Write all configurations outside
        /// </summary>
        public void SetData(MachineConfig config)
        {
            // Writes every view-model value into the given MachineConfig field by field, the
            // reverse of GetData. Passwords, the enums and the sub-configs are transformed on the
            // way out. It does not touch Modified, and Save clears that after the write. config
            // must not be null.
            config.Customer = Customer;
            config.Type = Type;
            config.MachineNr = MachineNr;
            config.YearBuild = YearBuild;
            // ServicePassword is rebuilt from the parsed Passwords object before it is stored, so
            // saving also changes this view model's ServicePassword.
            ServicePassword = Passwords.ToXml();
            config.Passwords = ServicePassword;
            config.DemoMode = DemoMode;
            // Enums go out through EnumUtil.GetDescription, the counterpart of GetEnumValue in
            // GetData, so a loaded file reads back the values that were saved.
            config.BrandingType = EnumUtil.GetDescription(BrandingType);
            config.PasswordSelType = EnumUtil.GetDescription(PasswordSelType);
            config.TableHeigth = TableHeigth;
            config.TableWidth = TableWidth;
            config.LateralPresserMaximum = LateralPresserMaximum;
            config.PathMiniOptimizer = PathMiniOptimizer;
            config.PathOptimizer = PathOptimizer;
            config.PathOptimizerArchive = PathOptimizerArchive;
            config.PathOptimizerFormat = PathOptimizerFormat;
            config.PathOptimizerDone = PathOptimizerDone;
            config.PathCoWin = PathCoWin;
            config.PathCoWinData = PathCoWinData;
            config.PathLabelLayout = PathLabelLayout;
            config.WarehouseStatus = WarehouseStatus;
            config.WarehouseDrive = WarehouseDrive;
            config.WarehousePath = WarehousePath;
            config.WarehouseFilename = WarehouseFilename;
            config.SingleCutProgStatus = SingleCutProgStatus;
            config.StripeProgStatus = StripeProgStatus;
            config.FormatProgStatus = FormatProgStatus;
            config.NutProgStatus = NutProgStatus;
            config.MiterCutProgStatus = MiterCutProgStatus;
            config.CutoutsProgStatus = CutoutsProgStatus;
            config.ManualCuttingPlanStatus = ManualCuttingPlanStatus;
            config.ManualCuttingPlanExtensionStatus = ManualCuttingPlanExtensionStatus;
            config.OptimizeStatus = OptimizeStatus;
            config.CuttingPlanStatus = CuttingPlanStatus;
            config.IntelligentStripeStackingStatus = IntelligentStripeStackingStatus;
            config.AutomaticTurnTableStatus = AutomaticTurnTableStatus;
            config.AutomaticPlanProcess = AutomaticPlanProcess;
            config.ChippingAvailable = ChippingAvailable;
            config.TensionfreeImersionAvailable = TensionfreeImersionAvailable;
            config.BarcodeScannerAvailable = BarcodeScannerAvailable;
            config.LabelPrintStatus = LabelPrintStatus;
            config.CalibrateStatus = CalibrateStatus;
            config.CalibrateScoringUnitStatus = CalibrateScoringUnitStatus;
            config.PostformingStatus = PostformingStatus;
            config.MaintenanceStatus = MaintenanceStatus;
            config.StatisticStatus = StatisticStatus;
            config.DiagnoseStatus = DiagnoseStatus;
            config.TechDatabaseStatus = TechDatabaseStatus;
            config.VacuumFeedStatus = VacuumFeedStatus;
            config.VacuumFeedPlaceCount = VacuumFeedPlaceCount;
            config.LiftingTableStatus = LiftingTableStatus;
            config.LiftingTableAlignmentCrosswise = LiftingTableAlignmentCrosswise;
            config.RobotFeedStatus = RobotFeedStatus;
            config.ManuelFeedStatus = ManuelFeedStatus;
            config.MultiFeedStatus = MultiFeedStatus;
            config.SoftkeysConfiguration = SoftkeysConfiguration;
            config.HardwareConfiguration = HardwareConfiguration;
            config.BtnAutoTrimming = BtnAutoTrimming;
            config.MiterCuts = MiterCuts;
            config.SawbladeOverhangType = SawbladeOverhangType;
            config.RotationAxisStickOut = RotationAxisStickOut;
            config.RotationAxisStickOutResolution = RotationAxisStickOutResolution;
            config.ActivateScoring = ActivateScoring;
            config.AdjacentSide = AdjacentSide;
            config.CalibrateMass = CalibrateMass;
            config.RotationDistance = RotationDistance;
            config.InsertRabbet = InsertRabbet;
            config.CoWinReportComponent = CoWinReportComponent;
            config.CoWinReportRemainderComponent = CoWinReportRemainderComponent;
            config.CoWinReportRemainderStripe = CoWinReportRemainderStripe;
            config.TrimmingLimit = TrimmingLimit;
            config.SawBladeDeviationActivate = SawBladeDeviationActivate;
            config.SawBladeDeviationValue = SawBladeDeviationValue;
            config.SawBladeJutoutMaximum = SawBladeJutoutMaximum;
            config.SawBladeJutoutAxisDistance = SawBladeJutoutAxisDistance;
            config.SawBladeJutoutResolution = SawBladeJutoutResolution;
            config.MaterialSliderMinus = MaterialSliderMinus;
            config.SawCurrentRated = SawCurrentRated;
            config.SawCurrentOverload = SawCurrentOverload;
            config.SawRevolutionMin = SawRevolutionMin;
            config.SawRevolutionMax = SawRevolutionMax;
            config.ForwardSpeed = ForwardSpeed;
            config.ForwardSpeedMin1 = ForwardSpeedMin1;
            config.ForwardSpeedMax1 = ForwardSpeedMax1;
            config.ForwardSpeedMin2 = ForwardSpeedMin2;
            config.ForwardSpeedMax2 = ForwardSpeedMax2;
            config.PreassureKlemmer = PreassureKlemmer;
            config.PreassurePress = PreassurePress;
            config.ScoringRevolutionMin = ScoringRevolutionMin;
            config.ScoringRevolutionMax = ScoringRevolutionMax;
            config.ControllerType = ControllerType;
            config.TensionCutOut = TensionCutOut;
            config.CuttingLengthMax = CuttingLengthMax;
            config.KlemmerLength = KlemmerLength;
            config.KlemmerWidth = KlemmerWidth;
            config.Klemmer1 = Klemmer1;
            config.Klemmer2 = Klemmer2;
            config.Klemmer3 = Klemmer3;
            config.Klemmer4 = Klemmer4;
            config.Klemmer5 = Klemmer5;
            config.Klemmer6 = Klemmer6;
            config.Klemmer7 = Klemmer7;
            config.Klemmer8 = Klemmer8;
            config.Klemmer9 = Klemmer9;
            config.Klemmer10 = Klemmer10;
            config.Klemmer11 = Klemmer11;
            config.Klemmer12 = Klemmer12;
            config.Klemmer13 = Klemmer13;
            config.Klemmer14 = Klemmer14;
            config.Klemmer15 = Klemmer15;
            config.ActivateAluSaw = ActivateAluSaw;
            config.AluSawType = AluSawType;
            config.AluSawDistance = AluSawDistance;
            config.AluSawSlot = AluSawSlot;
            config.AluSawCuttingCorrection = AluSawCuttingCorrection;
            config.AluSawCutMinimal = AluSawCutMinimal;
            config.AluSawCutOptimal = AluSawCutOptimal;
            config.AluSawStartBanLong = AluSawStartBanLong;
            config.AluSawStartBanShort = AluSawStartBanShort;
            config.AluSawNoCut = AluSawNoCut;
            // The range value is assigned as it is, unlike the five config objects below.
            config.MaterialSliderCalibrateRangeValue = MaterialSliderCalibrateRangeValue;
            config.SawCarriageDirectionRightLeft = SawCarriageDirectionRightLeft;
            config.CalculateStatisticData = CalculateStatisticData;
            config.PrinterType = EnumUtil.GetDescription(PrinterType);
            config.SawBladeJutoutType = EnumUtil.GetDescription(SawBladeJutoutType);
            config.SawBladeType = EnumUtil.GetDescription(SawBladeType);
            // Each sub-configuration passes through the CloneObject extension before it is stored
            // in config, whereas GetData takes them over by plain assignment.
            config.CommunicationConfigs = CommunicationConfigs.CloneObject();
            config.TechDataConfigs = TechDataConfigs.CloneObject();
            config.TableConfigs = TableConfigs.CloneObject();
            config.PostProcessConfigs = PostProcessConfigs.CloneObject();
            config.SawAxisConfigs = SawAxisConfigs.CloneObject();
        }
        #endregion Configuration handling

        #region File handling

        // The object with all the settings
        private readonly MachineConfigFileHandler _configFile = new MachineConfigFileHandler();

        /// <summary>
        /// The constructor is empty. C# runs field initializers before the base constructor, so
        /// _configFile already exists during any virtual call the base constructor makes into this
        /// class.
        /// </summary>
        public MachineConfigViewModel()
        {
        }

        /// <summary>
        ///     Loads the config file.
        /// </summary>
        protected virtual void Load()
        {
            // Load our settings
            MachineConfigFile cfg = _configFile.Load();

            // Refresh with new values
            GetData(cfg.FileContent);
        }

        /// <summary>
        ///     Saves the config file.
        /// </summary>
        protected virtual void Save()
        {
            // Create an instance of the settings class
            var cfg = new MachineConfigFile();

            // Read in current values
            SetData(cfg.FileContent);

            // Save them.
            _configFile.Save(cfg);
            // Cleared only after the handler's Save call returns. If that call throws, the
            // exception propagates, Modified stays true, and the Save command stays available for
            // another try.
            Modified = false;
        }

        #endregion File handling
    }
}
