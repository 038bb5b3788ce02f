using System;
using System.ComponentModel;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Stateless;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    //Base class providing state machine and state definitions

    /// <summary>
    /// baseclass for feed, cut, and plan workitems
    /// </summary>
    public class BaseWorkItem
    {
        
        /// <summary>
        /// Idle is the first member, so a new item's _state starts as Idle before any trigger is
        /// fired. The Description texts are what ToString reports through GetDescription.
        /// </summary>
        public enum State
        {
            [Description("Idle")]
            Idle,
            [Description("WaitForFeed")]
            WaitForFeed,
            [Description("ProcessFeed")]
            ProcessFeed,
            [Description("DoneFeed")]
            DoneFeed,

            [Description("WaitForCutting")]
            WaitForCutting,
            [Description("ProcessCutting")]
            ProcessCutting,
            [Description("DoneCutting")]
            DoneCutting,

            [Description("Cancel")]
            Cancel,
            [Description("CancelFeed")]
            CancelFeed
        }

        /// <summary>
        /// Each trigger has a public method of the same name that fires it. A trigger that is not
        /// permitted in the current state makes Stateless throw instead of changing state.
        /// </summary>
        public enum Trigger
        {
            CallWaitForFeed,
            CallProcessFeed,
            CallDoneFeed,

            CallWaitForCutting,
            CallProcessCutting,
            CallDoneCutting,

            CallIdle,

            Cancel,
            CancelFeed
        }

        public int CountOfParams
        {
            get { return _feedParams.Count; }
        }

        public State CurrentState
        {
            get { return _state; }
        }

        public FeedParams Params
        {
            get { return _feedParams; }
        }

        public FeedParam ActiveFeedParam
        {
            get { return _activeFeedParam; }
        }

        /// <summary>
        /// Its state is read and written through the _state field, and derived classes configure
        /// the states and their entry and exit actions.
        /// </summary>
        protected readonly StateMachine<State, Trigger> Machine;
        /// <summary>
        /// May be null; the derived entry actions check it before calling it.
        /// </summary>
        protected readonly IWorkFlowService WorkFlowService;
        private readonly FeedParams _feedParams = new FeedParams();
        private State _state;
        private FeedParam _activeFeedParam;
        
        /// <summary>
        /// constructor
        /// </summary>
		public BaseWorkItem(IWorkFlowService workFlowService)
        {
            //create the state machine and configure it´s Initial State
            Machine = new StateMachine<State, Trigger>(()=>_state,s=>_state=s );
            WorkFlowService = workFlowService;
        }
        
        //Have a method to fire the "All State Triggers"
        //They are equal to calling the machine.Fire(StateTrigger) method

        public void CallWaitForFeed()
        {
            // Runs synchronously: the old state's exit action and the new state's entry action
            // finish before this returns, so any service call made on entry happens inside this
            // call.
            Machine.Fire(Trigger.CallWaitForFeed);
        }

        public void CallProcessFeed()
        {
            Machine.Fire(Trigger.CallProcessFeed);
        }

        public void CallDoneFeed()
        {
            Machine.Fire(Trigger.CallDoneFeed);
        }

        public void CallWaitForCutting()
        {
            Machine.Fire(Trigger.CallWaitForCutting);
        }

        public void CallProcessCutting()
        {
            Machine.Fire(Trigger.CallProcessCutting);
        }

        public void CallDoneCutting()
        {
            Machine.Fire(Trigger.CallDoneCutting);
        }

        public void CallIdle()
        {
            Machine.Fire(Trigger.CallIdle);
        }

        public void Cancel()
        {
            Machine.Fire(Trigger.Cancel);
        }

        public void CancelFeed()
        {
            Machine.Fire(Trigger.CancelFeed);
        }

        /// <summary>
        /// Append a new parameters to the end of the params collection
        /// </summary>
        /// <returns>a reference to the added parameter</returns>
        public FeedParam AddVacuumParam(double length, double width, double thickness, int stackCount, int leftOver, bool turnPlate, int placeNr, bool passThrough)
        {
            var param = new FeedParam(length, width, thickness, stackCount, leftOver, turnPlate, placeNr,passThrough);
            _feedParams.Add(param);

            // Logs the new item's zero-based index; for example, the first param added is logged
            // as [0].
            Loggers.GetLoggerFor(typeof (BaseWorkItem)).Info.Write("Add VacuumFeedParam[{0}]: {1}".FormatWith(_feedParams.Count-1, param.ToString()));

            return param;
        }

        public FeedParam GetParam(int idx)
        {
            // Cleared first so that an out-of-range index, such as -1 or Count, returns null and
            // leaves ActiveFeedParam null.
            _activeFeedParam = null;
            if ((idx >= 0)&&(idx < _feedParams.Count))
            {
                _activeFeedParam = _feedParams[idx];
            }
            return _activeFeedParam;
        }

        public void RemoveParam(int idx)
        {
            // Out-of-range indexes are ignored rather than throwing. Removing does not clear
            // ActiveFeedParam, so it can still refer to a removed param.
            if ((idx >= 0) && (idx < _feedParams.Count))
            {
                _feedParams.RemoveAt(idx);
            }
        }

        public override string ToString()
        {
            return "BaseWorkItem State: {0}".FormatWith(CurrentState.GetDescription());
        }

    }
}
