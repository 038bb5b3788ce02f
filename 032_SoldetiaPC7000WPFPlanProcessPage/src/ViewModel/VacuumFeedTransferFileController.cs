using System;
using System.IO;
using System.Linq;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Components;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Vacuum feed in automatic plan processing: each plan file sent to the transfer folder becomes
    /// one FileWorkItem. Its stacks are fed one at a time, each followed by the cutting; the file
    /// goes to the working folder when its first cutting starts and to the finished folder when
    /// its last one ends.
    /// </summary>
    public class VacuumFeedTransferFileController : VacuumFeedPlanController
    {
        private readonly IFileDataService _fileDataService;

        public VacuumFeedTransferFileController(IFileDataService fileDataService, IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans, int placeCount)
            : base(workFlowService, parentViewModel, vacuumFeedTurnPlate, fromManualCuttingPlans, placeCount)
        {
            _fileDataService = fileDataService;
        }

        /// <summary>
        /// Switches the page's transfer folder watcher.
        /// </summary>
        public bool EnableDeleteEventFileSystemWatcher
        {
            get { return ParentViewModel.FileSystemWatcher != null && ParentViewModel.FileSystemWatcher.EnableRaisingEvents; }
            set
            {
                if (ParentViewModel.FileSystemWatcher != null)
                    ParentViewModel.FileSystemWatcher.EnableRaisingEvents = value;
            }
        }

        /// <summary>
        /// Whether the page treats a deleted transfer file as a plan removed by the sender.
        /// </summary>
        public bool EnableReadDeletionTransferPlanProcessItem
        {
            set { ParentViewModel.EnableReadDeletionTransferPlanProcessItem = value; }
        }

        /// <summary>
        /// Reads the plan file and queues its plates; the MA205 place is bound to 1..placeCount.
        /// </summary>
        public override int AddWorkItem(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || _fileDataService == null || !File.Exists(fileName))
                return -1;
            var items = _fileDataService.ReadData(fileName, false);
            var placeNr = 1;
            var place = items?.OfType<MA205>().FirstOrDefault();
            if (place != null)
                placeNr = Math.Max(1, Math.Min(PlaceCount, place.PlaceNr));
            return AddWorkItem(new FileWorkItem(fileName, items, placeNr, VacuumFeedTurnPlate, WorkFlowService, this,
                ParentViewModel.PlanProcessFileWorkingPath, ParentViewModel.PlanProcessFileFinishPath));
        }

        /// <summary>
        /// Drops the entry of a transfer file that was deleted; returns its index or -1.
        /// </summary>
        public override int Find(string fileName)
        {
            for (int i = 0; i < WorkItems.Count; i++)
            {
                var item = WorkItems[i] as FileWorkItem;
                if (item != null && string.Equals(item.TransferPlanProcessFileName, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    Loggers.GetLoggerFor(typeof(VacuumFeedTransferFileController)).Info.Write("Remove work item: " + item);
                    RemoveWorkItem(i);
                    return i;
                }
            }
            return -1;
        }

        protected override void DoWorkflow()
        {
            for (int i = 0; i < WorkItems.Count; i++)
            {
                var item = WorkItems[i];
                switch (item.CurrentState)
                {
                    case BaseWorkItem.State.WaitForFeed:
                        if (ParentViewModel.VacuumFeedEnable) ProcessFeed(i);
                        break;
                    case BaseWorkItem.State.ProcessFeed:
                        if (ParentViewModel.LoadingStackBuild) DoneFeed(i);
                        break;
                    case BaseWorkItem.State.DoneFeed:
                        if (!ParentViewModel.LoadingStackBuild) item.CallWaitForCutting();
                        break;
                    case BaseWorkItem.State.WaitForCutting:
                        if (ParentViewModel.CuttingActive) item.CallProcessCutting();
                        break;
                    case BaseWorkItem.State.ProcessCutting:
                        if (!ParentViewModel.CuttingActive) item.CallDoneCutting();
                        break;
                    case BaseWorkItem.State.DoneCutting:
                        if (item.CountOfParams > 0) WaitForFeed(i);
                        else RemoveWorkItem(i);
                        break;
                    case BaseWorkItem.State.Cancel:
                    case BaseWorkItem.State.CancelFeed:
                        RemoveWorkItem(i);
                        break;
                }
            }
        }
    }
}
