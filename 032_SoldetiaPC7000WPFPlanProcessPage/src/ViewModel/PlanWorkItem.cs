/*
 * Builds a queue of vacuum feed parameters from a range of plans and drives it through a feed
 * state machine. The constructor first sets which triggers each state accepts: Idle, WaitForFeed,
 * ProcessFeed and DoneFeed form the feed cycle, Cancel is reachable from each of them, and
 * CancelFeed only from ProcessFeed and DoneFeed. None of these states accepts the cutting
 * triggers. The constructor then splits each plan's remaining pieces into stack-sized params with
 * a place number and a pass-through flag. Each entry into ProcessFeed takes the front param and
 * sends it alone to the work flow service.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public class PlanWorkItem: BaseWorkItem
    {
        
        /// Constructor
        /// <param name="plans">all plans in processing (stack + length + width + thickness + place number) - places 1-20, places ALL=0(one place processed in between all MA205 places)</param>
        /// <param name="currentPlan">current plan index in plans collection.plans[currentPlan] might be processed partliy</param>
        /// <param name="automaticPlanCount">all plans (>currentPlan ) will be processed(true) /current plan(one) will be processed (false)</param>
        /// <param name="vacuumStack">stack that was already processed. This stack is not in any placeparams!</param>
        /// <param name="placeCount">determines whether magazin A is existent(2) or not (1)</param>
        /// <param name="turnPlate"> x y interchanged  in dx dy dz params</param>
        public PlanWorkItem(IPlaene plans, int currentPlan, bool automaticPlanCount, int vacuumStack, int placeCount, bool turnPlate, IWorkFlowService workFlowService): base(workFlowService)
        {

            #region Statemachine configuration

            //setup the Idle state
            Machine.Configure(State.Idle)
                .OnEntry(t => OnEntryIdle())
                .OnExit(t => OnExitIdle())

                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)         //Wait for feeding
                .Permit(Trigger.Cancel, State.Cancel);                      //cancel the model to workitem  

            //setup the WaitForFeed state
            Machine.Configure(State.WaitForFeed)
                 .OnEntry(t => OnEntryWaitForFeed())
                 .OnExit(t => OnExitWaitForFeed())

                 .Permit(Trigger.CallProcessFeed, State.ProcessFeed)        //going into feedprocess 
                 .Permit(Trigger.Cancel, State.Cancel);                     //cancel the model to workitem  

            //setup the ProcessFeed state
            Machine.Configure(State.ProcessFeed)
                .OnEntry(t => OnEntryProcessFeed())
                .OnExit(t => OnExitProcessFeed())

                .Permit(Trigger.CallDoneFeed, State.DoneFeed)               //Done feeding
                .Permit(Trigger.CancelFeed, State.CancelFeed)               //Cancel feeding
                .Permit(Trigger.Cancel, State.Cancel);                      //cancel the model to workitem  

            //setup the DoneFeed state
            Machine.Configure(State.DoneFeed)
                .OnEntry(t => OnEntryDoneFeed())
                .OnExit(t => OnExitDoneFeed())

                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)        //WaitForNew feed process params 
                .Permit(Trigger.CancelFeed, State.CancelFeed)               //Cancel feeding
                .Permit(Trigger.Cancel, State.Cancel);                      //cancel the model to workitem  



            //setup the Cancel state
            Machine.Configure(State.Cancel)
                .OnEntry(t => OnEntryCancel())
                .OnExit(t => OnExitCancel())

                .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)          //WaitForFeed
                .Permit(Trigger.CallIdle, State.Idle)                      //Goto idle  
                .PermitReentry(Trigger.Cancel);

            //setup the CancelFeed state
            
                Machine.Configure(State.CancelFeed)
                    .OnEntry(t => OnEntryCancelFeed())
                    .OnExit(t => OnExitCancelFeed())
                    .Permit(Trigger.CallWaitForFeed, State.WaitForFeed)      //WaitForFeed
                    .Permit(Trigger.CallIdle, State.Idle)                  //Goto idle 
                    .PermitReentry(Trigger.CancelFeed);                     //Cancel current feed  


            #endregion

            // A null plans leaves the queue empty, and the machine above is still configured.
            if (plans != null)
            {
                // With automaticPlanCount the range runs from currentPlan to the last plan,
                // otherwise it covers only currentPlan. For example, currentPlan 2 of 5 plans
                // gives i = 2..4 or just 2.
                var maxI = automaticPlanCount ? plans.PlanList.Count : currentPlan + 1; 
                for (var i = currentPlan; i < maxI; i++)
                {
                    var plan = plans.PlanList[i];
                    // Plans with no plate data, or with Reststueck of 0 or less, add no params.
                    if ((plan != null) && (plan.Plattendaten != null) && (plan.Plattendaten.Reststueck > 0))
                    {
                        var reststueck = plan.Plattendaten.Reststueck;
                        var sollStueck = plan.Plattendaten.SollStueck;
                        var stapel = plan.Plattendaten.Stapel;
                        var platteBreite = plan.Plattendaten.Breite;
                        var platteLaenge = plan.Plattendaten.Laenge;
                        var plattedicke = plan.Plattendaten.Dicke;

                        // Place 1 without pass-through is the default, kept when placeCount is 1
                        // or when no place can be read from the plan.
                        var placeNr = 1;
                        var passThrough = false;
                        if (placeCount > 1) //MA205 
                        {
                            var nr = 1;
                            // Valid phase parameters take priority. Only when they are missing or
                            // invalid is the place read as a number from Bezeichnung1.
                            if ((plan.Phasenparameter != null) && plan.Phasenparameter.ParamsValid)
                            {
                                if ((Soldetia.PC7000.Service.Interface.FeedTyp)plan.Phasenparameter.Beschickungstyp.Value == Soldetia.PC7000.Service.Interface.FeedTyp.Sauger) //BackLoading
                                {
                                    nr = plan.Phasenparameter.Stapelplatz.Value;
                                    // Stapelplatz is passed through Bound for the range
                                    // 1..placeCount. If the result differs from Stapelplatz, the
                                    // change is logged and the bound value is used.
                                    placeNr = Ranges.Create<int>(1, placeCount).Bound(nr);

                                    if (placeNr != nr)
                                    {
                                        //PlaceNumber in the plan known ist invalid
                                        Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("Invalid MA205 place number in plan: [{0}] place number will be bound to {1}".FormatWith(nr, placeNr));
                                    }

                                    // A plate is pushed through when the plan's Bearbeitung flag
                                    // is false.
                                    passThrough = !plan.Phasenparameter.Bearbeitung.Value;
                                }
                                else if ((Soldetia.PC7000.Service.Interface.FeedTyp)plan.Phasenparameter.Beschickungstyp.Value == Soldetia.PC7000.Service.Interface.FeedTyp.FrontLoading) //FrontLoading
                                {
                                    Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("MA205 front loading in plan: [{0}] indicate with place number of 0".FormatWith(nr));
                                    // Front loading is marked by place number 0, outside the
                                    // 1..placeCount range used for back loading. A feed type that
                                    // is neither keeps place 1.
                                    placeNr = 0; //Front processing!!
                                }
                            }
                            else if (int.TryParse(plan.Plattendaten.Bezeichnung1, out nr))
                            {
                                // Reached only when phase parameters are missing or invalid. A
                                // Bezeichnung1 of "3" parses to 3 and is bounded the same way,
                                // while passThrough stays false on this path.
                                placeNr = Ranges.Create<int>(1, placeCount).Bound(nr);

                                if (placeNr != nr)
                                {
                                    //PlaceNumber in the plan known ist invalid
									Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("Invalid place number in plan (Bezeichnung1): [{0}] place number will be bound to {1}".FormatWith(nr, placeNr));
                                }

                            }
                            else
                            {
								// A Bezeichnung1 that does not parse as an int keeps the default
								// place 1.
								Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("Invalid place number in plan: [{0}] default place number={1}".FormatWith(plan.Plattendaten.Bezeichnung1, placeNr));
                            
                            }
                        }

                        // turnPlate is recomputed for each plan from the plate size; for example,
                        // Breite 600 and Laenge 400 gives true.
                        turnPlate = platteBreite > platteLaenge;
                        
                        // The vacuumStack pieces are taken off the first stack of the first plan
                        // in the range only.
                        if ((i == currentPlan) && (vacuumStack > 0))
                            stapel -= vacuumStack; //this stack has already been processed

                        Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("Add Plan Nr: [{0}] to workitem: Rest={1} Soll={2} Stapel={3} Platz Nr={4} Platte durchschieben={5}".FormatWith(i,reststueck,sollStueck,plan.Plattendaten.Stapel,placeNr,passThrough));
                        // Splits the remaining pieces into stacks. With Reststueck 10, Stapel 4
                        // and no vacuumStack, this adds 4 (leftover 6) and 4 (leftover 2), and the
                        // last 2 go into the final param below. Each pass takes the full Stapel
                        // off reststueck. A Stapel of 0 skips the loop, so all pieces go into one
                        // param.
                        while ((reststueck >= stapel) && (plan.Plattendaten.Stapel > 0))
                        {
                            // The first stack is 0 or less when vacuumStack is at least Stapel.
                            // Then no param is added for it, but a full Stapel is still taken off
                            // reststueck.
                            if (stapel > 0)
                                AddVacuumParam(platteLaenge, platteBreite, plattedicke, stapel, reststueck - stapel, turnPlate, placeNr,passThrough);

                            stapel = plan.Plattendaten.Stapel;
                            reststueck = reststueck - stapel;
                        }

                        // reststueck < stapel
                        if (reststueck > 0)
                            AddVacuumParam(platteLaenge, platteBreite, plattedicke, reststueck, 0, turnPlate, placeNr, passThrough);
                    }
                }
            }
        }

        #region state machine action delegates

        /// <summary>
        /// This and the other entry and exit actions without a service call only log the
        /// transition.
        /// </summary>
        private static void OnEntryIdle()
        {
            Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("OnEntryIdle");
        }

        private static void OnExitIdle()
        {
            Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("OnExitIdle");
        }

        private static void OnEntryWaitForFeed()
        {
            Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("OnEntryWaitForFeed");
        }

        private static void OnExitWaitForFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnExitWaitForFeed");
        }
        
        /// <summary>
        /// Consumes the queue from the front: param 0 is wrapped in its own FeedParams, removed
        /// from the queue, then sent. After n entries into ProcessFeed, the first n params have
        /// been sent. With an empty queue or no service, nothing is sent and the queue stays as it
        /// is.
        /// </summary>
        private void OnEntryProcessFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnEntryProcessFeed");

            if ((CountOfParams > 0) && (WorkFlowService != null))
            {
                // GetParam also sets ActiveFeedParam, which keeps referring to the sent param
                // after it is removed.
                var param = GetParam(0);
                if (param != null)
                {
                    var params1 = new FeedParams();
                    params1.Add(param);
                    var plist = params1;
                    // The param is removed before FeedSetParams is called, so it is off the queue
                    // even if the service call throws.
                    RemoveParam(0);

                    WorkFlowService.FeedSetParams(plist); //goto process feed on feeding machine
                }
            }
        }

        private static void OnExitProcessFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnExitProcessFeed");
        }

        private static void OnEntryDoneFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnEntryDoneFeed");
        }

        private static void OnExitDoneFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnExitDoneFeed");
        }

        /// <summary>
        /// Runs on every Cancel, including a repeated Cancel while already in Cancel, because
        /// PermitReentry reruns the exit and entry actions.
        /// </summary>
        private void OnEntryCancel()
        {
            Loggers.GetLoggerFor(typeof(PlanWorkItem)).Info.Write("OnEntryCancel");

            if (WorkFlowService != null)
                WorkFlowService.VacuumFeedAbort(); //Cancel current Operation    
        }

        private static void OnExitCancel()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnExitCancel");
        }

        /// <summary>
        /// Runs when CancelFeed comes from ProcessFeed or DoneFeed, and again on each repeated
        /// CancelFeed through PermitReentry.
        /// </summary>
        private void OnEntryCancelFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnEntryCancelFeed");

            if (WorkFlowService != null)
                WorkFlowService.VacuumFeedAbort(); //Cancel current Operation
        }

        private static void OnExitCancelFeed()
        {
            Loggers.GetLoggerFor(typeof (PlanWorkItem)).Info.Write("OnExitCancelFeed");
        }

        #endregion
    }
}
