using System.Collections.Generic;
using System.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Base of the feed controllers: holds the queue of feed work items and, while it is not empty,
    /// runs DoWorkflow in a loop on a background thread. The first item added to an idle controller
    /// is sent to WaitForFeed; items added while the loop runs wait in Idle until the one before
    /// them ends (or the UI releases them with WaitForFeed(0)).
    /// </summary>
    public abstract class FeedBaseController
    {
        private const int CycleTime = 100;
        private readonly object _sync = new object();
        private FeedParam _activeFeedParam;
        private Thread _thread;

        protected FeedBaseController(IWorkFlowService workFlowService, PlanProcessPageViewModel parentViewModel, bool vacuumFeedTurnPlate, bool fromManualCuttingPlans, int placeCount)
        {
            WorkFlowService = workFlowService;
            ParentViewModel = parentViewModel;
            VacuumFeedTurnPlate = vacuumFeedTurnPlate;
            FromManualCuttingPlans = fromManualCuttingPlans;
            PlaceCount = placeCount;
        }

        public List<BaseWorkItem> WorkItems { get; } = new List<BaseWorkItem>();

        public PropertyBase<bool> WorkflowRunning { get; } = new PropertyBase<bool>(false);

        public bool VacuumFeedTurnPlate { get; }

        public bool FromManualCuttingPlans { get; }

        protected int PlaceCount { get; }

        protected IWorkFlowService WorkFlowService { get; }

        protected PlanProcessPageViewModel ParentViewModel { get; }

        /// <summary>
        /// The parameter sent by the last ProcessFeed.
        /// </summary>
        public FeedParam ActiveFeedParam
        {
            get { return _activeFeedParam; }
        }

        /// <summary>
        /// The feeds still queued in all work items, in feeding order.
        /// </summary>
        public FeedParams Params
        {
            get
            {
                var result = new FeedParams();
                lock (_sync)
                {
                    foreach (var item in WorkItems)
                        foreach (var param in item.Params)
                            result.Add(param);
                }
                return result;
            }
        }

        /// <summary>
        /// Moves queued feed idx (an index into Params) by offset within its work item and returns
        /// its new index; a move past either end of that item's queue leaves it where it is.
        /// </summary>
        public int MoveParam(int idx, int offset)
        {
            lock (_sync)
            {
                var start = 0;
                foreach (var item in WorkItems)
                {
                    var count = item.Params.Count;
                    if (idx >= start && idx < start + count)
                    {
                        var target = idx - start + offset;
                        if (target < 0 || target >= count) return idx;
                        item.Params.Move(idx - start, target);
                        return idx + offset;
                    }
                    start += count;
                }
                return idx;
            }
        }

        public abstract int AddWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack);

        /// <summary>
        /// Queues a plan file; only the transfer file controller feeds from files.
        /// </summary>
        public virtual int AddWorkItem(string fileName)
        {
            return -1;
        }

        /// <summary>
        /// Appends the item and returns its index. An idle controller starts its loop with it.
        /// </summary>
        public int AddWorkItem(BaseWorkItem item)
        {
            lock (_sync)
            {
                WorkItems.Add(item);
                if (!WorkflowRunning.Value)
                {
                    item.CallWaitForFeed();
                    WorkflowRunning.Value = true;
                    _thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
                    _thread.Start();
                }
                return WorkItems.Count - 1;
            }
        }

        /// <summary>
        /// Removes the entry of a plan file; only the transfer file controller holds files.
        /// </summary>
        public virtual int Find(string fileName)
        {
            return -1;
        }

        /// <summary>
        /// One pass over the work items; called every cycle while the workflow runs. A waiting item
        /// is fed once the feed is enabled, done when the stack is built, and then either waits for
        /// its next feed or leaves the queue once the stack is taken off.
        /// </summary>
        protected virtual void DoWorkflow()
        {
            for (int i = 0; i < WorkItems.Count; i++)
            {
                switch (CurrentState(i))
                {
                    case BaseWorkItem.State.WaitForFeed:
                        if (ParentViewModel.VacuumFeedEnable) ProcessFeed(i);
                        break;
                    case BaseWorkItem.State.ProcessFeed:
                        if (ParentViewModel.LoadingStackBuild) DoneFeed(i);
                        break;
                    case BaseWorkItem.State.DoneFeed:
                        if (!ParentViewModel.LoadingStackBuild)
                        {
                            if (WorkItems[i].CountOfParams > 0) WaitForFeed(i);
                            else RemoveWorkItem(i);
                        }
                        break;
                    case BaseWorkItem.State.Cancel:
                    case BaseWorkItem.State.CancelFeed:
                        RemoveWorkItem(i);
                        break;
                }
            }
        }

        /// <summary>
        /// State of item idx; Idle when there is no such item.
        /// </summary>
        public BaseWorkItem.State CurrentState(int idx)
        {
            lock (_sync)
            {
                return IsValid(idx) ? WorkItems[idx].CurrentState : BaseWorkItem.State.Idle;
            }
        }

        public void WaitForFeed(int idx)
        {
            lock (_sync)
            {
                if (IsValid(idx)) WorkItems[idx].CallWaitForFeed();
            }
        }

        public void ProcessFeed(int idx)
        {
            lock (_sync)
            {
                if (!IsValid(idx)) return;
                WorkItems[idx].CallProcessFeed();
                _activeFeedParam = WorkItems[idx].ActiveFeedParam;
            }
        }

        public void DoneFeed(int idx)
        {
            lock (_sync)
            {
                if (IsValid(idx)) WorkItems[idx].CallDoneFeed();
            }
        }

        public void Cancel(int idx)
        {
            lock (_sync)
            {
                if (IsValid(idx)) WorkItems[idx].Cancel();
            }
        }

        public void RemoveWorkItem(int idx)
        {
            lock (_sync)
            {
                if (IsValid(idx)) WorkItems.RemoveAt(idx);
                // The next queued item starts when the running one ends.
                if (idx == 0 && CurrentState(0) == BaseWorkItem.State.Idle) WaitForFeed(0);
            }
        }

        /// <summary>
        /// True while the plans from currentPlan on still need plates that are not on the table.
        /// </summary>
        public bool CanVacuumFeedProcessed(IPlaene plans, int currentPlan, bool automaticPlanCount, int platesOnTable)
        {
            return plans != null && plans.PlanList != null && currentPlan < plans.PlanList.Count
                   && plans.GetCountOfPlates(currentPlan, automaticPlanCount, platesOnTable) > 0;
        }

        /// <summary>
        /// Stops the loop and drops the queue.
        /// </summary>
        public virtual void Terminate()
        {
            lock (_sync)
            {
                WorkflowRunning.Value = false;
                WorkItems.Clear();
            }
        }

        private bool IsValid(int idx)
        {
            return idx >= 0 && idx < WorkItems.Count;
        }

        private void Run()
        {
            while (WorkflowRunning.Value)
            {
                lock (_sync)
                {
                    if (!WorkflowRunning.Value) return;
                    DoWorkflow();
                    if (WorkItems.Count == 0)
                    {
                        WorkflowRunning.Value = false;
                        return;
                    }
                }
                Thread.Sleep(CycleTime);
            }
        }
    }
}
