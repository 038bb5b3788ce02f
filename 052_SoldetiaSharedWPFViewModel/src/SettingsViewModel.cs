/*
 * Keeps the application's persisted settings in one view model and shares them with the rest of
 * the program through the MVVM Light default messenger instead of direct references. A sender
 * changes a value with a NotificationMessage<T> whose "Set" notification string names the target
 * property. A reader gets one with a NotificationMessageAction<T> whose "Get" string picks the
 * property handed to its callback. On construction, and again on a "LoadSettings" command,
 * LoadSettings reads the settings files, broadcasts the loaded values and copies them into the
 * properties through GetSettings. A "SaveSettings" or "NotifyShutdown" command runs the reverse
 * path, with SetSettings filling a fresh SettingsFile that is then written out.
 */
namespace Soldetia.Shared.WPF.ViewModel
{
    using Soldetia.Shared.WPF.Lib;
    using System.Windows;
    using Soldetia.Shared.WPF.Lib.FileHandler;
    using GalaSoft.MvvmLight.Messaging;
    using Soldetia.Shared.Common.Extensions;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.UIService.Interface;
    using Soldetia.Shared.WPF.Localization;
    using Soldetia.Shared.WPF.Lib.Settings;

    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// </summary>
    /// <remarks>
    /// See http://www.galasoft.ch/mvvm
    /// </remarks>
    public class SettingsViewModel : SettingsPropertiesViewModel
    {
        #region Properties

        #endregion

        #region Methods

        /// <summary>
        /// Adds this instance as a recipient on the process-wide Messenger.Default for every
        /// message type it handles, after the base class's own registrations. With the Register
        /// overload used here, derived message types are not received, so a message only arrives if
        /// its runtime type matches one of these exactly. For example
        /// NotificationMessage&lt;double&gt; is handled but NotificationMessage&lt;float&gt; is
        /// not, and each new value type needs its own line. Each registration here wants a matching
        /// Unregister in Cleanup, or the messenger keeps routing messages to this instance after
        /// cleanup.
        /// </summary>
        protected override void RegisterMessages()
        {
            // The base registrations run first and this override only adds to them, so dropping
            // the call would silence whatever the base class listens for.
            base.RegisterMessages();

            #region NotificationMessage

            // The untyped NotificationMessage carries only a notification string; OnMessageCommand
            // treats three of those strings as save and load commands and ignores every other
            // string.
            Messenger.Default.Register<NotificationMessage>(this, OnMessageCommand);

            //Localization
            Messenger.Default.Register<NotificationMessage<string>>(this, OnMessage);
            // These are the Set registrations, starting with the string one just above: each value
            // type has its own OnMessage overload, chosen by the compiler from the generic
            // argument, and each overload matches the notification string against the properties
            // of that type.
            Messenger.Default.Register<NotificationMessage<bool>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<int>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<double>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<PrintJobSetupParam>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<LabelPrinterOptionSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<ConnectionSettings>>(this, OnMessage);
            // MaintenanceSettings, TechDataSettings and the other whole-section types below are
            // set as complete values; no handler here updates a single field inside them.
            Messenger.Default.Register<NotificationMessage<MaintenanceSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<TechDataSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<MiterCutSettings>>(this, OnMessage);
            // One registration covers the overview, detail and vacuum layouts because they share
            // the LayoutSettings type; the notification string alone chooses which property is
            // set.
            Messenger.Default.Register<NotificationMessage<LayoutSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<FeedSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<PostformingDataSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<SawAxisDataSettings>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage<FeedDataSettings>>(this, OnMessage);

            #endregion
            #region NotificationMessageAction

            // These are the Get registrations: a NotificationMessageAction<T> carries a callback,
            // and the matching OnMessageAction overload passes the current value of the requested
            // property to it. Messenger.Send runs the handlers synchronously, so the caller's
            // callback has already run by the time Send returns.
            Messenger.Default.Register<NotificationMessageAction<string>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<bool>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<int>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<double>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<PrintJobSetupParam>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<LabelPrinterOptionSettings>>(this, OnMessageAction);
            // MeasureUnit has a Get registration but no NotificationMessage<MeasureUnit>
            // registration above, so this class offers no message that changes CurrentMeasureUnit.
            Messenger.Default.Register<NotificationMessageAction<MeasureUnit>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<ConnectionSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<MaintenanceSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<TechDataSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<MiterCutSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<LayoutSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<FeedSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<PostformingDataSettings>>(this, OnMessageAction);
            Messenger.Default.Register<NotificationMessageAction<SawAxisDataSettings>>(this, OnMessageAction);
            // Each Get type has exactly one OnMessageAction overload, picked by the compiler from
            // the message's generic argument, and FeedDataSettings is the last of them.
            Messenger.Default.Register<NotificationMessageAction<FeedDataSettings>>(this, OnMessageAction);

            #endregion
        }

        /// <summary>
        /// Detaches this instance's handlers from Messenger.Default and then runs the base cleanup.
        /// Each Unregister pairs with a Register in RegisterMessages by message type and handler; a
        /// call for a type that was never registered finds nothing and does nothing.
        /// </summary>
        public override void Cleanup()
        {
            #region NotificationMessage

            Messenger.Default.Unregister<NotificationMessage>(this, OnMessageCommand);

            //Localization
            Messenger.Default.Unregister<NotificationMessage<string>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<bool>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<int>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<double>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<PrintJobSetupParam>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<LabelPrinterOptionSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<ConnectionSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<MaintenanceSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<TechDataSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<MiterCutSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<LayoutSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<PostformingDataSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<FeedSettings>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage<SawAxisDataSettings>>(this, OnMessage);

            #endregion
            #region NotificationMessageAction

            // The Get registrations are removed in the same grouping they were added in, each with
            // the OnMessageAction overload for its type.
            Messenger.Default.Unregister<NotificationMessageAction<string>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<bool>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<int>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<double>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<PrintJobSetupParam>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<LabelPrinterOptionSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<MeasureUnit>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<ConnectionSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<MaintenanceSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<TechDataSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<MiterCutSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<LayoutSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<PostformingDataSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<FeedSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<SawAxisDataSettings>>(this, OnMessageAction);
            Messenger.Default.Unregister<NotificationMessageAction<FeedDataSettings>>(this, OnMessageAction);

            #endregion

            // The base cleanup runs last, after this class has detached its own handlers, which
            // mirrors RegisterMessages, where the base runs first.
            base.Cleanup();
        }

        /// <summary>
        /// Runs the base initialisation and then reads the culture list of the shared Localization
        /// instance once.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // The discard assignment evaluates the CultureNames getter only for whatever it does
            // when read; the value itself is dropped, and without this line that evaluation would
            // wait for the next reader of the property.
            _ = Soldetia.Shared.WPF.Localization.Localization.Instance.CultureNames;
        }

        #region NotifyMessage

        #region NotifyMessageAction

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<string> msg)
        {            
            #region Localization

            // Answers string Get requests by comparing msg.Notification with each known name in
            // turn, using C#'s ordinal, case-sensitive string equality, and invoking the callback
            // with the matching property; the first match returns. A notification that matches
            // none, such as "getBackupPath" in lower case, falls through and the callback is never
            // invoked. A caller that fills a variable inside the callback then keeps that
            // variable's previous value.
            if (msg.Notification == "GetBackupPath")
            {
                msg.Execute(BackupPath);
                return;
            }
            // GetIpAddress returns the IpAddress property, which GetSettings fills from
            // ConnectionSettings.IPAddress in the loaded file.
            if (msg.Notification == "GetIpAddress")
            {
                msg.Execute(IpAddress);
                return;
            }
            // CultureName is the value GetSettings loads from LanguageSettings.CultureName and
            // SetSettings writes back, so a caller sees the last loaded or last Set value, which
            // need not match what is on disk yet.
            if (msg.Notification == "GetCurrentCultureName")
            {
                msg.Execute(CultureName);
                return;
            }
            // PlanProcessFilePathName persists in PlanProcessSettings; it is the first of many
            // file path requests answered from this one chain.
            if (msg.Notification == "GetPlanProcessFilePathName")
            {
                msg.Execute(PlanProcessFilePathName);
                return;
            }
            if (msg.Notification == "GetPlanProcessProgSettingsLabelFilePathName")
            {
                msg.Execute(PlanProcessProgSettingsLabelFilePathName);
                return;
            }
            // ScoringUnitInfoFilePathName persists in ParamSettings, not in one of the program
            // sections that hold the other path names.
            if (msg.Notification == "GetScoringUnitInfoFilePathName")
            {
                msg.Execute(ScoringUnitInfoFilePathName);
                return;
            }
            // SelectedComponentInfo is kept as a string and persisted in PlanProcessSettings
            // alongside the plan process file paths.
            if (msg.Notification == "GetSelectedComponentInfo")
            {
                msg.Execute(SelectedComponentInfo);
                return;
            }
            // The request string says SingleProgSettingsLabelFilePathName while the property is
            // SingleProgLabelFilePathName, which is stored as SingleCutSettings.LabelFilePathName.
            if (msg.Notification == "GetSingleProgSettingsLabelFilePathName")
            {
                msg.Execute(SingleProgLabelFilePathName);
                return;
            }
            // Strip list and label paths map to StripSettings.StripProgListFilePathName and
            // StripSettings.LabelFilePathName in the settings file.
            if (msg.Notification == "GetStripProgListFilePathName")
            {
                msg.Execute(StripProgListFilePathName);
                return;
            }
            if (msg.Notification == "GetStripProgSettingsLabelFilePathName")
            {
                msg.Execute(StripProgLabelFilePathName);
                return;
            }
            // Both rabbet requests map to differently named properties; the list path comes from
            // NutProgListFilePathName, which SetSettings writes to
            // RabbetSettings.NutProgListFilePathName.
            if (msg.Notification == "GetRabbetProgListFilePathName")
            {
                msg.Execute(NutProgListFilePathName);
                return;
            }
            if (msg.Notification == "GetRabbetProgSettingsLabelFilePathName")
            {
                msg.Execute(RabbetProgLabelFilePathName);
                return;
            }
            // The format requests cover three paths, the list, settings and label files, which
            // FormatSettings keeps as ListFilePathName, FilePathName and LabelFilePathName.
            if (msg.Notification == "GetFormatProgListFilePathName")
            {
                msg.Execute(FormatProgListFilePathName);
                return;
            }
            if (msg.Notification == "GetFormatProgSettingsFilePathName")
            {
                msg.Execute(FormatProgSettingsFilePathName);
                return;
            }
            if (msg.Notification == "GetFormatProgSettingsLabelFilePathName")
            {
                msg.Execute(FormatProgSettingsLabelFilePathName);
                return;
            }
            // LabelPrinterListFilePathName persists in LabelPrinterSettings together with the
            // remainder path answered next.
            if (msg.Notification == "GetLabelPrinterListFilePathName")
            {
                msg.Execute(LabelPrinterListFilePathName);
                return;
            }
            // The request string GetRemainderLabelFilePathName returns
            // LabelPrinterRemainderFilePathName, saved in LabelPrinterSettings next to the list
            // path.
            if (msg.Notification == "GetRemainderLabelFilePathName")
            {
                msg.Execute(LabelPrinterRemainderFilePathName);
                return;
            }
            // OptimizeFilePathName is stored under ManuelCuttingPlanSettings.FilePathName in the
            // settings file, not under a section named after the property.
            if (msg.Notification == "GetOptimizeFilePathName")
            {
                msg.Execute(OptimizeFilePathName);
                return;
            }
            // SydevanFilePathName is kept in PlanProcessSettings, paired with the
            // FromSydevanPlansBool flag that the bool handler answers.
            if (msg.Notification == "GetSydevanFilePathName")
            {
                msg.Execute(SydevanFilePathName);
                return;
            }
            // TransferFilePathName can be read and set by message, but GetSettings and SetSettings
            // map it to no file field, so its value lives only in this instance.
            if (msg.Notification == "GetTransferFilePathName")
            {
                msg.Execute(TransferFilePathName);
                return;
            }
            // PrinterFilePathName persists under GuiSettings rather than LabelPrinterSettings.
            if (msg.Notification == "GetPrinterFilePathName")
            {
                msg.Execute(PrinterFilePathName);
                return;
            }
            // The five plan process folders and the delimiter persist in PlanProcessSettings under
            // the same names as the properties.
            if (msg.Notification == "GetPlanProcessFileOriginalFolder")
            {
                msg.Execute(PlanProcessFileOriginalFolder);
                return;
            }
            if (msg.Notification == "GetPlanProcessFileWorkingFolder")
            {
                msg.Execute(PlanProcessFileWorkingFolder);
                return;
            }
            if (msg.Notification == "GetPlanProcessFileFinishedFolder")
            {
                msg.Execute(PlanProcessFileFinishedFolder);
                return;
            }
            if (msg.Notification == "GetPlanProcessFileTransferFolder")
            {
                msg.Execute(PlanProcessFileTransferFolder);
                return;
            }
            if (msg.Notification == "GetPlanProcessFileScannerFolder")
            {
                msg.Execute(PlanProcessFileScannerFolder);
                return;
            }
            // The delimiter is handed out as a string, so a caller that splits on it receives
            // whatever text was loaded or set; this handler checks neither its length nor its
            // content.
            if (msg.Notification == "GetPlanProcessFileDelimiter")
            {
                msg.Execute(PlanProcessFileDelimiter);
                return;
            }
            // CurrentMaterial and CurrentPostforming are kept as strings in ParamSettings, next to
            // the TechDataSelection and PostformingDataSelection flags that the bool handler
            // answers.
            if (msg.Notification == "GetCurrentMaterial")
            {
                msg.Execute(CurrentMaterial);
                return;
            }
            if (msg.Notification == "GetCurrentPostforming")
            {
                msg.Execute(CurrentPostforming);
                return;
            }
            // The cutouts settings and label paths persist in CutoutsSettings as FilePathName and
            // LabelFilePathName.
            if (msg.Notification == "GetCutoutsProgSettingsFilePathName")
            {
                msg.Execute(CutoutsProgSettingsFilePathName);
                return;
            }
            if (msg.Notification == "GetCutoutsProgSettingsLabelFilePathName")
            {
                msg.Execute(CutoutsProgSettingsLabelFilePathName);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<bool> msg)
        {
            #region Localization

            // Answers bool Get requests the same way as the string overload: exact string
            // comparison in sequence, the first match invokes the callback and returns, and an
            // unknown name leaves the callback uncalled. A caller that presets its result to false
            // therefore cannot tell a misspelt request from a stored false.
            if (msg.Notification == "GetCuttingHeightController")
            {
                msg.Execute(CuttingHeightController);
                return;
            }
            // UnitIsMillimeter is loaded from and saved to ParamSettings like the other flags;
            // this handler only reports it and converts none of the double values answered by the
            // double handler.
            if (msg.Notification == "GetUnitIsMillimeter")
            {
                msg.Execute(UnitIsMillimeter);
                return;
            }
            // CutPlansSetZeroPoint and CutPlansRemainingPieceBack persist in ParamSettings under
            // the same names.
            if (msg.Notification == "GetCutPlansSetZeroPoint")
            {
                msg.Execute(CutPlansSetZeroPoint);
                return;
            }
            if (msg.Notification == "GetCutPlansRemainingPieceBack")
            {
                msg.Execute(CutPlansRemainingPieceBack);
                return;
            }
            if (msg.Notification == "GetNotConfirm")
            {
                msg.Execute(NotConfirm);
                return;
            }
            // PrinterEnable, OptimizerEnable and PrintingTest are all ParamSettings flags, and
            // each request returns only its own flag.
            if (msg.Notification == "GetPrinterEnable")
            {
                msg.Execute(PrinterEnable);
                return;
            }
            if (msg.Notification == "GetOptimizerEnable")
            {
                msg.Execute(OptimizerEnable);
                return;
            }
            // The two processing-order values are plain booleans in ParamSettings, loaded, saved
            // and broadcast like the other flags.
            if (msg.Notification == "GetOrderOfStripProcessing")
            {
                msg.Execute(OrderOfStripProcessing);
                return;
            }
            if (msg.Notification == "GetOrderOfCrossheadProcessing")
            {
                msg.Execute(OrderOfCrossheadProcessing);
                return;
            }
            if (msg.Notification == "GetShowSizer")
            {
                msg.Execute(ShowSizer);
                return;
            }
            // AbsoluteMeasure belongs to SingleCutSettings, while LeftOverInFront, answered next,
            // belongs to StripSettings.
            if (msg.Notification == "GetAbsoluteMeasure")
            {
                msg.Execute(AbsoluteMeasure);
                return;
            }
            if (msg.Notification == "GetLeftOverInFront")
            {
                msg.Execute(LeftOverInFront);
                return;
            }
            // The four FormatProg flags map to FormatSettings fields without the FormatProg
            // prefix, for example ManuelInput and IsLengthSelected.
            if (msg.Notification == "GetFormatProgManuelInput")
            {
                msg.Execute(FormatProgManuelInput);
                return;
            }
            if (msg.Notification == "GetFormatProgVeneerLengthPosition")
            {
                msg.Execute(FormatProgVeneerLengthPosition);
                return;
            }
            if (msg.Notification == "GetFormatProgVeneerWidthPosition")
            {
                msg.Execute(FormatProgVeneerWidthPosition);
                return;
            }
            if (msg.Notification == "GetPrintingTest")
            {
                msg.Execute(PrintingTest);
                return;
            }
            if (msg.Notification == "GetFormatProgIsLengthSelected")
            {
                msg.Execute(FormatProgIsLengthSelected);
                return;
            }
            // StripeStacking, TrimAfterCut and NotePlateSize persist in PlanProcessSettings, not
            // in ParamSettings.
            if (msg.Notification == "GetStripeStacking")
            {
                msg.Execute(StripeStacking);
                return;
            }
            if (msg.Notification == "GetTrimAfterCut")
            {
                msg.Execute(TrimAfterCut);
                return;
            }
            if (msg.Notification == "GetNotePlateSize")
            {
                msg.Execute(NotePlateSize);
                return;
            }
            // AutomaticJumpToNextPlan is stored in ParamSettings, not in PlanProcessSettings.
            if (msg.Notification == "GetAutomaticJumpToNextPlan")
            {
                msg.Execute(AutomaticJumpToNextPlan);
                return;
            }
            // FromManualCuttingPlansBool, FromTransferPlansBool and FromSydevanPlansBool are three
            // independent flags; nothing in this class keeps them mutually exclusive, so more than
            // one can be true at once.
            if (msg.Notification == "GetFromManualCuttingPlansBool")
            {
                msg.Execute(FromManualCuttingPlansBool);
                return;
            }
            if (msg.Notification == "GetFromTransferPlansBool")
            {
                msg.Execute(FromTransferPlansBool);
                return;
            }
            if (msg.Notification == "GetFromSydevanPlansBool")
            {
                msg.Execute(FromSydevanPlansBool);
                return;
            }
            // TechDataSelection maps to the ParamSettings field spelt TechdataSelection, so a
            // search for either spelling alone misses half the uses.
            if (msg.Notification == "GetTechDataSelection")
            {
                msg.Execute(TechDataSelection);
                return;
            }
            if (msg.Notification == "GetPostformingDataSelection")
            {
                msg.Execute(PostformingDataSelection);
                return;
            }
            // CutoutsProgIsLengthSelected persists as CutoutsSettings.IsLengthSelected, separate
            // from the format program's own IsLengthSelected.
            if (msg.Notification == "GetCutoutsProgIsLengthSelected")
            {
                msg.Execute(CutoutsProgIsLengthSelected);
                return;
            }
            if (msg.Notification == "GetChippingEnabled")
            {
                msg.Execute(ChippingEnabled);
                return;
            }
            // TensionfreeType is a boolean here; it is loaded, saved and broadcast with
            // MaxRestTensionfree and the other tension-free values in ParamSettings.
            if (msg.Notification == "GetTensionfreeType")
            {
                msg.Execute(TensionfreeType);
                return;
            }
            if (msg.Notification == "GetPlanCopyEnable")
            {
                msg.Execute(PlanCopyEnable);
                return;
            }
            // LoadSettings raises DefaultValuesLoaded when the loaded result reports IsDefault.
            // The bool Set handler has no string for it, so within this class only LoadSettings
            // assigns it.
            if (msg.Notification == "GetDefaultValuesLoaded")
            {
                msg.Execute(DefaultValuesLoaded);
                return;
            }
            // WasteShreddingActive, ForceTrimming and ResetTechDataToManual are the last
            // ParamSettings flags GetSettings reads.
            if (msg.Notification == "GetWasteShreddingActive")
            {
                msg.Execute(WasteShreddingActive);
                return;
            }
            if (msg.Notification == "GetForceTrimming")
            {
                msg.Execute(ForceTrimming);
                return;
            }
            if (msg.Notification == "GetResetTechDataToManual")
            {
                msg.Execute(ResetTechDataToManual);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<int> msg)
        {
            #region Localization

            // Answers int Get requests with the same first-match string chain; GetIpPort returns
            // Port, which GetSettings copies from ConnectionSettings.Port.
            if (msg.Notification == "GetIpPort")
            {
                msg.Execute(Port);
                return;
            }
            // ListTypeSelectIndex persists in GuiSettings and PlanIndex in PlanProcessSettings;
            // this handler checks neither against any list.
            if (msg.Notification == "GetListTypeSelectIndex")
            {
                msg.Execute(ListTypeSelectIndex);
                return;
            }
            if (msg.Notification == "GetPlanIndex")
            {
                msg.Execute(PlanIndex);
                return;
            }
            // LabelPrintCount and LabelPrintTime are enum-typed, as the casts in the int Set
            // handler show; SetSettings and GetSettings persist them through EnumUtil helpers
            // rather than as plain numbers.
            if (msg.Notification == "GetLabelPrintCount")
            {
                msg.Execute(LabelPrintCount);
                return;
            }
            if (msg.Notification == "GetLablePrintTime")
            {
                msg.Execute(LabelPrintTime);
                return;
            }
            // ToasterDelay is an int kept in ParamSettings; this code does not fix its unit.
            if (msg.Notification == "GetToasterDelay")
            {
                msg.Execute(ToasterDelay);
                return;
            }
            // ShowErrorMsgType is held as an int, and GetSettings and SetSettings cast it to and
            // from the ShowErrorType enum, so the number returned here is that enum's underlying
            // value.
            if (msg.Notification == "GetShowErrorMsgType")
            {
                msg.Execute(ShowErrorMsgType);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<double> msg)
        {
            #region Localization

            // Answers double Get requests by the same first-match rule, returning each value as
            // stored with no unit conversion applied here.
            if (msg.Notification == "GetSawbladeWidth")
            {
                msg.Execute(SawbladeWidth);
                return;
            }
            if (msg.Notification == "GetSawbladeOverhang")
            {
                msg.Execute(SawbladeOverhang);
                return;
            }
            // This is the main blade diameter; the cutouts program has its own diameter, answered
            // further down.
            if (msg.Notification == "GetSawbladeDiameter")
            {
                msg.Execute(SawbladeDiameter);
                return;
            }
            if (msg.Notification == "GetSawbladeHeight")
            {
                msg.Execute(SawbladeHeight);
                return;
            }
            // GaugeCorrection and the lifting table values persist in ParamSettings.
            if (msg.Notification == "GetGaugeCorrection")
            {
                msg.Execute(GaugeCorrection);
                return;
            }
            if (msg.Notification == "GetLiftingTableCalibrateMass")
            {
                msg.Execute(LiftingTableCalibrateMass);
                return;
            }
            if (msg.Notification == "GetLiftingTablePreStopPoints")
            {
                msg.Execute(LiftingTablePreStopPoint);
                return;
            }
            // TrimMeasure and ZeroPointOffset are stored values in their own right; neither is
            // derived from the saw blade values above.
            if (msg.Notification == "GetTrimMeasure")
            {
                msg.Execute(TrimMeasure);
                return;
            }
            if (msg.Notification == "GetZeroPointOffset")
            {
                msg.Execute(ZeroPointOffset);
                return;
            }
            // Although named as numbers of plates, NumberPlatesSideBySide and
            // NumberPlatesOverEachOther travel as doubles on both the Get and Set side. A sender
            // must use NotificationMessage<double> or NotificationMessageAction<double>, not the
            // int variants, or the message never reaches this class.
            if (msg.Notification == "GetNumberPlatesSideBySide")
            {
                msg.Execute(NumberPlatesSideBySide);
                return;
            }
            if (msg.Notification == "GetNumberPlatesOverEachOther")
            {
                msg.Execute(NumberPlatesOverEachOther);
                return;
            }
            if (msg.Notification == "GetTensionCutOut")
            {
                msg.Execute(TensionCutOut);
                return;
            }
            // SingleCutMeasureValue persists in SingleCutSettings and LeftOverMeasureValue in
            // StripSettings.
            if (msg.Notification == "GetSingleCutMeasureValue")
            {
                msg.Execute(SingleCutMeasureValue);
                return;
            }
            if (msg.Notification == "GetLeftOverMeasureValue")
            {
                msg.Execute(LeftOverMeasureValue);
                return;
            }
            // ScoringDepth lives in ParamSettings, while CuttingOverlap, answered next, belongs to
            // RabbetSettings.
            if (msg.Notification == "GetScoringDepth")
            {
                msg.Execute(ScoringDepth);
                return;
            }
            if (msg.Notification == "GetCuttingOverlap")
            {
                msg.Execute(CuttingOverlap);
                return;
            }
            // The lower and upper critical mass are separate values; nothing here keeps the lower
            // one below the upper one.
            if (msg.Notification == "GetLowerCriticalMass")
            {
                msg.Execute(LowerCriticalMass);
                return;
            }
            if (msg.Notification == "GetUpperCriticalMass")
            {
                msg.Execute(UpperCriticalMass);
                return;
            }
            // The two cutouts requests return CutoutsSawbladeDiameter and
            // CutoutsSawbladeCorrection, which are separate from the main SawbladeDiameter and
            // persist in CutoutsSettings.
            if (msg.Notification == "GetCutoutsProgSawbladeDiameter")
            {
                msg.Execute(CutoutsSawbladeDiameter);
                return;
            }
            if (msg.Notification == "GetCutoutsProgSawbladeCorrection")
            {
                msg.Execute(CutoutsSawbladeCorrection);
                return;
            }
            // MaximumUndefinedRest, MaximumWeight and MaterialDensity persist in
            // PlanProcessSettings rather than ParamSettings.
            if (msg.Notification == "GetMaximumUndefinedRest")
            {
                msg.Execute(MaximumUndefinedRest);
                return;
            }
            if (msg.Notification == "GetMaximumWeight")
            {
                msg.Execute(MaximumWeight);
                return;
            }
            if (msg.Notification == "GetMaterialDensity")
            {
                msg.Execute(MaterialDensity);
                return;
            }
            // MaxRestTensionfree and EdgeForTensionfreeImersion are tension-free values in
            // ParamSettings; the latter is saved under the field name EdgeOfTensionfreeImersion.
            if (msg.Notification == "GetMaxRestTensionfree")
            {
                msg.Execute(MaxRestTensionfree);
                return;
            }
            if (msg.Notification == "GetEdgeForTensionfreeImersion")
            {
                msg.Execute(EdgeForTensionfreeImersion);
                return;
            }
            // The last four doubles, from MinimumWidthForAutoTurnTable to DestackingConveyorWidth,
            // are ParamSettings values.
            if (msg.Notification == "GetMinimumWidthForAutoTurnTable")
            {
                msg.Execute(MinimumWidthForAutoTurnTable);
                return;
            }
            if (msg.Notification == "GetWasteFlapWidth")
            {
                msg.Execute(WasteFlapWidth);
                return;
            }
            if (msg.Notification == "GetDestackingConveyorWidth")
            {
                msg.Execute(DestackingConveyorWidth);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<ConnectionSettings> msg)
        {
            // Returns the whole ConnectionSettings value. IpAddress and Port are also answered on
            // their own by the string and int handlers, and GetSettings fills all three from the
            // same file section.
            if (msg.Notification == "GetConnectionSettings")
            {
                msg.Execute(ConnectionSettings);
                return;
            }
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<PrintJobSetupParam> msg)
        {
            #region LabelPrinter

            // The label printer settings travel as PrintJobSetupParam, which GetSettings takes
            // from LabelPrinterSettings.PrintJob in the file.
            if (msg.Notification == "GetLabelPrinterSettings")
            {
                msg.Execute(LabelPrinterSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<LabelPrinterOptionSettings> msg)
        {
            #region LabelPrinter

            // The options travel separately from the print job and are stored as
            // LabelPrinterSettings.Options in the file.
            if (msg.Notification == "GetLabelPrinterOptionSettings")
            {
                msg.Execute(LabelPrinterOptionSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<MaintenanceSettings> msg)
        {
            #region Localization

            // Each whole-section type below has exactly one request string, so any other
            // notification of that type is ignored and its callback is not invoked.
            if (msg.Notification == "GetMaintenanceSettings")
            {
                msg.Execute(MaintenanceSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<TechDataSettings> msg)
        {
            #region Localization

            // TechDataSettings, PostformingDataSettings and FeedDataSettings are whole top-level
            // sections, so the value handed out is the one GetSettings took from the file or a
            // later Set replaced.
            if (msg.Notification == "GetTechDataSettings")
            {
                msg.Execute(TechDataSettings);
                return;
            }
          
            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<PostformingDataSettings> msg)
        {
            #region Localization

            if (msg.Notification == "GetPostformingDataSettings")
            {
                msg.Execute(PostformingDataSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<FeedDataSettings> msg)
        {
            #region Localization

            if (msg.Notification == "GetFeedDataSettings")
            {
                msg.Execute(FeedDataSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<MiterCutSettings> msg)
        {
            #region Miter Cut

            // MiterCutSettings follows the same single-string pattern as the other whole-section
            // types.
            if (msg.Notification == "GetMiterCutSettings")
            {
                msg.Execute(MiterCutSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<LayoutSettings> msg)
        {
            #region PlanProcess Layout

            // The three layouts share the LayoutSettings type, so this is the one Get overload
            // where a single message type serves several requests; the string alone decides which
            // layout the callback receives.
            if (msg.Notification == "GetPlanProcessOverviewLayout")
            {
                msg.Execute(PlanProcessOverviewLayout);
                return;
            }
            if (msg.Notification == "GetPlanProcessDetailLayout")
            {
                msg.Execute(PlanProcessDetailLayout);
                return;
            }
            if (msg.Notification == "GetPlanProcessVacuumLayout")
            {
                msg.Execute(PlanProcessVacuumLayout);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<FeedSettings> msg)
        {
            #region Feed

            // FeedSettings and FeedDataSettings are different types and different sections; a
            // request for one is never answered with the other.
            if (msg.Notification == "GetFeedSettings")
            {
                msg.Execute(FeedSettings);
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<MeasureUnit> msg)
        {
            // CurrentMeasureUnit is not assigned anywhere in this class and is neither read from
            // nor written to the settings file here.
            if (msg.Notification == "GetMeasureUnit")
            {
                msg.Execute(CurrentMeasureUnit);
                return;
            }
        }

        /// <summary>
        /// Called when [message action].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageAction(NotificationMessageAction<SawAxisDataSettings> msg)
        {
            #region SawAxis 

            // SawAxisDataSettings is the last whole section that GetSettings assigns.
            if (msg.Notification == "GetSawAxisDataSettings")
            {
                msg.Execute(SawAxisDataSettings);
                return;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<string> msg)
        {
            #region Localization

            // Applies string Set messages by passing msg.Content to the named property's setter;
            // the first matching string returns. Nothing is written to disk until SaveSettings
            // runs, and the content reaches the setter unchecked, null and empty strings included.
            if (msg.Notification == "SetBackupPath")
            {
                BackupPath = msg.Content;
                return;
            }
            if (msg.Notification == "SetIpAddress")
            {
                IpAddress = msg.Content;
                return;
            }
            // The CultureName set here is what GetCurrentCultureName returns from then on and what
            // SetSettings writes to LanguageSettings on the next save.
            if (msg.Notification == "SetCurrentCultureName")
            {
                CultureName = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFilePathName")
            {
                PlanProcessFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessProgSettingsLabelFilePathName")
            {
                PlanProcessProgSettingsLabelFilePathName = msg.Content;
                return;
            }
            // The SelectedComponentInfo replaced here is saved to PlanProcessSettings on the next
            // save.
            if (msg.Notification == "SetSelectedComponentInfo")
            {
                SelectedComponentInfo = msg.Content;
                return;
            }
            if (msg.Notification == "SetSingleProgSettingsLabelFilePathName")
            {
                SingleProgLabelFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetStripProgListFilePathName")
            {
                StripProgListFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetStripProgSettingsLabelFilePathName")
            {
                StripProgLabelFilePathName = msg.Content;
                return;
            }
            // This mirrors the Get side: the string SetRabbetProgListFilePathName assigns
            // NutProgListFilePathName.
            if (msg.Notification == "SetRabbetProgListFilePathName")
            {
                NutProgListFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetRabbetProgSettingsLabelFilePathName")
            {
                RabbetProgLabelFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgListFilePathName")
            {
                FormatProgListFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgSettingsFilePathName")
            {
                FormatProgSettingsFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgSettingsLabelFilePathName")
            {
                FormatProgSettingsLabelFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetLabelPrinterListFilePathName")
            {
                LabelPrinterListFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetRemainderLabelFilePathName")
            {
                LabelPrinterRemainderFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetOptimizeFilePathName")
            {
                OptimizeFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetSydevanFilePathName")
            {
                SydevanFilePathName = msg.Content;
                return;
            }
            // A TransferFilePathName set here stays only in this instance, since neither load nor
            // save maps it to the file.
            if (msg.Notification == "SetTransferFilePathName")
            {
                TransferFilePathName = msg.Content;
                return;
            }
            // This branch sits later in the chain than its Get counterpart. The order only decides
            // which comparison runs first, not the outcome, because every string in the chain is
            // different.
            if (msg.Notification == "SetScoringUnitInfoFilePathName")
            {
                ScoringUnitInfoFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetPrinterFilePathName")
            {
                PrinterFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFileOriginalFolder")
            {
                PlanProcessFileOriginalFolder = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFileWorkingFolder")
            {
                PlanProcessFileWorkingFolder = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFileFinishedFolder")
            {
                PlanProcessFileFinishedFolder = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFileTransferFolder")
            {
                PlanProcessFileTransferFolder = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessFileScannerFolder")
            {
                PlanProcessFileScannerFolder = msg.Content;
                return;
            }
            // The delimiter text is passed on unchecked, whether empty or several characters long.
            if (msg.Notification == "SetPlanProcessFileDelimiter")
            {
                PlanProcessFileDelimiter = msg.Content;
                return;
            }
            if (msg.Notification == "SetCurrentMaterial")
            {
                CurrentMaterial = msg.Content;
                return;
            }
            if (msg.Notification == "SetCurrentPostforming")
            {
                CurrentPostforming = msg.Content;
                return;
            }
            // The cutouts paths are the last strings handled; any other notification leaves every
            // property unchanged.
            if (msg.Notification == "SetCutoutsProgSettingsFilePathName")
            {
                CutoutsProgSettingsFilePathName = msg.Content;
                return;
            }
            if (msg.Notification == "SetCutoutsProgSettingsLabelFilePathName")
            {
                CutoutsProgSettingsLabelFilePathName = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<bool> msg)
        {
            #region Localization

            // Applies bool Set messages the same way as the string overload. None of its strings
            // targets DefaultValuesLoaded, so that flag cannot be changed by message through this
            // class.
            if (msg.Notification == "SetCuttingHeightController")
            {
                CuttingHeightController = msg.Content;
                return;
            }
            // This branch assigns only the flag; stored doubles such as SawbladeWidth are not
            // rescaled by this handler.
            if (msg.Notification == "SetUnitIsMillimeter")
            {
                UnitIsMillimeter = msg.Content;
                return;
            }
            if (msg.Notification == "SetCutPlansSetZeroPoint")
            {
                CutPlansSetZeroPoint = msg.Content;
                return;
            }
            if (msg.Notification == "SetCutPlansRemainingPieceBack")
            {
                CutPlansRemainingPieceBack = msg.Content;
                return;
            }
            if (msg.Notification == "SetNotConfirm")
            {
                NotConfirm = msg.Content;
                return;
            }
            // Each branch assigns only its own property, so setting PrinterEnable leaves
            // OptimizerEnable as it was, and the reverse.
            if (msg.Notification == "SetPrinterEnable")
            {
                PrinterEnable = msg.Content;
                return;
            }
            if (msg.Notification == "SetOptimizerEnable")
            {
                OptimizerEnable = msg.Content;
                return;
            }
            if (msg.Notification == "SetOrderOfStripProcessing")
            {
                OrderOfStripProcessing = msg.Content;
                return;
            }
            if (msg.Notification == "SetOrderOfCrossheadProcessing")
            {
                OrderOfCrossheadProcessing = msg.Content;
                return;
            }
            if (msg.Notification == "SetShowSizer")
            {
                ShowSizer = msg.Content;
                return;
            }
            if (msg.Notification == "SetAbsoluteMeasure")
            {
                AbsoluteMeasure = msg.Content;
                return;
            }
            if (msg.Notification == "SetLeftOverInFront")
            {
                LeftOverInFront = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgManuelInput")
            {
                FormatProgManuelInput = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgVeneerLengthPosition")
            {
                FormatProgVeneerLengthPosition = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgVeneerWidthPosition")
            {
                FormatProgVeneerWidthPosition = msg.Content;
                return;
            }
            if (msg.Notification == "SetPrintingTest")
            {
                PrintingTest = msg.Content;
                return;
            }
            if (msg.Notification == "SetFormatProgIsLengthSelected")
            {
                FormatProgIsLengthSelected = msg.Content;
                return;
            }
            if (msg.Notification == "SetStripeStacking")
            {
                StripeStacking = msg.Content;
                return;
            }
            if (msg.Notification == "SetTrimAfterCut")
            {
                TrimAfterCut = msg.Content;
                return;
            }
            if (msg.Notification == "SetNotePlateSize")
            {
                NotePlateSize = msg.Content;
                return;
            }
            if (msg.Notification == "SetAutomaticJumpToNextPlan")
            {
                AutomaticJumpToNextPlan = msg.Content;
                return;
            }
            // These two plan-source flags are not read by GetSettings or written by SetSettings,
            // so values set here are not carried over through the settings file.
            if (msg.Notification == "SetFromManualCuttingPlansBool")
            {
                FromManualCuttingPlansBool = msg.Content;
                return;
            }
            // FromSydevanPlansBool is the one plan-source flag that GetSettings and SetSettings
            // persist, in PlanProcessSettings.
            if (msg.Notification == "SetFromSydevanPlansBool")
            {
                FromSydevanPlansBool = msg.Content;
                return;
            }
            if (msg.Notification == "SetFromTransferPlansBool")
            {
                FromTransferPlansBool = msg.Content;
                return;
            }
            if (msg.Notification == "SetTechDataSelection")
            {
                TechDataSelection = msg.Content;
                return;
            }
            if (msg.Notification == "SetPostformingDataSelection")
            {
                PostformingDataSelection = msg.Content;
                return;
            }
            if (msg.Notification == "SetCutoutsProgIsLengthSelected")
            {
                CutoutsProgIsLengthSelected = msg.Content;
                return;
            }
            if (msg.Notification == "SetChippingEnabled")
            {
                ChippingEnabled = msg.Content;
                return;
            }
            // TensionfreeType is saved with ParamSettings; the related tension-free doubles are
            // set through the double handler.
            if (msg.Notification == "SetTensionfreeType")
            {
                TensionfreeType = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanCopyEnable")
            {
                PlanCopyEnable = msg.Content;
                return;
            }
            if (msg.Notification == "SetWasteShreddingActive")
            {
                WasteShreddingActive = msg.Content;
                return;
            }
            if (msg.Notification == "SetForceTrimming")
            {
                ForceTrimming = msg.Content;
                return;
            }
            // ResetTechDataToManual is the last bool handled; an unmatched bool notification
            // changes nothing.
            if (msg.Notification == "SetResetTechDataToManual")
            {
                ResetTechDataToManual = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<int> msg)
        {
            #region Localization

            // Applies int Set messages with the same first-match chain; this handler does no range
            // check, so a negative port or index reaches the setter as sent.
            if (msg.Notification == "SetIpPort")
            {
                Port = msg.Content;
                return;
            }
            if (msg.Notification == "SetListTypeSelectIndex")
            {
                ListTypeSelectIndex = msg.Content;
                return;
            }
            // PlanIndex is passed on as sent, including negative or out-of-range indexes.
            if (msg.Notification == "SetPlanIndex")
            {
                PlanIndex = msg.Content;
                return;
            }
            // The int is cast to PrintCount without checking that it names a defined member. C#
            // enum casts accept any int, so for example 99 is stored even if PrintCount has no
            // member with that value.
            if (msg.Notification == "SetLabelPrintCount")
            {
                LabelPrintCount = (PrintCount)msg.Content;
                return;
            }
            // PrintTime gets the same unchecked cast, so any int becomes a PrintTime value.
            if (msg.Notification == "SetLabelPrintTime")
            {
                LabelPrintTime = (PrintTime)msg.Content;
                return;
            }
            // ToasterDelay accepts any int from this handler, including zero or negative values.
            if (msg.Notification == "SetToasterDelay")
            {
                ToasterDelay = msg.Content;
                return;
            }
            // ShowErrorMsgType stays an int here; the cast to ShowErrorType happens only in
            // SetSettings when saving.
            if (msg.Notification == "SetShowErrorMsgType")
            {
                ShowErrorMsgType = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<double> msg)
        {
            #region Localization

            // Applies double Set messages. This handler does no validation, so NaN, infinity or
            // negative values reach the property setters as sent and are later saved by
            // SetSettings.
            if (msg.Notification == "SetSawbladeWidth")
            {
                SawbladeWidth = msg.Content;
                return;
            }
            if (msg.Notification == "SetSawbladeOverhang")
            {
                SawbladeOverhang = msg.Content;
                return;
            }
            // These are the main blade values; the cutouts blade diameter and correction are
            // separate properties set further down.
            if (msg.Notification == "SetSawbladeDiameter")
            {
                SawbladeDiameter = msg.Content;
                return;
            }
            if (msg.Notification == "SetSawbladeHeight")
            {
                SawbladeHeight = msg.Content;
                return;
            }
            if (msg.Notification == "SetGaugeCorrection")
            {
                GaugeCorrection = msg.Content;
                return;
            }
            if (msg.Notification == "SetLiftingTableCalibrateMass")
            {
                LiftingTableCalibrateMass = msg.Content;
                return;
            }
            if (msg.Notification == "SetLiftingTablePreStopPoint")
            {
                LiftingTablePreStopPoint = msg.Content;
                return;
            }
            if (msg.Notification == "SetTrimMeasure")
            {
                TrimMeasure = msg.Content;
                return;
            }
            if (msg.Notification == "SetZeroPointOffset")
            {
                ZeroPointOffset = msg.Content;
                return;
            }
            // The plate numbers arrive as doubles, so a fractional value such as 2.5 is passed on
            // unchanged.
            if (msg.Notification == "SetNumberPlatesSideBySide")
            {
                NumberPlatesSideBySide = msg.Content;
                return;
            }
            if (msg.Notification == "SetNumberPlatesOverEachOther")
            {
                NumberPlatesOverEachOther = msg.Content;
                return;
            }
            if (msg.Notification == "SetTensionCutOut")
            {
                TensionCutOut = msg.Content;
                return;
            }
            if (msg.Notification == "SetSingleCutMeasureValue")
            {
                SingleCutMeasureValue = msg.Content;
                return;
            }
            if (msg.Notification == "SetLeftOverMeasureValue")
            {
                LeftOverMeasureValue = msg.Content;
                return;
            }
            if (msg.Notification == "SetScoringDepth")
            {
                ScoringDepth = msg.Content;
                return;
            }
            if (msg.Notification == "SetCuttingOverlap")
            {
                CuttingOverlap = msg.Content;
                return;
            }
            // Each critical mass is set on its own; nothing here keeps LowerCriticalMass below
            // UpperCriticalMass.
            if (msg.Notification == "SetLowerCriticalMass")
            {
                LowerCriticalMass = msg.Content;
                return;
            }
            if (msg.Notification == "SetUpperCriticalMass")
            {
                UpperCriticalMass = msg.Content;
                return;
            }
            // These strings carry the Prog infix but assign CutoutsSawbladeDiameter and
            // CutoutsSawbladeCorrection.
            if (msg.Notification == "SetCutoutsProgSawbladeDiameter")
            {
                CutoutsSawbladeDiameter = msg.Content;
                return;
            }
            if (msg.Notification == "SetCutoutsProgSawbladeCorrection")
            {
                CutoutsSawbladeCorrection = msg.Content;
                return;
            }
            if (msg.Notification == "SetMaximumUndefinedRest")
            {
                MaximumUndefinedRest = msg.Content;
                return;
            }
            if (msg.Notification == "SetMaximumWeight")
            {
                MaximumWeight = msg.Content;
                return;
            }
            if (msg.Notification == "SetMaterialDensity")
            {
                MaterialDensity = msg.Content;
                return;
            }
            if (msg.Notification == "SetMaxRestTensionfree")
            {
                MaxRestTensionfree = msg.Content;
                return;
            }
            if (msg.Notification == "SetEdgeForTensionfreeImersion")
            {
                EdgeForTensionfreeImersion = msg.Content;
                return;
            }
            if (msg.Notification == "SetMinimumWidthForAutoTurnTable")
            {
                MinimumWidthForAutoTurnTable = msg.Content;
                return;
            }
            if (msg.Notification == "SetWasteFlapWidth")
            {
                WasteFlapWidth = msg.Content;
                return;
            }
            // DestackingConveyorWidth is the last double handled; unmatched double notifications
            // are ignored.
            if (msg.Notification == "SetDestackingConveyorWidth")
            {
                DestackingConveyorWidth = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<PrintJobSetupParam> msg)
        {
            #region LabelPrinter

            // Replaces LabelPrinterSettings with the message content, null included, and the next
            // save writes it to LabelPrinterSettings.PrintJob.
            if (msg.Notification == "SetLabelPrinterSettings")
            {
                LabelPrinterSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<LabelPrinterOptionSettings> msg)
        {
            #region LabelPrinter

            // The option settings replace LabelPrinterOptionSettings and are saved under
            // LabelPrinterSettings.Options.
            if (msg.Notification == "SetLabelPrinterOptionSettings")
            {
                LabelPrinterOptionSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<ConnectionSettings> msg)
        {
            #region Localization

            // This handler assigns only ConnectionSettings; the separate IpAddress and Port
            // properties have their own Set strings.
            if (msg.Notification == "SetConnectionSettings")
            {
                ConnectionSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<MaintenanceSettings> msg)
        {
            #region Localization

            // Each whole-section Set below recognises a single notification string and replaces
            // the entire property value.
            if (msg.Notification == "SetMaintenanceSettings")
            {
                MaintenanceSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<TechDataSettings> msg)
        {
            #region Localization

            if (msg.Notification == "SetTechDataSettings")
            {
                TechDataSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<PostformingDataSettings> msg)
        {
            #region Localization

            if (msg.Notification == "SetPostformingDataSettings")
            {
                PostformingDataSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<MiterCutSettings> msg)
        {
            #region Miter Cut

            if (msg.Notification == "SetMiterCutSettings")
            {
                MiterCutSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<FeedSettings> msg)
        {
            #region Feed

            if (msg.Notification == "SetFeedSettings")
            {
                FeedSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<SawAxisDataSettings> msg)
        {
            #region SawAxis 

            if (msg.Notification == "SetSawAxisDataSettings")
            {
                SawAxisDataSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<LayoutSettings> msg)
        {
            #region PlanProcess Layout

            // The three layout strings pick the target property; each layout is assigned on its
            // own, so a sender that updates all three has to send three messages.
            if (msg.Notification == "SetPlanProcessOverviewLayout")
            {
                PlanProcessOverviewLayout = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessDetailLayout")
            {
                PlanProcessDetailLayout = msg.Content;
                return;
            }
            if (msg.Notification == "SetPlanProcessVacuumLayout")
            {
                PlanProcessVacuumLayout = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessage(NotificationMessage<FeedDataSettings> msg)
        {
            #region Localization

            // FeedDataSettings is saved as its own top-level section, separate from FeedSettings.
            if (msg.Notification == "SetFeedDataSettings")
            {
                FeedDataSettings = msg.Content;
                return;
            }

            #endregion
        }

        /// <summary>
        /// Called when [message command].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnMessageCommand(NotificationMessage msg)
        {
            // NotifyShutdown and SaveSettings are treated alike, so the settings are written when
            // either message is sent; the return keeps a save message from also being tested as a
            // load.
            if (msg.Notification == "NotifyShutdown" || msg.Notification == "SaveSettings")
            {
                SaveSettings();
                return;
            }
            // Reloading overwrites the current property values with what is read from the files
            // and re-broadcasts them, so changes made through Set messages but not yet saved are
            // lost.
            if (msg.Notification == "LoadSettings")
            {
                LoadSettings();
            }
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SettingsViewModel class.
        /// </summary>
        public SettingsViewModel()
        {
            // Design-mode instances skip loading, so no settings files are read inside a designer.
            // SaveSettings uses the handler that LoadSettings creates, so saving assumes a load
            // has already happened on this instance.
            if (!IsInDesignMode)
            {
                LoadSettings();
            }
        }

        #endregion

        /// <summary>
        /// Reads both settings formats, keeps the newer one and falls back to the older loader's
        /// result when the newer file is missing. It then broadcasts the chosen content before
        /// copying it into this instance's properties, and records whether that content is the
        /// default set. Both file handlers are recreated on every call, so a reload through the
        /// LoadSettings command starts from new handler objects.
        /// </summary>
        private void LoadSettings()
        {
            // _settingsFile and _settingsFileNew are reassigned on every load; SaveSettings later
            // writes through _settingsFileNew.
            _settingsFile = new SettingsFileHandler();
            _settingsFileNew = new SettingsFileHandlerNew();
            // Both loads always run, even when the newer file exists and the older result is then
            // unused.
            var oldFileSettings = _settingsFile.Load();
            var newFileSettings = _settingsFileNew.LoadNew();
            // In the fallback case the old loader's result replaces the new one entirely,
            // including the IsDefault flag that is checked further down.
            if (newFileSettings.NewFileNotFound)
            {
                newFileSettings = new SettingsFile();
                newFileSettings = oldFileSettings;
            }

            // The broadcast runs before GetSettings, so while other recipients handle these
            // messages this instance still holds the values it had before this load, apart from
            // anything a broadcast message itself sets here. A Get request answered during the
            // broadcast therefore returns those older values.
            UpdateViewModels(newFileSettings.FileContent);

            // _isLoading is true only while the loaded values are assigned and the default check
            // runs.
            _isLoading = true;
            GetSettings(newFileSettings.FileContent);
            // This method only ever sets DefaultValuesLoaded to true, so loading a non-default
            // file later leaves an earlier true in place.
            if (newFileSettings.IsDefault)
            {
                DefaultValuesLoaded = true;
            }
            _isLoading = false;
        }

        /// <summary>
        /// Copies every persisted field of the settings object into the matching property, one
        /// section at a time: connection, GUI, language, parameters, plan process, single cut,
        /// strip, rabbet, label printer, format and manual cutting plan, then the whole-object
        /// sections. Each section must be non-null, since its members are read without checks. A
        /// missing section throws a NullReferenceException after the earlier properties have
        /// already been updated. Field and property names sometimes differ, so SetSettings must be
        /// changed in step with this method.
        /// </summary>
        private void GetSettings(Lib.Settings.Settings settings)
        {
            // IpAddress and Port are read from the same section that is then assigned whole as
            // ConnectionSettings.
            IpAddress = settings.ConnectionSettings.IPAddress;
            Port = settings.ConnectionSettings.Port;
            ConnectionSettings = settings.ConnectionSettings;

            // The GUI values come from GuiSettings, where the three layouts are stored as
            // PlanProcessOverview, PlanProcessDetail and PlanProcessVacuum.
            ListTypeSelectIndex = settings.GuiSettings.ListTypeSelectIndex;
            PrinterFilePathName = settings.GuiSettings.PrinterFilePathName;
            PlanProcessOverviewLayout = settings.GuiSettings.PlanProcessOverview;
            PlanProcessDetailLayout = settings.GuiSettings.PlanProcessDetail;
            PlanProcessVacuumLayout = settings.GuiSettings.PlanProcessVacuum;
            // The stored ShowErrorType enum becomes its underlying int; for example, a member with
            // value 2 becomes ShowErrorMsgType 2, and SetSettings casts it back to the same
            // member.
            ShowErrorMsgType = (int)settings.GuiSettings.ShowErrorType;

            CultureName = settings.LanguageSettings.CultureName;

            // ParamSettings feeds the machine parameters and most flags; a few field names differ
            // from their properties, such as TechdataSelection and EdgeOfTensionfreeImersion.
            BackupPath = settings.ParamSettings.BackupPath;
            SawbladeWidth = settings.ParamSettings.SawbladeWidth;
            SawbladeOverhang = settings.ParamSettings.SawbladeOverhang;
            SawbladeDiameter = settings.ParamSettings.SawbladeDiameter;
            SawbladeHeight = settings.ParamSettings.SawbladeHeight;
            GaugeCorrection = settings.ParamSettings.GaugeCorrection;
            LiftingTableCalibrateMass = settings.ParamSettings.LiftingTableCalibrateMass;
            LiftingTablePreStopPoint = settings.ParamSettings.LiftingTablePreStopPoint;
            TrimMeasure = settings.ParamSettings.TrimMeasure;
            ZeroPointOffset = settings.ParamSettings.ZeroPointOffset;
            LowerCriticalMass = settings.ParamSettings.LowerCriticalMass;
            UpperCriticalMass = settings.ParamSettings.UpperCriticalMass;
            MaxRestTensionfree = settings.ParamSettings.MaxRestTensionfree;
            TensionfreeType = settings.ParamSettings.TensionfreeType;
            EdgeForTensionfreeImersion = settings.ParamSettings.EdgeOfTensionfreeImersion;
            ChippingEnabled = settings.ParamSettings.ChippingEnabled;
            CuttingHeightController = settings.ParamSettings.CuttingHeightController;
            UnitIsMillimeter = settings.ParamSettings.UnitIsMillimeter;
            CutPlansSetZeroPoint = settings.ParamSettings.CutPlansSetZeroPoint;
            CutPlansRemainingPieceBack = settings.ParamSettings.CutPlansRemainingPieceBack;
            NumberPlatesSideBySide = settings.ParamSettings.NumberPlatesSideBySide;
            NumberPlatesOverEachOther = settings.ParamSettings.NumberPlatesOverEachOther;
            NotConfirm = settings.ParamSettings.NotConfirm;
            PrinterEnable = settings.ParamSettings.PrinterEnable;
            OptimizerEnable = settings.ParamSettings.OptimizerEnable;
            PrintingTest = settings.ParamSettings.PrintingTest;
            OrderOfStripProcessing = settings.ParamSettings.OrderOfStripProcessing;
            OrderOfCrossheadProcessing = settings.ParamSettings.OrderOfCrossheadProcessing;
            TensionCutOut = settings.ParamSettings.TensionCutOut;
            ShowSizer = settings.ParamSettings.ShowSizer;
            AutomaticJumpToNextPlan = settings.ParamSettings.AutomaticJumpToNextPlan;
            ScoringUnitInfoFilePathName = settings.ParamSettings.ScoringUnitInfoFilePathName;
            CurrentMaterial = settings.ParamSettings.CurrentMaterial;
            TechDataSelection = settings.ParamSettings.TechdataSelection;
            CurrentPostforming = settings.ParamSettings.CurrentPostforming;
            PostformingDataSelection = settings.ParamSettings.PostformingDataSelection;
            ScoringDepth = settings.ParamSettings.ScoringDepth;
            PlanCopyEnable = settings.ParamSettings.PlanCopyEnable;
            MinimumWidthForAutoTurnTable = settings.ParamSettings.MinimumWidthForAutoTurnTable;
            WasteFlapWidth = settings.ParamSettings.WasteFlapWidth;
            DestackingConveyorWidth = settings.ParamSettings.DestackingConveyorWidth;
            WasteShreddingActive = settings.ParamSettings.WasteShreddingActive;
            ForceTrimming = settings.ParamSettings.ForceTrimming;
            ToasterDelay = settings.ParamSettings.ToasterDelay;
            ResetTechDataToManual = settings.ParamSettings.ResetTechDataToManual;

            // Each program section, plan process, single cut, strip, rabbet, format and cutouts,
            // has its own LabelFilePathName field, mapped to a property with a program-specific
            // name.
            PlanProcessFilePathName = settings.PlanProcessSettings.PlanProcessFilePathName;
            SelectedComponentInfo = settings.PlanProcessSettings.SelectedComponentInfo;
            PlanProcessProgSettingsLabelFilePathName = settings.PlanProcessSettings.LabelFilePathName;
            StripeStacking = settings.PlanProcessSettings.StripeStacking;
            TrimAfterCut = settings.PlanProcessSettings.TrimAfterCut;
            NotePlateSize = settings.PlanProcessSettings.NotePlateSize;
            PlanIndex = settings.PlanProcessSettings.PlanIndex;
            SydevanFilePathName = settings.PlanProcessSettings.SydevanFilePathName;
            FromSydevanPlansBool = settings.PlanProcessSettings.FromSydevanPlansBool;
            PlanProcessFileOriginalFolder = settings.PlanProcessSettings.PlanProcessFileOriginalFolder;
            PlanProcessFileWorkingFolder = settings.PlanProcessSettings.PlanProcessFileWorkingFolder;
            PlanProcessFileFinishedFolder = settings.PlanProcessSettings.PlanProcessFileFinishedFolder;
            PlanProcessFileTransferFolder = settings.PlanProcessSettings.PlanProcessFileTransferFolder;
            PlanProcessFileScannerFolder = settings.PlanProcessSettings.PlanProcessFileScannerFolder;
            PlanProcessFileDelimiter = settings.PlanProcessSettings.PlanProcessFileDelimiter;
            MaximumWeight = settings.PlanProcessSettings.MaximumWeight;
            MaximumUndefinedRest = settings.PlanProcessSettings.MaximumUndefinedRest;
            MaterialDensity = settings.PlanProcessSettings.MaterialDensity;

            AbsoluteMeasure = settings.SingleCutSettings.AbsoluteMeasure;
            SingleCutMeasureValue = settings.SingleCutSettings.SingleCutMeasureValue;
            SingleProgLabelFilePathName = settings.SingleCutSettings.LabelFilePathName;

            LeftOverInFront = settings.StripSettings.LeftOverInFront;
            LeftOverMeasureValue = settings.StripSettings.LeftOverMeasureValue;
            StripProgListFilePathName = settings.StripSettings.StripProgListFilePathName;
            StripProgLabelFilePathName = settings.StripSettings.LabelFilePathName;

            NutProgListFilePathName = settings.RabbetSettings.NutProgListFilePathName;
            CuttingOverlap = settings.RabbetSettings.CuttingOverlap;
            RabbetProgLabelFilePathName = settings.RabbetSettings.LabelFilePathName;

            LabelPrinterListFilePathName = settings.LabelPrinterSettings.LabelPrinterListFilePathName;
            LabelPrinterRemainderFilePathName = settings.LabelPrinterSettings.LabelPrinterRemainderFilePathName;
            LabelPrinterSettings = settings.LabelPrinterSettings.PrintJob;
            LabelPrinterOptionSettings = settings.LabelPrinterSettings.Options;
            // PrintCountType and PrintTimeType are turned into PrintCount and PrintTime with
            // EnumUtil.GetEnumValue, while SetSettings writes them with EnumUtil.GetDescription,
            // so the two helpers must agree for every member to round-trip.
            LabelPrintCount = EnumUtil.GetEnumValue<PrintCount>(settings.LabelPrinterSettings.PrintCountType);
            LabelPrintTime = EnumUtil.GetEnumValue<PrintTime>(settings.LabelPrinterSettings.PrintTimeType);

            // FormatSettings fields are read under names without the FormatProg prefix that the
            // properties carry.
            FormatProgListFilePathName = settings.FormatSettings.ListFilePathName;
            FormatProgSettingsFilePathName = settings.FormatSettings.FilePathName;
            FormatProgSettingsLabelFilePathName = settings.FormatSettings.LabelFilePathName;
            FormatProgManuelInput = settings.FormatSettings.ManuelInput;
            FormatProgIsLengthSelected = settings.FormatSettings.IsLengthSelected;
            FormatProgVeneerLengthPosition = settings.FormatSettings.VeneerLengthPosition;
            FormatProgVeneerWidthPosition = settings.FormatSettings.VeneerWidthPosition;

            // The manual cutting plan section holds only a file path, which this class exposes as
            // OptimizeFilePathName.
            OptimizeFilePathName = settings.ManuelCuttingPlanSettings.FilePathName;

            // From here on, maintenance, tech data, postforming, feed data, miter cut, feed and
            // saw axis settings are assigned whole rather than field by field.
            MaintenanceSettings = settings.MaintenanceSettings;

            TechDataSettings = settings.TechDataSettings;
            PostformingDataSettings = settings.PostformingDataSettings;
            FeedDataSettings = settings.FeedDataSettings;

            MiterCutSettings = settings.MiterCutSettings;

            // Cutouts values are copied field by field, and CutoutsSettings.SawbladeDiameter goes
            // to CutoutsSawbladeDiameter, separate from the ParamSettings SawbladeDiameter read
            // above.
            CutoutsProgSettingsFilePathName = settings.CutoutsSettings.FilePathName;
            CutoutsProgSettingsLabelFilePathName = settings.CutoutsSettings.LabelFilePathName;
            CutoutsProgIsLengthSelected = settings.CutoutsSettings.IsLengthSelected;
            CutoutsSawbladeDiameter = settings.CutoutsSettings.SawbladeDiameter;
            CutoutsSawbladeCorrection = settings.CutoutsSettings.SawbladeCorrection;

            FeedSettings = settings.FeedSettings;
            
            SawAxisDataSettings = settings.SawAxisDataSettings;
        }

        /// <summary>
        /// The reverse of GetSettings: it writes each property into the matching field of the given
        /// settings object, which must already contain every section, because values are assigned
        /// into those sections and none is created. The fields written mirror the ones GetSettings
        /// reads, so a new persisted setting needs a line in both methods, or it is either never
        /// saved or never restored.
        /// </summary>
        private void SetSettings(Lib.Settings.Settings settings)
        {
            settings.ConnectionSettings.IPAddress = IpAddress;
            settings.ConnectionSettings.Port = Port;
            settings.ConnectionSettings = ConnectionSettings;

            settings.GuiSettings.ListTypeSelectIndex = ListTypeSelectIndex;
            settings.GuiSettings.PrinterFilePathName = PrinterFilePathName;
            settings.GuiSettings.PlanProcessOverview = PlanProcessOverviewLayout;
            settings.GuiSettings.PlanProcessDetail = PlanProcessDetailLayout;
            settings.GuiSettings.PlanProcessVacuum = PlanProcessVacuumLayout;
            // The int is cast back to ShowErrorType without a check, so a value set by message
            // that matches no member is still written.
            settings.GuiSettings.ShowErrorType = (ShowErrorType)ShowErrorMsgType;
           
            settings.LanguageSettings.CultureName = CultureName;

            settings.ParamSettings.BackupPath = BackupPath;
            settings.ParamSettings.SawbladeWidth = SawbladeWidth;
            settings.ParamSettings.SawbladeOverhang = SawbladeOverhang;
            settings.ParamSettings.SawbladeDiameter = SawbladeDiameter;
            settings.ParamSettings.SawbladeHeight = SawbladeHeight;
            settings.ParamSettings.GaugeCorrection = GaugeCorrection;
            settings.ParamSettings.LiftingTableCalibrateMass = LiftingTableCalibrateMass;
            settings.ParamSettings.LiftingTablePreStopPoint = LiftingTablePreStopPoint;
            settings.ParamSettings.TrimMeasure = TrimMeasure;
            settings.ParamSettings.ZeroPointOffset = ZeroPointOffset;
            settings.ParamSettings.LowerCriticalMass = LowerCriticalMass;
            settings.ParamSettings.UpperCriticalMass = UpperCriticalMass;
            settings.ParamSettings.ChippingEnabled = ChippingEnabled;
            settings.ParamSettings.TensionfreeType = TensionfreeType;
            settings.ParamSettings.EdgeOfTensionfreeImersion = EdgeForTensionfreeImersion;
            settings.ParamSettings.MaxRestTensionfree = MaxRestTensionfree;
            settings.ParamSettings.CuttingHeightController = CuttingHeightController;
            settings.ParamSettings.UnitIsMillimeter = UnitIsMillimeter;
            settings.ParamSettings.CutPlansSetZeroPoint = CutPlansSetZeroPoint;
            settings.ParamSettings.CutPlansRemainingPieceBack = CutPlansRemainingPieceBack;
            settings.ParamSettings.NumberPlatesSideBySide = NumberPlatesSideBySide;
            settings.ParamSettings.NumberPlatesOverEachOther = NumberPlatesOverEachOther;
            settings.ParamSettings.NotConfirm = NotConfirm;
            settings.ParamSettings.PrinterEnable = PrinterEnable;
            settings.ParamSettings.OptimizerEnable = OptimizerEnable;
            settings.ParamSettings.PrintingTest = PrintingTest;
            settings.ParamSettings.OrderOfStripProcessing = OrderOfStripProcessing;
            settings.ParamSettings.OrderOfCrossheadProcessing = OrderOfCrossheadProcessing;
            settings.ParamSettings.TensionCutOut = TensionCutOut;
            settings.ParamSettings.ShowSizer = ShowSizer;
            settings.ParamSettings.AutomaticJumpToNextPlan = AutomaticJumpToNextPlan;
            settings.ParamSettings.ScoringUnitInfoFilePathName = ScoringUnitInfoFilePathName;
            settings.ParamSettings.CurrentMaterial = CurrentMaterial;
            settings.ParamSettings.TechdataSelection = TechDataSelection;
            settings.ParamSettings.CurrentPostforming = CurrentPostforming;
            settings.ParamSettings.PostformingDataSelection = PostformingDataSelection;
            settings.ParamSettings.ScoringDepth = ScoringDepth;
            settings.ParamSettings.PlanCopyEnable = PlanCopyEnable;
            settings.ParamSettings.MinimumWidthForAutoTurnTable = MinimumWidthForAutoTurnTable;
            settings.ParamSettings.WasteFlapWidth = WasteFlapWidth;
            settings.ParamSettings.DestackingConveyorWidth = DestackingConveyorWidth;
            settings.ParamSettings.WasteShreddingActive = WasteShreddingActive;
            settings.ParamSettings.ForceTrimming = ForceTrimming;
            settings.ParamSettings.ToasterDelay = ToasterDelay;
            settings.ParamSettings.ResetTechDataToManual = ResetTechDataToManual;

            settings.PlanProcessSettings.PlanProcessFilePathName = PlanProcessFilePathName;
            settings.PlanProcessSettings.SelectedComponentInfo = SelectedComponentInfo;
            settings.PlanProcessSettings.LabelFilePathName = PlanProcessProgSettingsLabelFilePathName;
            settings.PlanProcessSettings.StripeStacking = StripeStacking;
            settings.PlanProcessSettings.TrimAfterCut = TrimAfterCut;
            settings.PlanProcessSettings.NotePlateSize = NotePlateSize;
            settings.PlanProcessSettings.PlanIndex = PlanIndex;
            settings.PlanProcessSettings.SydevanFilePathName = SydevanFilePathName;
            settings.PlanProcessSettings.FromSydevanPlansBool = FromSydevanPlansBool;
            settings.PlanProcessSettings.PlanProcessFileOriginalFolder = PlanProcessFileOriginalFolder;
            settings.PlanProcessSettings.PlanProcessFileWorkingFolder = PlanProcessFileWorkingFolder;
            settings.PlanProcessSettings.PlanProcessFileFinishedFolder = PlanProcessFileFinishedFolder;
            settings.PlanProcessSettings.PlanProcessFileTransferFolder = PlanProcessFileTransferFolder;
            settings.PlanProcessSettings.PlanProcessFileScannerFolder = PlanProcessFileScannerFolder;
            settings.PlanProcessSettings.PlanProcessFileDelimiter = PlanProcessFileDelimiter;
            settings.PlanProcessSettings.MaximumUndefinedRest = MaximumUndefinedRest;
            settings.PlanProcessSettings.MaximumWeight = MaximumWeight;
            settings.PlanProcessSettings.MaterialDensity = MaterialDensity;

            settings.SingleCutSettings.AbsoluteMeasure = AbsoluteMeasure;
            settings.SingleCutSettings.SingleCutMeasureValue = SingleCutMeasureValue;
            settings.SingleCutSettings.LabelFilePathName = SingleProgLabelFilePathName;

            settings.StripSettings.LeftOverInFront = LeftOverInFront;
            settings.StripSettings.LeftOverMeasureValue = LeftOverMeasureValue;
            settings.StripSettings.StripProgListFilePathName = StripProgListFilePathName;
            settings.StripSettings.LabelFilePathName = StripProgLabelFilePathName;

            settings.RabbetSettings.NutProgListFilePathName = NutProgListFilePathName;
            settings.RabbetSettings.CuttingOverlap = CuttingOverlap;
            settings.RabbetSettings.LabelFilePathName = RabbetProgLabelFilePathName;

            settings.LabelPrinterSettings.LabelPrinterListFilePathName = LabelPrinterListFilePathName;
            settings.LabelPrinterSettings.LabelPrinterRemainderFilePathName = LabelPrinterRemainderFilePathName;
            settings.LabelPrinterSettings.PrintJob = LabelPrinterSettings;
            settings.LabelPrinterSettings.Options = LabelPrinterOptionSettings;
            // The enum values are saved as whatever EnumUtil.GetDescription returns for them, and
            // GetSettings reads them back with EnumUtil.GetEnumValue.
            settings.LabelPrinterSettings.PrintCountType = EnumUtil.GetDescription<PrintCount>(LabelPrintCount);
            settings.LabelPrinterSettings.PrintTimeType = EnumUtil.GetDescription<PrintTime>(LabelPrintTime);

            settings.FormatSettings.ListFilePathName = FormatProgListFilePathName;
            settings.FormatSettings.FilePathName = FormatProgSettingsFilePathName;
            settings.FormatSettings.LabelFilePathName = FormatProgSettingsLabelFilePathName;
            settings.FormatSettings.ManuelInput = FormatProgManuelInput;
            settings.FormatSettings.IsLengthSelected = FormatProgIsLengthSelected;
            settings.FormatSettings.VeneerLengthPosition = FormatProgVeneerLengthPosition;
            settings.FormatSettings.VeneerWidthPosition = FormatProgVeneerWidthPosition;

            settings.ManuelCuttingPlanSettings.FilePathName = OptimizeFilePathName;
            
            // These sections are written whole and replace the corresponding objects in the
            // content of the SettingsFile that SaveSettings created.
            settings.MaintenanceSettings = MaintenanceSettings;

            settings.TechDataSettings = TechDataSettings;
            settings.PostformingDataSettings = PostformingDataSettings;
            settings.FeedDataSettings = FeedDataSettings;

            settings.MiterCutSettings = MiterCutSettings;

            // Cutouts fields are written one by one into the CutoutsSettings section of the target
            // content.
            settings.CutoutsSettings.FilePathName = CutoutsProgSettingsFilePathName;
            settings.CutoutsSettings.LabelFilePathName = CutoutsProgSettingsLabelFilePathName;
            settings.CutoutsSettings.IsLengthSelected = CutoutsProgIsLengthSelected;
            settings.CutoutsSettings.SawbladeDiameter = CutoutsSawbladeDiameter;
            settings.CutoutsSettings.SawbladeCorrection = CutoutsSawbladeCorrection;

            settings.FeedSettings = FeedSettings;

            settings.SawAxisDataSettings = SawAxisDataSettings;
        }

        /// <summary>
        /// Broadcasts the loaded settings on Messenger.Default, one message per value, each with
        /// this instance as sender and a notification string from the Set vocabulary used by the
        /// OnMessage handlers. Most calls use the non-generic NotificationMessage constructor that
        /// takes sender, target and notification, so the value travels as the message's Target.
        /// Such messages reach recipients registered for the untyped NotificationMessage, such as
        /// OnMessageCommand here, which acts only on its command strings. Not every loaded value is
        /// sent; for example PlanProcessVacuum is read by GetSettings but has no message here.
        /// </summary>
        private void UpdateViewModels(Lib.Settings.Settings savedSettings)
        {
            // The connection values go out first, as separate IP and port messages, followed by
            // the whole ConnectionSettings value.
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ConnectionSettings.IPAddress, "SetIpAddress"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ConnectionSettings.Port, "SetIpPort"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ConnectionSettings, "SetConnectionSettings"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.GuiSettings.ListTypeSelectIndex, "SetListTypeSelectIndex"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.GuiSettings.PrinterFilePathName, "SetPrinterFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.GuiSettings.PlanProcessOverview, "SetPlanProcessOverviewLayout"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.GuiSettings.PlanProcessDetail, "SetPlanProcessDetailLayout"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.GuiSettings.ShowErrorType, "SetShowErrorMsgType"));
            
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LanguageSettings.CultureName, "SetCurrentCultureName"));
            
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.BackupPath, "SetBackupPath"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.SawbladeWidth, "SetSawbladeWidth"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.SawbladeOverhang, "SetSawbladeOverhang"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.SawbladeDiameter, "SetSawbladeDiameter"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.SawbladeHeight, "SetSawbladeHeight"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.GaugeCorrection, "SetGaugeCorrection"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.TrimMeasure, "SetTrimMeasure"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ZeroPointOffset, "SetZeroPointOffset"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.LowerCriticalMass, "SetLowerCriticalMass"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.UpperCriticalMass, "SetUpperCriticalMass"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.CuttingHeightController, "SetCuttingHeightController"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ChippingEnabled, "SetChippingEnabled"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.TensionfreeType, "SetTensionfreeType"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.EdgeOfTensionfreeImersion, "SetEdgeForTensionfreeImersion"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.MaxRestTensionfree, "SetMaxRestTensionfree"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.UnitIsMillimeter, "SetUnitIsMillimeter"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.CutPlansSetZeroPoint, "SetCutPlansSetZeroPoint"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.CutPlansRemainingPieceBack, "SetCutPlansRemainingPieceBack"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.NumberPlatesSideBySide, "SetNumberPlatesSideBySide"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.NumberPlatesOverEachOther, "SetNumberPlatesOverEachOther"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.NotConfirm, "SetNotConfirm"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.PrinterEnable, "SetPrinterEnable"));
            // This call alone is built as NotificationMessage<bool>, so its Content is the flag
            // and it reaches recipients registered for that type. This class's bool OnMessage
            // handler is among them and assigns OptimizerEnable before GetSettings sets it again.
            Messenger.Default.Send(new NotificationMessage<bool>(this, savedSettings.ParamSettings.OptimizerEnable, "SetOptimizerEnable"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.PrintingTest, "SetPrintingTest"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.OrderOfStripProcessing, "SetOrderOfStripProcessing"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.OrderOfCrossheadProcessing, "SetOrderOfCrossheadProcessing"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.TensionCutOut, "SetTensionCutOut"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ShowSizer, "SetShowSizer"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.AutomaticJumpToNextPlan, "SetAutomaticJumpToNextPlan"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ScoringUnitInfoFilePathName, "SetScoringUnitInfoFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.CurrentMaterial, "SetCurrentMaterial"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.TechdataSelection, "SetTechDataSelection"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.CurrentPostforming, "SetCurrentPostforming"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.PostformingDataSelection, "SetPostformingDataSelection"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ScoringDepth, "SetScoringDepth"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.PlanCopyEnable, "SetPlanCopyEnable"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.MinimumWidthForAutoTurnTable, "SetMinimumWidthForAutoTurnTable"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.WasteFlapWidth, "SetWasteFlapWidth"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.DestackingConveyorWidth, "SetDestackingConveyorWidth"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.DestackingConveyorWidth, "SetDestackingConveyorWidth"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.WasteShreddingActive, "SetWasteShreddingActive"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ForceTrimming, "SetForceTrimming"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ToasterDelay, "SetToasterDelay"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ParamSettings.ResetTechDataToManual, "SetResetTechDataToManual"));
            
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.PlanProcessFilePathName, "SetPlanProcessFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.SelectedComponentInfo, "SetSelectedComponentInfo"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.LabelFilePathName, "SetPlanProcessProgSettingsLabelFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.PlanIndex, "SetPlanIndex"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.FromManualCuttingPlansBool, "SetFromManualCuttingPlansBool"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.FromSydevanPlansBool, "SetFromSydevanPlansBool"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.SydevanFilePathName, "SetSydevanFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.PlanProcessFileOriginalFolder, "SetPlanProcessFileOriginalFolder"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.PlanProcessFileWorkingFolder, "SetPlanProcessFileWorkingFolder"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.PlanProcessFileFinishedFolder, "SetPlanProcessFileFinishedFolder"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.MaximumUndefinedRest, "SetMaximumUndefinedRest"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.MaximumWeight, "SetMaximumWeight"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PlanProcessSettings.MaterialDensity, "SetMaterialDensity"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.SingleCutSettings.AbsoluteMeasure, "SetAbsoluteMeasure"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.SingleCutSettings.SingleCutMeasureValue, "SetSingleCutMeasureValue"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.StripSettings.LeftOverInFront, "SetLeftOverInFront"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.StripSettings.LeftOverMeasureValue, "SetLeftOverMeasureValue"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.StripSettings.StripProgListFilePathName, "SetStripProgListFilePathName"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.RabbetSettings.NutProgListFilePathName, "SetRabbetProgListFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.RabbetSettings.CuttingOverlap, "SetCuttingOverlap"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.LabelPrinterListFilePathName, "SetLabelPrinterListFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.LabelPrinterRemainderFilePathName, "SetRemainderLabelFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.PrintJob, "SetLabelPrinterSettings"));
            // The print count and time are sent as the stored PrintCountType and PrintTimeType
            // values, not as the enum values GetSettings derives from them.
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.PrintCountType, "SetLabelPrintCount"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.Options, "SetLabelPrinterOptionSettings"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.LabelPrinterSettings.PrintTimeType, "SetLabelPrintTime"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.ListFilePathName, "SetFormatProgListFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.FilePathName, "SetFormatProgSettingsFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.LabelFilePathName, "SetFormatProgSettingsLabelFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.ManuelInput, "SetFormatProgManuelInput"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.IsLengthSelected, "SetFormatProgIsLengthSelected"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.VeneerLengthPosition, "SetFormatProgVeneerLengthPosition"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FormatSettings.VeneerWidthPosition, "SetFormatProgVeneerWidthPosition"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.ManuelCuttingPlanSettings.FilePathName, "SetOptimizeFilePathName"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.MaintenanceSettings, "SetMaintenanceSettings"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.TechDataSettings, "SetTechDataSettings"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.PostformingDataSettings, "SetPostformingDataSettings"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FeedDataSettings, "SetFeedDataSettings"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.MiterCutSettings, "SetMiterCutSettings"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.CutoutsSettings.FilePathName, "SetCutoutsProgSettingsFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.CutoutsSettings.LabelFilePathName, "SetCutoutsProgSettingsLabelFilePathName"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.CutoutsSettings.IsLengthSelected, "SetCutoutsProgIsLengthSelected"));

            Messenger.Default.Send(new NotificationMessage(this, savedSettings.FeedSettings, "SetFeedSettings"));
            Messenger.Default.Send(new NotificationMessage(this, savedSettings.SawAxisDataSettings, "SetSawAxisDataSettings"));
        }

        /// <summary>
        /// Saves the current settings to the settings file.
        /// </summary>
        protected virtual void SaveSettings()
        {
            // Builds a new SettingsFile, fills its content from the current properties through
            // SetSettings and writes it with the newer-format handler, so LoadSettings reads the
            // older format but this method never writes it. Derived classes may override it, and
            // OnMessageCommand calls whichever override is in effect.
            var settingsFile = new SettingsFile();
            // Starting from a new SettingsFile rather than the loaded one means any file content
            // that SetSettings does not write gets the new object's initial values, not the values
            // that were loaded.
            SetSettings(settingsFile.FileContent);
            _settingsFileNew.SaveNew(settingsFile);
        }
        #endregion
    }
    #endregion
}
