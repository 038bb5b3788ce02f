using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Controls.Notifications;
using Soldetia.Shared.WPF.Lib.IPC;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using TechnologyDataBaseModel = Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Represents the plan processing page view model.
    /// </summary>
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// Check the CowinPcKom and Mailslot.
        /// </summary>
        private void CheckOptimizerCommunication()
        {
            // With no error display configured the connection check is skipped entirely, and no
            // message is sent to COWIN.
            if (_showErrorType == ShowErrorType.None)
            {
                return;
            }

            // Both settings come from the message bus, so they are fetched once, before any retry,
            // and are not re-read between attempts.
            var communicationConfig = SendNotificationMessageAction<CommunicationConfigs>("GetCommunication");
            var ipcCowinIniPath = SendNotificationMessageAction<string>("GetPathCoWinData");
            IMessageBoxService messageBoxService = ApplicationServices.GetService<IMessageBoxService>();

            var res = MessageDialogResult.Retry;

            // This loop repeats only when the message box comes back with something other than Ok,
            // meaning the operator chose Retry. A successful send, the toaster, or a disabled
            // mailslot all set Ok and end the loop.
            while (res != MessageDialogResult.Ok)
            {
                // The check message is sent only when the mailslot, the Sydevan labelling and
                // printing are all enabled. In every other case the method ends without a send.
                if (communicationConfig.MailslotEnable && LabelToSydevanEnable && PrintingEnabled)
                {
                    if (COIPC.Send("// PC7000 check connection!", ipcCowinIniPath))
                    {
                        var info = "Command '{0} {1}' is sent to COWIN".FormatWith("// PC7000 check connection!", ipcCowinIniPath);
                        SendOutputMessage(info, false);
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(info);
                        // A single successful send is enough to leave the loop.
                        res = MessageDialogResult.Ok;
                    }
                    else
                    {
                        var str = "Fehler beim Senden über IPC - Kommando: [{0}] CowinIni: [{1}]".FormatWith("// PC7000 check connection!", ipcCowinIniPath);
                        string msg = COIPC.LastErrorMessage;
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write(str, msg);
                        if ((_showErrorType & ShowErrorType.Toaster) == ShowErrorType.Toaster)
                        {
                            //// Toaster Window
                            var content = new NotificationContent()
                            {
                                Title = Phrase2String.GetString("MailslotErrorTitle"),
                                Message = str.FormatWith("Info: [{0}]", msg),
                                Type = NotificationType.Error,
                            };

                            _notificationManager.Show(
                                content,
                                "WindowArea",
                                TimeSpan.FromSeconds(ToasterDelay),
                                () => { Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("OnClick Toaster Window"); },
                                null);
                            // The toaster cannot ask for a retry, so showing it ends the loop. If
                            // the message box bit is also set, the dialog that follows still
                            // decides the final result.
                            res = MessageDialogResult.Ok;
                        }

                        if ((_showErrorType & ShowErrorType.Messagebox) == ShowErrorType.Messagebox)
                        {
                            // Without a message box service the operator cannot be asked to retry,
                            // so the method gives up instead of looping.
                            if (messageBoxService == null)
                            {
                                return;
                            }

                            ////Error Dialog
                            var info = new MessageDialogInfo
                            {
                                Title = Phrase2String.GetString("MailslotErrorTitle"),
                                Text = str.FormatWith("Info: [{0}]", msg),
                                Icon = MessageBoxImage.Exclamation,
                                AcceptButton = Phrase2String.GetString("ButtonOK"),
                                DeclineButton = Phrase2String.GetString("ButtonRetry"),
                                DefaultResult = MessageDialogResult.Ok
                            };

                            // The decline button is labelled Retry. Any result other than Ok sends
                            // the loop back for another attempt.
                            res = messageBoxService.ShowMessageDialog(info);
                        }
                    }
                }
                else
                {
                    res = MessageDialogResult.Ok;
                }
            }
        }

        /// <summary>
        /// The OnCommand Zoom 100 percent in overview page.
        /// </summary>
        private void OnCommandZoom100Overview()
        {
            // The overview view treats 1.0 as 100 percent. The detail view uses 0.9 as its 100
            // percent level instead.
            ZoomOverview = 1.0;
        }

        /// <summary>
        /// Checks the OnCommand Zoom 100 percent is can execute or not in overview page.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoom100Overview()
        {
            // The comparison is exact. After several 0.1 steps the floating point value may land
            // near 1.0 without being equal to it, and then the command stays enabled.
            return !ZoomOverview.Equals(1.0);
        }

        /// <summary>
        /// The OnCommand Zoom in in overview page.
        /// </summary>
        private void OnCommandZoomInOverview()
        {
            ZoomOverview += 0.1;
        }

        /// <summary>
        /// Checks the OnCommand Zoom in is can execute or not in overview page.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoomInOverview()
        {
            // The bound is checked before the step is taken, so one step of 0.1 can move the value
            // past UpperBound.
            return ZoomOverview < _zoomRange.UpperBound;
        }

        /// <summary>
        /// The OnCommand Zoom out in overview page.
        /// </summary>
        private void OnCommandZoomOutOverview()
        {
            ZoomOverview -= 0.1;
        }

        /// <summary>
        /// Checks the OnCommand Zoom out is can execute or not in overview page.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoomOutOverview()
        {
            // As with zooming in, one step of 0.1 can move the value below LowerBound.
            return ZoomOverview > _zoomRange.LowerBound;
        }

        /// <summary>
        /// The OnCommand BeginCutting, Restart the process.
        /// </summary>
        private void OnCommandBeginWorkflow()
        {
            RestartPlanProcess();
        }

        /// <summary>
        /// The OnCommand Restart, Restart the process from the beginning.
        /// Used after OnCommandNextPlan and OnCommandPreviousPlan, When you
        /// click on RestartCutting, it resets the plan to the first plan.
        /// </summary>
        private void OnCommandRestartFromBeginning()
        {
            // The file is read again starting at the current plan, with _currentPlanIndex + 1 because the
            // plan number is 1-based. Reading it again throws away any changes made during the
            // run, such as added chipping cuts, before the workflow restarts.
            Plaene = PlanProcessModelService.ReadData(ActualFilename, Stack, _currentPlanIndex + 1);
            OnCommandBeginWorkflow();
        }

        /// <summary>
        /// Checks the OnCommand BeginCutting is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandBeginWorkflow()
        {
            return FileOk;
        }

        /// <summary>
        /// The OnCommand Zoom 100 percent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnCommandZoom100()
        {
            // On the detail view, 0.9 is the value that counts as 100 percent.
            Zoom = 0.9;
        }

        /// <summary>
        /// Checks the OnCommand Zoom 100 percent is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoom100()
        {
            // This is an exact comparison, so a value reached through repeated 0.1 steps may not
            // match 0.9.
            return !Zoom.Equals(0.9);
        }

        /// <summary>
        /// The OnCommand Zoom in.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnCommandZoomIn()
        {
            Zoom += 0.1;
        }

        /// <summary>
        /// Checks the OnCommand Zoom in is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoomIn()
        {
            return Zoom < _zoomRange.UpperBound;
        }

        /// <summary>
        /// The OnCommand Zoom out.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnCommandZoomOut()
        {
            Zoom -= 0.1;
        }

        /// <summary>
        /// Checks the OnCommand Zoom out is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandZoomOut()
        {
            return Zoom > _zoomRange.LowerBound;
        }

        /// <summary>
        /// Checks the OnCommand Automatic Demo is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool CanExecuteAutomaticDemoCommand()
        {
            return FileOk;
        }

        /// <summary>
        /// The OnCommand Automatic Next Plan.
        /// </summary>
        private void OnCommandAutomaticNextPlan()
        {
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre OnCommandAutomaticNextPlan");
            // Resetting the sub-plan and cut indices makes the next plan start at its first cut.
            Plaene.AktPlanNr = 0;
            Plaene.AktSchnittNr = 0;

            // Plans whose Reststueck is zero or negative are skipped, starting from the current
            // plan. If the end of the list is reached, the index wraps to plan 0, and plan 0 is
            // then used without checking its Reststueck.
            while (Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck <= 0)
            {
                _currentPlanIndex++;
                if (_currentPlanIndex >= Plaene.PlanList.Count())
                {
                    _currentPlanIndex = 0;
                    break;
                }
            }

            GetPlanInfo(Plaene, _currentPlanIndex);
            // The scale has to be recalculated before the workflow restarts, so that the new plate
            // size is shown.
            CalculateScale(true);
            OnCommandBeginWorkflow();

            if (Plaene != null)
            {
                UpdatePlanWorkflowInfo(_currentPlanIndex + 1, Plaene.PlanList.Count());
                SendNotificationMessage("SetPlanIndex", _currentPlanIndex);
            }

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post OnCommandAutomaticNextPlan");
        }

        /// <summary>
        /// The OnCommand Next Plan.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnCommandNextPlan()
        {
            Plaene.AktPlanNr = 0;
            Plaene.AktSchnittNr = 0;
            // Nothing here checks the upper bound. The caller relies on
            // OnCanExecuteCommandNextPlan, which keeps _currentPlanIndex below PlanList.Count - 1.
            _currentPlanIndex++;
            GetPlanInfo(Plaene, _currentPlanIndex);
            ItemsPanelInfo.YCount = Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel;
            ItemsPanelInfo.XLength = Plaene.PlanList[_currentPlanIndex].Plattendaten.Laenge;
            ItemsPanelInfo.YLength = Plaene.PlanList[_currentPlanIndex].Plattendaten.Dicke;
            CalculateScale(true);
            OnCommandBeginWorkflow();

            if (Plaene != null)
            {
                UpdatePlanWorkflowInfo(_currentPlanIndex + 1, Plaene.PlanList.Count());
                SendNotificationMessage("SetPlanIndex", _currentPlanIndex);
            }
        }

        /// <summary>
        /// pn is a 1-based plan number. loading = true updates the display without restarting the
        /// workflow.
        /// </summary>
        private void GoToPlan(int pn, bool loading = false)
        {
            var planIndex = pn - 1;

            // A plan number outside 1..TotalPlans is ignored, and the current plan is left
            // unchanged.
            if (planIndex >= TotalPlans || planIndex < 0)
            {
                return;
            }

            Plaene.AktPlanNr = 0;
            Plaene.AktSchnittNr = 0;
            _currentPlanIndex = planIndex;
            GetPlanInfo(Plaene, _currentPlanIndex);

            IPlan planInfo = Plaene.PlanList[_currentPlanIndex];

            if (planInfo != null)
            {
                if (_feedController != null && UseVacuumFeed)
                {
                    // The feed check uses the new _currentPlanIndex, so the index has to be assigned before
                    // this call.
                    CanVacuumFeedProcessed = _feedController.CanVacuumFeedProcessed(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);
                }

                ItemsPanelInfo.YCount = planInfo.Plattendaten.Stapel;
                ItemsPanelInfo.XLength = planInfo.Plattendaten.Laenge;
                ItemsPanelInfo.YLength = planInfo.Plattendaten.Dicke;

                //// Only for changes in the page headers (quick navigation in the process)
                if (_techDataEnable)
                {
                    SetTechData(planInfo);
                }

                if (_postformingEnable)
                {
                    SetPostformingData(planInfo);
                }

                SetPageHeader();

                CalculateScale(true);

                // While a file is loading, the workflow is not restarted for each plan that gets
                // selected.
                if (!loading) 
                {
                    OnCommandBeginWorkflow();
                }

                if (Plaene != null)
                {
                    UpdatePlanWorkflowInfo(_currentPlanIndex + 1, Plaene.PlanList.Count());
                    SendNotificationMessage("SetPlanIndex", _currentPlanIndex);
                }
            }
        }

        /// <summary>
        /// Sets the Technologiedaten.
        /// </summary>
        /// <param name="planInfo">PlanInfo</param>
        private void SetTechData(IPlan planInfo)
        {
            if (_useTechDataActive)
            {
                // The configured use type decides which key selects the technology data:
                // Materialgruppe for Material, Materialart otherwise.
                var tdSelection = _techDataConfigs.TechdataUseType == TechdataUseType.Material ? planInfo.Plattendaten.Materialgruppe : planInfo.Plattendaten.Materialart;
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("SetTechData selection: {0} with Materialtype: {1}".FormatWith(tdSelection, _techDataConfigs.TechdataUseType.GetDescription<TechdataUseType>()));

                var material = TechDataService.GetMaterial(tdSelection);

                // A material found in the technology database is preferred over the plan's own
                // data. Clearing CurrentPlanProcessData makes the database material the one in
                // use.
                if (material != null)
                {
                    _currentMaterial = tdSelection;
                    SendNotificationMessage("SetCurrentMaterial", _currentMaterial);
                    TechDataService.SetCurrentMaterial(_currentMaterial);
                    TechDataService.CurrentPlanProcessData = null;
                    WorkFlowService?.UpdateTechData(material);
                }
                else
                {
                    var td = planInfo.Techdaten;

                    // If the database has no entry for the material, the plan's own technology
                    // data is used, but only when it is flagged as valid. Otherwise the previous
                    // settings stay in place.
                    if (td != null && td.TechnologyDataIsValid)
                    {
                        // The leading 0.0 fills the first field of MaterialData, because the plan
                        // data has no value for it.
                        TechDataService.CurrentPlanProcessData = new TechnologyDataBaseModel.MaterialData(
                            0.0,
                            td.Saegeblattueberstand,
                            td.Saegewagenvorschub,
                            td.Saegeblattdrehzahl,
                            td.Vorritzsaegedrehzahl,
                            td.PaketKlemmer,
                            td.DruckBalken,
                            td.Anpresser,
                            td.Ausrichter1,
                            td.Ausrichter2,
                            td.Funktion1,
                            td.Funktion2,
                            td.Funktion3,
                            td.Stufen);

                        WorkFlowService?.UpdateTechData(TechDataService.CurrentPlanProcessData);
                    }
                }
            }
            else
            {
                // When per-plan technology data is not active, the material selected last stays in
                // force for every plan.
                var material = TechDataService.GetMaterial(_currentMaterial);

                if (material != null)
                {
                    TechDataService.SetCurrentMaterial(_currentMaterial);
                    TechDataService.CurrentPlanProcessData = null;
                    WorkFlowService?.UpdateTechData(material);
                }
            }
        }

        /// <summary>
        /// Checks OnCommand Next Plan is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandNextPlan()
        {
            bool isValid = false;

            try
            {
                if (Plaene != null)
                {
                    //// Nur ohne Komprimierung / Querschnitt
                    if ((Plaene.AktSchnittNr == 1 && Plaene.AktPlanNr == 0) || (Plaene.AktSchnittNr == 0 && Plaene.AktPlanNr == 0))
                    {
                        //// Nicht der letzte Plan
                        if (Plaene.PlanList != null && _currentPlanIndex < Plaene.PlanList.Count - 1 && Plaene.PlanList.Count > 1)
                        {
                            isValid = true;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                isValid = false;
            }

            if (_feedController != null)
            {
                // While the feed workflow is running, plan navigation is always blocked, whatever
                // the plan state.
                isValid = isValid && !_feedController.WorkflowRunning.Value;
            }

            return isValid;
        }

        /// <summary>
        /// The OnCommand Previous Plan.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnCommandPreviousPlan()
        {
            Plaene.AktPlanNr = 0;
            Plaene.AktSchnittNr = 0;
            // Nothing here checks the lower bound. OnCanExecuteCommandPreviousPlan allows the
            // command only when _currentPlanIndex > 0.
            _currentPlanIndex--;
            GetPlanInfo(Plaene, _currentPlanIndex);
            ItemsPanelInfo.YCount = Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel;
            ItemsPanelInfo.XLength = Plaene.PlanList[_currentPlanIndex].Plattendaten.Laenge;
            ItemsPanelInfo.YLength = Plaene.PlanList[_currentPlanIndex].Plattendaten.Dicke;
            CalculateScale(true);
            OnCommandBeginWorkflow();

            if (Plaene != null)
            {
                UpdatePlanWorkflowInfo(_currentPlanIndex + 1, Plaene.PlanList.Count());
                SendNotificationMessage("SetPlanIndex", _currentPlanIndex);
            }
        }

        /// <summary>
        /// Checks OnCommand Previous Plan is can execute or not.
        /// </summary>
        /// <returns>If True then Execute.</returns>
        private bool OnCanExecuteCommandPreviousPlan()
        {
            bool isValid = false;

            try
            {
                if (Plaene != null)
                {
                    //// Nur ohne Komprimierung / Querschnitt
                    if ((Plaene.AktSchnittNr == 1 && Plaene.AktPlanNr == 0) || (Plaene.AktSchnittNr == 0 && Plaene.AktPlanNr == 0))
                    {
                        //// Nicht der erste Plan
                        if (_currentPlanIndex > 0)
                        {
                            isValid = true;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                isValid = false;
            }

            if (_feedController != null)
            {
                isValid = isValid && !_feedController.WorkflowRunning.Value;
            }

            return isValid;
        }

        /// <summary>
        /// Notification Messages handling from MessageBus.
        /// </summary>
        /// <param name="msg">Specifies the message which is from the MessageBus.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Reviewed. Suppression is OK here.")]
        private void OnMessageFromWorkflow(NotificationMessage<BusinessLogic.Interface.WFCommands.BaseItem> msg)
        {
            // A malformed message is logged and dropped, and its Sync handle is never set.
            if (msg == null || msg.Notification == null || msg.Content == null)
            {
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write("{0}: {1}".FormatWith("NotifyUiWorkflow", "msg == null || msg.Notification == null || msg.Content == null"));
                return;
            }

            if (msg.Notification == "NotifyUiWorkflow")
            {
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("UI Notify: {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode));

                //// Vorritzsägen
                if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.JigSaw)
                {
                    var componentInfo = msg.Content.Tag as ComponentInfo;

                    if (ComponentInfoCol != null)
                    {
                        // IndexOf returns -1 when the tag is not a ComponentInfo or is not in the
                        // collection, and that -1 becomes ActualComponent.
                        ActualComponent = ComponentInfoCol.IndexOf(componentInfo);
                    }

                    CheckAutomaticTurnTable();
                    ForWareHouseRestBack();
                    // _cutStarted records that a cut was started on this page. The finished events below
                    // are acted on only when it is set, and they clear it again, so each start is
                    // matched by at most one OnCutFinished.
                    _cutStarted = true;
                }
                //// Zeitpunkt zum drucken bzw. speichern
                else if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.LabelToSydevan)
                {
                    var componentInfo = msg.Content.Tag as ComponentInfo;

                    if (ComponentInfoCol != null)
                    {
                        ActualComponent = ComponentInfoCol.IndexOf(componentInfo);
                    }

                    ForWareHouseRestBack();
                    _cutStarted = true;
                }
                else if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.PckLayerCutfinsihed && _cutStarted)
                {
                    //// Ende vom Plan erreicht
                    OnCutFinished();
                    CanStart = false;
                    _cutStarted = false;
                }
                else if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.PckSideCutFinished && _cutStarted)
                {
                    //// Ende vom Plan erreicht
                    OnCutFinished();
                    CanStart = false;
                    _cutStarted = false;
                }
                else if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.PckLayerCutStarted)
                {
                    //// WFStartCut Ack aktivieren "CanStart = true"
                    CanStart = true;
                }
                else if (msg.Content.CutMode == BusinessLogic.Interface.WFCommands.CutMode.PckSideCutStarted)
                {
                    //// WFStartCut Ack aktivieren "CanStart = true"
                    CanStart = true;
                    if (UseVacuumFeed || UseLiftingTable || UseRobotFeed)
                    {
                        // When the side cut starts, the pending feed operation is cancelled for
                        // any of the automatic feed types.
                        _feedController?.Cancel(0);
                    }
                }

                // The workflow waits on this handle. It is signalled only after the UI state above
                // has been updated, so the workflow resumes with CanStart and ActualComponent
                // already set.
                if (msg.Content.Sync != null && !msg.Content.Sync.SafeWaitHandle.IsClosed)
                {
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("UI Sync {0}: {1}".FormatWith("NotifyUiWorkflow", msg.Content.CutMode));

                    // The handle can still be closed between the IsClosed check and Set, so
                    // disposal is caught and logged rather than allowed to throw.
                    try
                    {
                        msg.Content.Sync.Set();
                    }
                    catch (ObjectDisposedException exception)
                    {
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write("{0}: {1} {2}".FormatWith("NotifyUiWorkflow", msg.Notification, exception));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Positions of the creating rectangle (Y-Coordinate) in detail page.
        /// </summary>
        /// <param name="dif">diference</param>
        private void RePositionDetailRects(double dif)
        {
            // This works on the sub-plan that the detail view paints, which is not the overview's
            // StreifenList.
            foreach (var stripes in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StreifenList)
            {
                foreach (var rect in stripes.BauteilList)
                {
                    rect.Y -= dif;
                }
            }
        }

        /// <summary>
        /// Sets the Positions of the creating rectangle (Y-Coordinate) in overview page.
        /// </summary>
        /// <param name="dif">diference</param>
        private void RepositionOverviewRects(double dif)
        {
            //// Attention!: Plaene.PlanList[_currentPlanIndex].StreifenList -> Overview page but PaintList is established through Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr]
            //// If you check the Overview page and switch to the detail page "ArgumentOutOfRange" exception is triggered
            foreach (var stripes in Plaene.PlanList[_currentPlanIndex].StreifenList)
            {
                foreach (var rect in stripes.BauteilList)
                {
                    rect.Y -= dif;
                }
            }
        }

        /// <summary>
        /// Runs after a plate width is measured. It rebuilds the first cuts of the current sub-plan
        /// so the extra width is removed by chipping cuts.
        /// </summary>
        private void OnPlateSizeCalculated()
        {
            // The flag starts out true, so every early return below reports the plate as too
            // small. The one exception is the return for chipping being switched off.
            PlateTooSmall = true;

            if(!FileOk)
            {
                return;
            }

            // The plan is not changed while a workflow is running, because its cut list is in use.
            if (WorkFlowService.WorkflowInProcess())
            {
                return;
            }

            if (Plaene == null || Plaene.PlanList == null)
            {
                return;
            }

            if (!ChippingActivated)
            {
                PlateTooSmall = false;
                return;
            }

            IPlan plan = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];

            // The first measurement stores a copy of the unchanged plan. Later measurements start
            // again from that copy, so chipping cuts never pile up across repeated measurements.
            if (Plaene.OriginalPlanForChipping == null)
            {
                //// Here initialize the original plan for chipping.
                if (plan is Model.PlanProcessModel.HauptPlan)
                {
                    Plaene.OriginalPlanForChipping = new Model.PlanProcessModel.HauptPlan(plan);
                }
                else if (plan is Model.PlanProcessModel.KopfPlan)
                {
                    Plaene.OriginalPlanForChipping = new Model.PlanProcessModel.KopfPlan(plan);
                }
                else if (plan is Model.PlanProcessModel.QuerstreifenHauptPlan)
                {
                    Plaene.OriginalPlanForChipping = new Model.PlanProcessModel.QuerstreifenHauptPlan(plan);
                }
            }
            else
            {
                //// Now restore the original plan.
                //// It's important for the chipping later, that the plan possesses all of its original elements,
                //// for instance Restammasse, Ruecksprung etc.
                if (plan is Model.PlanProcessModel.HauptPlan)
                {
                    Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new Model.PlanProcessModel.HauptPlan(Plaene.OriginalPlanForChipping);
                }
                else if (plan is Model.PlanProcessModel.KopfPlan)
                {
                    Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new Model.PlanProcessModel.KopfPlan(Plaene.OriginalPlanForChipping);
                }
                else if (plan is Model.PlanProcessModel.QuerstreifenHauptPlan)
                {
                    Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new Model.PlanProcessModel.QuerstreifenHauptPlan(Plaene.OriginalPlanForChipping);
                }

                // plan must point at the restored copy, because the changes below have to land in
                // the list entry and not in the replaced object.
                plan = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];
            }

            var currentMeasuredWidth = CurrentValue;

            var cuttingOverlap = SendNotificationMessageAction<double>("GetCuttingOverlap");

            // The measured width is written into the plate data of the plan in the list, which is
            // the same object as plan.
            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Breite = currentMeasuredWidth;

            var upperCriticalMass = SendNotificationMessageAction<double>("GetUpperCriticalMass");
            
            var totalMasse = GetTotalMeasure(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr]);

            // The value is overwritten with the first cut's size, and from here on that size is
            // the reference for the width comparison.
            totalMasse = plan.SchnittList.First().Mass;

            // A plate narrower than the first cut keeps PlateTooSmall true, and no cuts are
            // changed.
            if (currentMeasuredWidth < totalMasse)
            {
                return;
            }

            PlateTooSmall = false;

            //// Check if, after cutting out the old plan, the remaining part of the plate is big enough for a class 1 cut.
            if (plan.Plattendaten.BesBreiteOben - _sawBladeWidth < upperCriticalMass)
            {
                plan.SchnittList.Last().Chipping = true;
            }

            // If the leftover strip after the first cut and one blade width is larger than the
            // critical size, no chipping is needed at the start.
            if (currentMeasuredWidth - totalMasse - _sawBladeWidth > upperCriticalMass)
            {
                plan.SchnittList.First().Chipping = false;
            }
            else
            {
                //// If the new Mass (Measure) is wider than the current setting, widen it.
                plan.SchnittList.First().Mass = currentMeasuredWidth - (_sawBladeWidth - cuttingOverlap);

                //// Add chipping in the beginning of cutting plan.
                {
                    // Logic for inserting chippings
                    // =============================

                    double diff = (plan.SchnittList.First().Mass - totalMasse);

                    // One chipping cut goes in at index 1 for each blade width minus overlap still
                    // to be removed. Example: first cut 97, reference 90 gives diff 7, then 4,
                    // then 1, then -2, so three cuts are inserted.
                    while (diff > 0 && _sawBladeWidth > cuttingOverlap)
                    {
                        plan.SchnittList.Insert(1, new Model.PlanProcessModel.Schnitt(-cuttingOverlap, null, chipping: true));

                        diff -= (_sawBladeWidth - cuttingOverlap);
                    }

                    // The last inserted cut overshot, so it is taken out again. In the example,
                    // two cuts remain and diff is -2.
                    if (plan.SchnittList.First().Mass - totalMasse > 0 && _sawBladeWidth > cuttingOverlap)
                    {
                        plan.SchnittList.RemoveAt(1);
                    }

                    // diff goes back up to the remainder of the final step. In the example, -2 + 3
                    // = 1.
                    diff += (_sawBladeWidth - cuttingOverlap);// minimum cut for chipping

                    // The remainder becomes a cut sized diff - blade width, which is 1 - 4 = -3 in
                    // the example. It is placed at index 1, and the total comes back to three
                    // chipping cuts.
                    plan.SchnittList.Insert(1, new Model.PlanProcessModel.Schnitt(diff - _sawBladeWidth, null, true, false));
                }
            }

            // The view is redrawn from the changed sub-plans.
            PaintDetailComponents(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene);
        }

        public bool CanStart
        {
            get { return _canStart; }
            set { _canStart = value; }
        }

        private void OnAutomaticMeasuringDone()
        {
            // Automatic measuring goes through the same path as a manual measurement.
            OnPlateSizeCalculated();
        }
    }
}
