/*
 * One transfer file of plan data becomes one work item, driven through feed and cutting by the
 * state machine inherited from BaseWorkItem. The constructor sets up every state and its allowed
 * triggers. It then turns each MA200 entry into a vacuum feed parameter held by the base class.
 * Each entry into ProcessFeed takes the first parameter off that list and hands it to the workflow
 * service. Leaving WaitForCutting moves the transfer file into the working folder, and entering
 * DoneCutting moves it on to the finish folder once the list is empty. A usual cycle is Idle,
 * WaitForFeed, ProcessFeed, optionally DoneFeed, WaitForCutting, ProcessCutting, DoneCutting, and
 * then back to WaitForFeed for the next plan.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Components;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel {
    // 1 Datei = ein Transferobjekt mit Plandaten = eine WorkItem.
    public class FileWorkItem : BaseWorkItem {
        #region Properties
        /// <summary>
        /// Bare file name without directory, set from the constructor's path; OnEntryDoneCutting
        /// joins it to PlanProcessFileWorkingPath to find the moved file.
        /// </summary>
        public String FileName { get; set; }
        /// <summary>
        /// Full path as passed to the constructor; it is the source of the move in
        /// OnExitWaitForCutting and the name written in every log line.
        /// </summary>
        public String TransferPlanProcessFileName { get; set; }
        /// <summary>
        /// Destination of the first move, and the folder part of the path that OnEntryDoneCutting
        /// rebuilds.
        /// </summary>
        public String PlanProcessFileWorkingPath { get; set; }
        /// <summary>
        /// Destination of the second move, done in OnEntryDoneCutting.
        /// </summary>
        public String PlanProcessFileFinishPath { get; set; }
        public String WorkPlanProcessFileName { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// placeNr and turnPlate are applied to every plan read from items; a null items array
        /// leaves the work item with no parameters.
        /// </summary>
        public FileWorkItem(String fileName, Object[] items, int placeNr, Boolean turnPlate, 
            IWorkFlowService workFlowService, VacuumFeedTransferFileController vacuumFeedController, 
            String planProcessFileWorkingPath, String planProcessFileFinishPath) : base(workFlowService) {
            // From Idle only a start (CallWaitForFeed) or a Cancel is allowed; any other trigger
            // is refused by the machine.
            Machine.Configure(State.Idle)
                .OnEntry(t => { this.OnEntryIdle(); })
                .OnExit(t => { this.OnExitIdle(); })
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)
                .Permit(Trigger.Cancel, State.Cancel);

            Machine.Configure(State.WaitForFeed)
                .OnEntry(t => { this.OnEntryWaitForFeed(); })
                .OnExit(t => { this.OnExitWaitForFeed(); })
                .Permit(Trigger.CallProcessFeed, State.ProcessFeed)
                .Permit(Trigger.Cancel, State.Cancel);

            // ProcessFeed may skip DoneFeed and go straight to WaitForCutting; CancelFeed is
            // allowed from here until cutting starts.
            Machine.Configure(State.ProcessFeed)
                .OnEntry(t => { this.OnEntryProcessFeed(); })
                .OnExit(t => { this.OnExitProcessFeed(); })
                .Permit(Trigger.CallDoneFeed, State.DoneFeed)
                .Permit(Trigger.CallWaitForCutting, State.WaitForCutting)
                .Permit(Trigger.CancelFeed, State.CancelFeed)
                .Permit(Trigger.Cancel, State.Cancel);

            Machine.Configure(State.DoneFeed)
                .OnEntry(t => { this.OnEntryDoneFeed(); })
                .OnExit(t => { this.OnExitDoneFeed(); })
                .Permit(Trigger.CallWaitForCutting, State.WaitForCutting)
                .Permit(Trigger.CancelFeed, State.CancelFeed)
                .Permit(Trigger.Cancel, State.Cancel);

            Machine.Configure(State.WaitForCutting)
                .OnEntry(t => { this.OnEntryWaitForCutting(); })
                .OnExit(t => { this.OnExitWaitForCutting(); })
                .Permit(Trigger.CallProcessCutting, State.ProcessCutting)
                .Permit(Trigger.CancelFeed, State.CancelFeed)
                .Permit(Trigger.Cancel, State.Cancel);

            // Once cutting runs, CancelFeed is no longer permitted, only Cancel.
            Machine.Configure(State.ProcessCutting)
                .OnEntry(t => { this.OnEntryProcessCutting(); })
                .OnExit(t => { this.OnExitProcessCutting(); })
                .Permit(Trigger.CallDoneCutting, State.DoneCutting)
                .Permit(Trigger.CallIdle, State.Idle)
                .Permit(Trigger.Cancel, State.Cancel);

            // CallWaitForFeed starts the next plan of the same file; CallIdle ends the item.
            Machine.Configure(State.DoneCutting)
                .OnEntry(t => { this.OnEntryDoneCutting(); })
                .OnExit(t => { this.OnExitDoneCutting(); })
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)
                .Permit(Trigger.CallIdle, State.Idle)
                .Permit(Trigger.Cancel, State.Cancel);

            // Re-entry on Cancel runs OnEntryCancel again, so VacuumFeedAbort is called once per
            // Cancel trigger.
            Machine.Configure(State.Cancel)
                .OnEntry(t => { this.OnEntryCancel(); })
                .OnExit(t => { this.OnExitCancel(); })
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)
                .Permit(Trigger.CallIdle, State.Idle)
                .PermitReentry(Trigger.Cancel);

            // Like Cancel, re-entry on CancelFeed calls VacuumFeedAbort again each time.
            Machine.Configure(State.CancelFeed)
                .OnEntry(t => { this.OnEntryCancelFeed(); })
                .OnExit(t => { this.OnExitCancelFeed(); })
                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)
                .Permit(Trigger.CallIdle, State.Idle)
                .PermitReentry(Trigger.CancelFeed);

            // The controller may be null; every use below checks for that first.
            m_vacuumFeedController = vacuumFeedController;

            // For example "in\plan1.xml" gives "plan1.xml".
            this.FileName = System.IO.Path.GetFileName(fileName);
            this.TransferPlanProcessFileName = fileName;
            this.PlanProcessFileWorkingPath = planProcessFileWorkingPath;
            this.PlanProcessFileFinishPath = planProcessFileFinishPath;

            // Plandaten einlesen.
            if(items != null) {
                // Entries that are not MA200 are skipped; i still counts them, so logged plan
                // numbers are positions in items.
                for(int i = 0; i < items.Length; i++) {
                    if(items[i] is MA200 item) {

                        Int32 remainQuantity = item.RemainingQuantity;
                        Int32 targetQuantity = item.TargetQuantity;
                        Int32 stack = item.Stack;
                        Double width = item.Width;
                        Double length = item.Length;
                        Double thickness = item.Thickness;

                        Loggers
                            .GetLoggerFor(typeof(FileWorkItem))
                            .Info.Write("Add Plan Nr: [{0}] to workitem: Rest={1} Soll={2} Stapel={3}"
                                .FormatWith(i, remainQuantity, targetQuantity, stack));

                        // The fifth argument is RemainingQuantity minus Stack; for example Rest 10
                        // and Stapel 2 pass 8.
                        base.AddVacuumParam(length, width, thickness, stack, remainQuantity - stack, turnPlate, placeNr, false);
                    }
                }
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Held only to toggle its flags and read FromManualCuttingPlans; it is readonly and may be
        /// null.
        /// </summary>
        private readonly VacuumFeedTransferFileController m_vacuumFeedController;

        #endregion

        #region Stateless callback

        private void OnEntryIdle() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryIdle: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnExitIdle() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitIdle: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryWaitForFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryWaitForFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
            // This flag is set back to false in OnExitWaitForCutting, so it is on only between
            // waiting for feed and the file move.
            if(m_vacuumFeedController != null) {
                m_vacuumFeedController.EnableReadDeletionTransferPlanProcessItem = true;
            }
        }

        private void OnExitWaitForFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitWaitForFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryProcessFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryProcessFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
            // One parameter is consumed per entry: it is removed from the list before
            // FeedSetParams is called, so with three plans the third pass leaves CountOfParams at
            // 0. With no parameters or no service the state is entered but nothing is sent.
            if(this.CountOfParams > 0 && this.WorkFlowService != null) {
                FeedParam feedParam = base.GetParam(0);
                if(feedParam != null) {
                    // The service takes a FeedParams collection, so the single parameter is
                    // wrapped in a one-element list.
                    FeedParams feedParams = new FeedParams() { feedParam };
                    base.RemoveParam(0);
                    this.WorkFlowService.FeedSetParams(feedParams);
                }
            }
        }

        private void OnExitProcessFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitProcessFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryDoneFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryDoneFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnExitDoneFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitDoneFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryWaitForCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryWaitForCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        // Ausgang vom State: WaitForCutting.
        private void OnExitWaitForCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitWaitForCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));

            // With manual cutting plans the file stays where it is and neither controller flag is
            // touched, so OnEntryDoneCutting later finds nothing in the working folder to move.
            if(m_vacuumFeedController != null && m_vacuumFeedController.FromManualCuttingPlans == true) {
                Loggers.GetLoggerFor(typeof(FileWorkItem))
                    .Info.Write("Don't delete the file: [{0}] if we used the files from ManualCuttingPlans"
                        .FormatWith(this.TransferPlanProcessFileName));
                return;
            }

            if(m_vacuumFeedController != null) {
                // The delete watcher event is off only for the duration of the move and is
                // switched back on at the end; the read-deletion flag stays false until the next
                // entry into WaitForFeed.
                m_vacuumFeedController.EnableDeleteEventFileSystemWatcher = false;
                m_vacuumFeedController.EnableReadDeletionTransferPlanProcessItem = false;
            }
            // Den Plan in den working-Folder verschieben.
            if(FileAccess.FileExists(this.TransferPlanProcessFileName))
                FileAccess.MoveFile(this.TransferPlanProcessFileName, this.PlanProcessFileWorkingPath);

            Loggers.
                GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("Delete file: [{0}] to indicate that new plan can be send"
                    .FormatWith(this.TransferPlanProcessFileName));

            if(m_vacuumFeedController != null) {
                m_vacuumFeedController.EnableDeleteEventFileSystemWatcher = true;
            }
        }

        private void OnEntryProcessCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryProcessCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnExitProcessCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitProcessCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        // Am Ende des Schneidvorganges, diese Datei im working-Folder ins finish-Verzeichnis verschieben.
        private void OnEntryDoneCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryDoneCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
            // The source is rebuilt from the working folder and the bare file name. The file moves
            // after its last plan, and only when OnExitWaitForCutting moved it there (it does not
            // for ManualCuttingPlans).
            var workFile = System.IO.Path.Combine(this.PlanProcessFileWorkingPath, this.FileName);
            // For a file with three plans, only the DoneCutting after the third feed moves the
            // file; earlier passes find CountOfParams above 0.
            if(this.CountOfParams == 0 && FileAccess.FileExists(workFile))
                FileAccess.MoveFile(workFile, this.PlanProcessFileFinishPath);
        }

        private void OnExitDoneCutting() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitDoneCutting: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryCancel() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryCancel: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
            // Entering Cancel from any state aborts the vacuum feed through the service, if one
            // was given.
            if(this.WorkFlowService != null) {
                this.WorkFlowService.VacuumFeedAbort();
            }
        }

        private void OnExitCancel() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitCancel: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }

        private void OnEntryCancelFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnEntryCancelFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
            // Aborts the feed the same way as Cancel, but CancelFeed is reachable only before
            // cutting starts.
            if(this.WorkFlowService != null) {
                this.WorkFlowService.VacuumFeedAbort();
            }
        }

        private void OnExitCancelFeed() {
            Loggers
                .GetLoggerFor(typeof(FileWorkItem))
                .Info.Write("OnExitCancelFeed: [{0}]"
                    .FormatWith(this.TransferPlanProcessFileName));
        }
        #endregion

        public override string ToString() {
            // Shows the current state's description and the full transfer path, as used in logs
            // and debugging.
            return "FileWorkItem State: {0} TransferFile: {1}".FormatWith(this.CurrentState.GetDescription(), this.TransferPlanProcessFileName);
        }
    }

    //Sammlung der FileWorkItems
    public class WorkItems : Collection<FileWorkItem> {
        /// <summary>
        /// Plain collection of FileWorkItem with no added behaviour.
        /// </summary>
        public WorkItems() {
        }
    }
}
