/*
 * Partial view-model code that loads plan files and drives the automatic turn table while plans
 * are cut. OnMessage reacts to messenger notifications: it shows a feed toast or hands a file path
 * to LoadFile, but only in the allowed mode combinations and while no workflow is running.
 * LoadFile resets the plan index, loads the file, reports failures in dialogs, and then rebuilds
 * header, scale and plans. The turn-table checks read the shared Plaene, _currentPlanIndex,
 * AktPlanNr and AktSchnittNr state to decide, at the last or second-to-last cut, whether to turn,
 * turn back or push out. The CheckPlanFor methods validate a loaded file's plate data and warn
 * about mismatches.
 */
#region usings

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Drawings.DrawItems;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common;
using Soldetia.Shared.UIService.Interface;
using System.Windows.Controls;
using System.Windows;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Controls.Notifications;
using Soldetia.Shared.WPF.Localization;
using Soldetia.PC7000.Model.PlanProcessModel;

#endregion usings

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    #region public partial class PlanProcessPageViewModel : PageViewModel

    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="msg"></param>
        private void OnMessage(NotificationMessage<string> msg)
        {
            // Only an output message whose content equals the description text of
            // FeedTyp.Vakuumabhebevorrichtung triggers the manual-feed toast; other output
            // messages are ignored here.
            if (msg.Notification == "SetOutputMessage" && msg.Content == EnumUtil.GetDescription(FeedTyp.Vakuumabhebevorrichtung))
            {
                // The toast text comes from localized phrases, so the logged line and the shown
                // notification match in the current UI language.
                var loadingFeedManual = new NotificationContent
                {
                    Title = Phrase2String.GetString("LoadingFeedManual"),
                    Message = Phrase2String.GetString("LoadingFeedInFrontOf"),
                    Type = NotificationType.Notification
                };
                
                // Title and message are joined and written to the info log before the toast is
                // shown.
                var text = $"{loadingFeedManual.Title}, - {loadingFeedManual.Message}";
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(text);
                     
                // The toast is placed in the "WindowArea" target and stays visible for
                // ToasterDelay seconds; clicking it only writes a log entry.
                _notificationManager.Show(loadingFeedManual,
                    "WindowArea",
                    TimeSpan.FromSeconds(ToasterDelay),
                    () =>
                    {
                        // Callback
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("OnClick Toaster Window");
                    });
            }

            // Both file-path notifications share this branch, and the notification name later
            // decides whether the file is queued for the vacuum feed and whether it is loaded.
            if (msg.Notification == "SetSydevanFilePathName" || msg.Notification == "SetTransferFilePathName")
            {
                // The plan index is reset before the empty-name check, so even an empty path moves
                // the selection back to the first plan.
                _currentPlanIndex = 0;
                var filename = msg.Content;

                // An empty or null path ends handling here, with nothing queued and nothing
                // loaded.
                if (filename.IsNullOrEmpty()) return;

                // When plans come from manual cutting while the automatic plan process is active,
                // a file load is refused; the localized text gets the file name through its format
                // placeholder.
                if (_fromManualCuttingPlans && _automaticPlanProcess)
                {
                    var inform = String.Format(Phrase2String.GetString("PlanProcessFileLoadErrorInManualCuttingMode"),
                        filename);
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write(inform);

                    // The dialog is shown only when no workflow is running, so a running process
                    // is not interrupted by a modal box; the error is logged either way.
                    if (!WorkFlowService.WorkflowInProcess())
                    {
                        MessageBoxService?.ShowMessageDialog(new MessageDialogInfo
                        {
                            Title = Phrase2String.GetString("TitleError"),
                            Text = inform,
                            Icon = MessageBoxImage.Warning,
                            AcceptButton = Phrase2String.GetString("ButtonOK"),
                            DefaultResult = MessageDialogResult.Cancel
                        });
                    }

                    // Returning here keeps the refused file out of the feed controller and out of
                    // LoadFile.
                    return;
                }

                // Transfer files are queued in the feed controller whenever the vacuum feed is
                // used, whether or not they are loaded into the view below.
                if (msg.Notification == "SetTransferFilePathName" && UseVacuumFeed)
                {
                    _feedController?.AddWorkItem(filename);
                }

                // A file is loaded in two cases only: a transfer file with vacuum feed in
                // automatic mode, or a Sydevan file in manual (non-automatic) mode. For example, a
                // Sydevan file arriving in automatic mode is neither loaded nor queued.
                if ((UseVacuumFeed && _automaticPlanProcess && msg.Notification == "SetTransferFilePathName") ||
                    (msg.Notification == "SetSydevanFilePathName" && !_automaticPlanProcess))
                {
                    // Loading is skipped while a workflow runs so the plans being cut are not
                    // replaced mid-process.
                    if (!WorkFlowService.WorkflowInProcess())
                    {
                        LoadFile(filename);
                        // In multi-feed mode the multi-feed command follows each successful or
                        // failed load, because LoadFile's result is not checked here.
                        if (FeedWorkflowType == FeedWorkflowType.Multi) OnCommandMultiFeed();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when Plaene is non-null after loading. withErrorMessage set to false
        /// silences all error dialogs, which suits callers that load in the background; stack is
        /// only passed on to LoadOldComponentFile.
        /// </summary>
        public bool LoadFile(string fileName, bool withErrorMessage = true, int stack = 0)
        {
            // Every load starts at the first plan, whatever plan was selected before.
            this._currentPlanIndex = 0;

            var filename = fileName;
            // ReSharper disable once ConvertIfStatementToReturnStatement
            if (filename.IsNullOrEmpty()) return false;

            // ActualFilename is set before loading, so error dialogs and the later notifications
            // carry the requested name even when loading throws.
            try
            {
                // All exceptions from loading are caught here; each catch only shows the error
                // dialog, so the method continues to the header and plan reset below instead of
                // throwing to the caller.
                ActualFilename = filename;
                LoadOldComponentFile(ActualFilename, stack);
            }
            catch (NullReferenceException)
            {
                // NullReferenceException, ArgumentOutOfRangeException and any other exception are
                // handled the same way: a dialog naming the file, if dialogs are enabled.
                if (withErrorMessage)
                {
                    MessageBoxServiceDialog(ActualFilename);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                if (withErrorMessage)
                {
                    MessageBoxServiceDialog(ActualFilename);
                }
            }
            catch (Exception)
            {
                if (withErrorMessage)
                {
                    MessageBoxServiceDialog(ActualFilename);
                }
            }

            // Besides exceptions, FileOk being false with a non-empty name also counts as a failed
            // load and shows the dialog; after a thrown exception this can show a second dialog
            // for the same file.
            if (!FileOk && !ActualFilename.IsNullOrEmpty())
            {
                if (withErrorMessage)
                {
                    MessageBoxServiceDialog(ActualFilename);
                }
            }

            // Other listeners learn the current file name before header, scale and plans are
            // rebuilt.
            SendNotificationMessage("SetPlanProcessFilePathName", ActualFilename);
            SetPageHeader();
            CalculateScale(true);
            // CalculateScale runs before ResetPlans, so the drawing scale is set before the plans
            // are reset.
            ResetPlans();

            // The file name is broadcast again after the plans are reset.
            SendNotificationMessage("SetPlanProcessFilePathName", ActualFilename);

            // The plan container stores the file name it was loaded from when loading produced
            // plans.
            if (Plaene != null)
            {
                Plaene.Info.FileName = ActualFilename;
            }

            // A null Plaene after loading is reported as false, even though no exception reaches
            // the caller.
            return Plaene != null;
        }

        /// <summary>
        /// Passes a feed stack value to the workflow service; values outside 0 to 999 are dropped
        /// without notice, e.g. 1000 or -1 change nothing.
        /// </summary>
        private void SetFeedStackValue(int value)
        {
            if (value < 0 || value >= 1000) return;
            
            // The lifting table takes priority: when both statuses are enabled only the lifting
            // table receives the value, and when neither is enabled nothing is sent.
            if (LiftingTableStatusEnable)
            {
                WorkFlowService.LiftingTablePalletValue(value);
            }
            else if (VacuumFeedStatusEnable)
            {
                WorkFlowService.VacuumFeedPalletValue(value);
            }
        }

        /// <summary>
        /// Lets code outside the view model raise a property-changed notification for any named
        /// property.
        /// </summary>
        public void UpdateProperty(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Sends turn-table commands to the workflow service for the current cut. Only plans 0 and
        /// 1 are handled, and only at the last cut (turn or turn back) or the second-to-last cut
        /// (push out). The checks run in a fixed order: turn back with turn at beginning, then turn
        /// back alone, then turn at end.
        /// </summary>
        private void CheckAutomaticTurnTable()
        {
            if (Plaene == null) return;

            // This line reads PlanList[_currentPlanIndex] after the Plaene null check; the value read is not
            // used afterwards.
            var plan = Plaene.PlanList[_currentPlanIndex].Plattendaten.OverstandingTopLayer;
            // With the automatic turn table off or no workflow service, no command is sent.
            if (!_automaticTurnTableStatus || WorkFlowService == null) return;

            // plan1 is the current workflow plan (index AktPlanNr) inside the current plan item;
            // its turn-table settings drive every decision below.
            var plan1 = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];

            // This should fix the issue where TurnBackAtEnd is true on the last plan and causes it to fail
            bool lastPlan = false;

            // lastPlan becomes true for any AktPlanNr of 1 or more.
            if (Plaene.AktPlanNr >= 1)
            {
                lastPlan = true;
            }
            else if (Plaene.AktPlanNr + 1 == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1)
            {
                lastPlan = true;
            }

            // A plate shorter than the minimum width for the automatic turn table is never turned.
            if (plan1.TurnTableSettings.PlateLengthForTurnTable < _minimumWidthForAutoTurnTable)
                return;

            // Plans with index 2 or more get no turn-table command at all.
            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                // Both TurnBackAtEnd and TurnAtBeginning are checked first; since this block
                // always returns, the TurnBackAtEnd-only block below never sees this combination.
                if (plan1.TurnTableSettings.TurnBackAtEnd &&
                    plan1.TurnTableSettings.TurnAtBeginning)
                {
                    // The last cut is reached when AktSchnittNr is Count - 1; e.g. with 5 cuts,
                    // cut index 4 triggers the turn back.
                    if (Plaene.AktSchnittNr ==
                        Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                    {
                        // A simulated cutting measure at or below the rest-cut limit means a
                        // remainder cut is left, so the remainder-cut variant of the turn back is
                        // used and the plain turn back below is skipped.
                        if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) <= _minimumWidthForRestCutTurning)
                        {
                            SendOutputMessage("Drehtisch drehen auf 0° nach Restschnitt, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                    plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                    plan1.TurnTableSettings.PlateWidthForTurnTable), 
                                true);
                            // Arguments are the plate length and width from the plan's turn-table
                            // settings and the lastPlan flag computed above.
                            WorkFlowService.TurnTableBackRemainderCut(true, 
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable, 
                                lastPlan);
                            return;
                        }

                        // Without a small remainder the table turns back to 0° with the normal
                        // command.
                        SendOutputMessage("Drehtisch drehen auf 0°, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable), 
                            true);
                        WorkFlowService.TurnTableBack(true, 
                            plan1.TurnTableSettings.PlateLengthForTurnTable, 
                            plan1.TurnTableSettings.PlateWidthForTurnTable, 
                            lastPlan);
                    }
                    else if (Plaene.AktSchnittNr ==
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass >
                             _minimumWidthForAutoTurnTable)
                    {
                        // At the second-to-last cut, when the last cut is wider than the
                        // turn-table minimum and carries no IDs, a push-out is requested after the
                        // current cut.
                        if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList
                            .Count == 0)
                        {
                            // Push-out is only requested when the previous cut (LastSchnitt) has
                            // IDs; otherwise the method ends here.
                            if (LastSchnitt == null || LastSchnitt.IdList == null || LastSchnitt.IdList.Count <= 0) return;
                            SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                            WorkFlowService.PushOutAfterCut(true);
                        }
                    }

                    // Once the combined flags match for plan 0 or 1, the method ends here even if
                    // no cut position matched, so the later blocks are not evaluated.
                    return;
                }
            }

            // Reached with TurnBackAtEnd false, or with TurnAtBeginning false; the body matches
            // the block above and turns the table back to 0°.
            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                // TurnBackAtEnd without TurnAtBeginning uses the same last-cut and
                // second-to-last-cut rules as the combined case.
                if (plan1.TurnTableSettings.TurnBackAtEnd)
                {
                    if (Plaene.AktSchnittNr ==
                        Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                    {
                        if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) <= _minimumWidthForRestCutTurning)
                        {
                            SendOutputMessage("Drehtisch drehen auf 0° nach Restschnitt, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                    plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                    plan1.TurnTableSettings.PlateWidthForTurnTable), 
                                true);
                            WorkFlowService.TurnTableBackRemainderCut(true, 
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable, 
                                lastPlan);
                            return;
                        }

                        SendOutputMessage("Drehtisch drehen auf 0°, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable), 
                            true);
                        WorkFlowService.TurnTableBack(true, 
                            plan1.TurnTableSettings.PlateLengthForTurnTable, 
                            plan1.TurnTableSettings.PlateWidthForTurnTable, 
                            lastPlan);
                    }
                    else if (Plaene.AktSchnittNr ==
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass >
                             _minimumWidthForAutoTurnTable)
                    {
                        if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList
                            .Count == 0)
                        {
                            if (LastSchnitt == null || LastSchnitt.IdList == null || LastSchnitt.IdList.Count <= 0) return;
                            SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                            WorkFlowService.PushOutAfterCut(true);
                        }
                    }

                    // As above, matching TurnBackAtEnd ends the method so TurnAtEnd is only
                    // handled when TurnBackAtEnd is false.
                    return;
                }
            }

            // This block turns to 90° instead of back to 0°, using TurnTableRemainderCut or
            // TurnTable with the same arguments.
            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                // TurnAtEnd is the last option checked; if it is also false, the method sends
                // nothing.
                if (plan1.TurnTableSettings.TurnAtEnd)
                {
                    if (Plaene.AktSchnittNr ==
                        Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                    {
                        if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) <= _minimumWidthForRestCutTurning)
                        {
                            SendOutputMessage("Drehtisch drehen auf 90° nach Restschnitt, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                    plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                    plan1.TurnTableSettings.PlateWidthForTurnTable), 
                                true);
                            WorkFlowService.TurnTableRemainderCut(true, 
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable, 
                                lastPlan);
                            return;
                        }

                        SendOutputMessage("Drehtisch drehen auf 90°, Plattenlänge {0}, Plattenbreite {1}".FormatWith(
                                plan1.TurnTableSettings.PlateLengthForTurnTable, 
                                plan1.TurnTableSettings.PlateWidthForTurnTable), 
                            true);
                        WorkFlowService.TurnTable(true, 
                            plan1.TurnTableSettings.PlateLengthForTurnTable, 
                            plan1.TurnTableSettings.PlateWidthForTurnTable, 
                            lastPlan);
                    }
                    else if (Plaene.AktSchnittNr ==
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                             Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass >
                             _minimumWidthForAutoTurnTable)
                    {
                        if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList
                            .Count == 0)
                        {
                            if (LastSchnitt == null || LastSchnitt.IdList == null || LastSchnitt.IdList.Count <= 0) return;
                            SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                            WorkFlowService.PushOutAfterCut(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the decision path of CheckAutomaticTurnTable but only writes output messages and
        /// sends no command to the workflow service. The messages give only the plate length, and
        /// the remainder-cut case here is a simulated cutting measure below 1 instead of the
        /// configured rest-cut limit.
        /// </summary>
        private void SimulateCheckAutomaticTurnTable()
        {
            if (Plaene == null) return;
            // The simulation is also skipped when the automatic turn table is off or no workflow
            // service exists, even though no service call follows.
            if (!_automaticTurnTableStatus || WorkFlowService == null) return;
            // The same workflow plan and minimum-length rule as the live check select the
            // settings, so simulation and cutting stop at the same plans.
            var plan = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];
            if (plan.TurnTableSettings.PlateLengthForTurnTable < _minimumWidthForAutoTurnTable)
                return;

            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                // AktPlanNr is compared with the plan count itself, so this test is false only
                // when AktPlanNr equals the count, e.g. a single-plan item with AktPlanNr 1.
                if (Plaene.AktPlanNr != Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count)
                {
                    if (plan.TurnTableSettings.TurnBackAtEnd && plan.TurnTableSettings.TurnAtBeginning)
                    {
                        if (Plaene.AktSchnittNr ==
                            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                        {
                            // A measure of 0 or any value below 1 selects the remainder-cut
                            // message; 1 or more selects the plain turn-back message.
                            if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) < 1)
                            {
                                SendOutputMessage("Drehtisch drehen auf 0° nach Restschnitt, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), true);
                            }
                            else
                            {
                                SendOutputMessage("Drehtisch drehen auf 0°, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), true);
                            }
                        }
                        else if (Plaene.AktSchnittNr ==
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass > _minimumWidthForAutoTurnTable)
                        {
                            // The push-out message appears under the same conditions as the live
                            // push-out: last cut without IDs and a previous cut with IDs.
                            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList.Count == 0)
                            {
                                if (LastSchnitt != null && LastSchnitt.IdList != null && LastSchnitt.IdList.Count > 0)
                                {
                                    SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                                }
                            }
                        }

                        return;
                    }
                }
            }

            // Reached only when the combined flags did not both hold; same messages as above for
            // TurnBackAtEnd alone.
            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                if (Plaene.AktPlanNr != Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count)
                {
                    if (plan.TurnTableSettings.TurnBackAtEnd)
                    {
                        if (Plaene.AktSchnittNr ==
                            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                        {
                            if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) < 1)
                            {
                                SendOutputMessage("Drehtisch drehen auf 0° nach Restschnitt, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), 
                                    true);
                            }
                            else
                            {
                                SendOutputMessage("Drehtisch drehen auf 0°, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), 
                                    true);
                            }
                        }
                        else if (Plaene.AktSchnittNr ==
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass > _minimumWidthForAutoTurnTable)
                        {
                            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList.Count == 0)
                            {
                                if (LastSchnitt != null && LastSchnitt.IdList != null && LastSchnitt.IdList.Count > 0)
                                {
                                    SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                                }
                            }
                        }

                        return;
                    }
                }
            }

            // Final case: TurnAtEnd produces the 90° messages; no return is needed since nothing
            // follows.
            if (Plaene.AktPlanNr == 0 || Plaene.AktPlanNr == 1)
            {
                if (Plaene.AktPlanNr != Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count)
                {
                    if (plan.TurnTableSettings.TurnAtEnd)
                    {
                        if (Plaene.AktSchnittNr ==
                            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
                        {
                            if (Plaene.SimulatedCuttingMeasure(_currentPlanIndex) < 1)
                            {
                                SendOutputMessage("Drehtisch drehen auf 90° nach Restschnitt, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), 
                                    true);
                            }
                            else
                            {
                                SendOutputMessage("Drehtisch drehen auf 90°, Plattenlänge {0}".FormatWith(
                                        plan.TurnTableSettings.PlateLengthForTurnTable), 
                                    true);
                            }
                        }
                        else if (Plaene.AktSchnittNr ==
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 2 &&
                                 Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Mass > _minimumWidthForAutoTurnTable)
                        {
                            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().IdList.Count == 0)
                            {
                                if (LastSchnitt != null && LastSchnitt.IdList != null && LastSchnitt.IdList.Count > 0)
                                {
                                    SendOutputMessage("Nach diesem Schnitt muss ausgestossen werden", true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requests a turn for a whole plan rather than for a single cut. after chooses
        /// TurnTableAfterPlan over an immediate turn. Plans that are neither HauptPlan nor KopfPlan
        /// are ignored.
        /// </summary>
        private void CheckTurnTable(IPlan plan, bool after = false)
        {
            if (WorkFlowService == null)
                return;

            // Only a HauptPlan is checked for orientation; its plate must be turned when its width
            // is smaller than its length.
            if (plan is HauptPlan)
            {
                // E.g. Breite 2070 and Laenge 2800 triggers a turn; a square plate or a wider one
                // does not.
                if (plan.Plattendaten.Breite < plan.Plattendaten.Laenge)
                {
                    // after true defers the turn until after the plan; otherwise the table turns
                    // at once with zero plate dimensions and lastPlan false.
                    if (after)
                        WorkFlowService.TurnTableAfterPlan(true);
                    else
                    {
                        WorkFlowService.TurnTable(true, 0, 0, false);
                    }
                }
            }
            else if (plan is KopfPlan)
            {
                // A KopfPlan triggers a turn only when its workflow holds a second plan that is
                // also a KopfPlan; a single plan or a different second plan turns nothing.
                if (plan.WorkflowPlaene.PlanList.Count > 1 && plan.WorkflowPlaene.PlanList[1] is KopfPlan)
                {
                    WorkFlowService.TurnTable(true, 0, 0, false);
                }
            }
        }
        
        /// <summary>
        /// Scans every workflow plan of every loaded plan item and warns with one dialog at the
        /// first plan that cannot use the automatic turn table; the plans stay loaded.
        /// </summary>
        private void CheckPlanForAutoTurntable()
        {
            if (Plaene == null)
                return;

            // With no plans loaded, nothing is checked and no warning is shown.
            foreach (var planitem in Plaene.PlanList)
            {
                foreach (var plan in planitem.WorkflowPlaene.PlanList)
                {
                    // A plan is unsuitable when it turns at the beginning but its plate width or
                    // length is below the minimum, or when it turns at or back at the end but the
                    // turn-table plate length or width is below the minimum. E.g. with a minimum
                    // of 600, a plate of 500 x 2800 set to turn at the beginning fails.
                    if ((plan.TurnTableSettings.TurnAtBeginning &&
                         ((plan.Plattendaten.Breite < _minimumWidthForAutoTurnTable) ||
                          (plan.Plattendaten.Laenge < _minimumWidthForAutoTurnTable))) ||
                        ((plan.TurnTableSettings.TurnBackAtEnd || plan.TurnTableSettings.TurnAtEnd) &&
                         (plan.TurnTableSettings.PlateLengthForTurnTable < _minimumWidthForAutoTurnTable ||
                          plan.TurnTableSettings.PlateWidthForTurnTable < _minimumWidthForAutoTurnTable)))
                    {
                        // MessageBoxService may be null, in which case the unsuitable plan is
                        // found but no warning appears.
                        MessageBoxService?.ShowMessageDialog(
                            new MessageDialogInfo
                            {
                                Title = Phrase2String.GetString("PlanProcessPage"),
                                Text = "!!!ACHTUNG!!!! Die Pläne dieser Datei sind nicht für den Automatischen Drehtisch geeignet",
                                Icon = MessageBoxImage.Warning,
                                AcceptButton = Phrase2String.GetString("ButtonOK"),
                                DefaultResult = MessageDialogResult.Retry
                            });
                        // One warning per file is enough, so the scan stops at the first
                        // unsuitable plan.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Checks that all plan items of a multi-feed file use the same plate size and a saw blade
        /// width close to the configured one. A size mismatch unloads the plans by setting Plaene
        /// to null; a saw blade mismatch only warns.
        /// </summary>
        private void CheckPlanForMultiFeed()
        {
            // An empty plan list passes without checks or warnings.
            if (Plaene.PlanList != null && Plaene.PlanList.Count > 0)
            {
                // The first plan item's plate size is the reference every other item is compared
                // with.
                var firstBreite = Plaene.PlanList[0].Plattendaten.Breite;
                var firstLaenge = Plaene.PlanList[0].Plattendaten.Laenge;

                foreach (var planitem in Plaene.PlanList)
                {
                    // An item passes when its size equals the reference in either orientation:
                    // with a 2800 x 2070 reference, both 2800 x 2070 and 2070 x 2800 are accepted.
                    if (!planitem.Plattendaten.Breite.Equals(firstBreite) ||
                        !planitem.Plattendaten.Laenge.Equals(firstLaenge))
                    {
                        // This inner test only runs when the item differs from the reference as
                        // given, so it rejects items that also differ when width and length are
                        // swapped.
                        if (!planitem.Plattendaten.Breite.Equals(firstLaenge) ||
                            !planitem.Plattendaten.Laenge.Equals(firstBreite))
                        {
                            if (MessageBoxService == null) return;
                            MessageBoxService.ShowMessageDialog(
                                new MessageDialogInfo
                                {
                                    Title = Phrase2String.GetString("PlanProcessPage"),
                                    Text =
                                        "Laden Fehlgeschlagen! Die Pläne dieser Datei haben nicht alle die gleichen Plattenmaße!",
                                    Icon = MessageBoxImage.Warning,
                                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                                    DefaultResult = MessageDialogResult.Retry
                                });
                            // Clearing Plaene discards the whole file, so a file with mixed plate
                            // sizes cannot be processed in multi-feed mode.
                            Plaene = null;
                            return;
                        }
                    }

                    // The file's saw blade width may differ from the configured one by at most 0.3
                    // in either direction; e.g. 4.4 against 4.0 gives 0.4 and warns, 4.2 against
                    // 4.0 gives 0.2 and passes.
                    if (planitem.Plattendaten.SaegeblattBreiteDatei - this._sawBladeWidth < -0.3 ||
                        planitem.Plattendaten.SaegeblattBreiteDatei - this._sawBladeWidth > 0.3)
                    {
                        var errorText =
                            "Die Sägeblattbreite des Plans {0} unterscheidet sich zu stark von der in den Parameter eingestellten {1}".FormatWith(
                                planitem.Plattendaten.SaegeblattBreiteDatei, this._sawBladeWidth);
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write(errorText);
                        MessageBoxService?.ShowMessageBox(new MessageBoxInfo
                        {
                            Title = Phrase2String.GetString("PlanProcessPage"),
                            Text =
                                "!!! ACHTUNG !!! \nDie Sägeblattbreite des Plans >>{0}mm<< unterscheidet sich zu stark von der in den Parameter eingestellten >>{1}mm<< \nBITTE PRÜFEN!!!!".FormatWith(
                                    planitem.Plattendaten.SaegeblattBreiteDatei, this._sawBladeWidth),
                            Icon = MessageBoxImage.Warning,
                        });
                        // After the first saw blade warning the loop ends, so later items are
                        // checked neither for saw blade width nor for plate size.
                        break;
                    }
                }
            }
        }
    }
#endregion
}
