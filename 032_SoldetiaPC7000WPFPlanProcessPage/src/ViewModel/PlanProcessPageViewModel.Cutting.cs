/*
 * Advances a cutting plan one cut at a time, either for a cut the machine reports as finished or
 * for a simulated cut. Each handler marks the rectangles of the previous cut as Abgearbeitet,
 * prints the finished items and moves Plaene forward with Fwd. It then deals with a run that ended
 * or wrapped back to plan 0, cut 0, rebuilds ItemsPanelInfo for the new position, and stores the
 * new cut's guids and Schnitt in LastGuid and LastSchnitt for the next call. Across calls the
 * handlers share LastGuid, LastSchnitt, _test, _wrappedToStart, Stack, RemainingQuantity and three
 * DispatcherTimers. Simulating all cuts is done by a timer that calls the non-painting step until
 * the workflow plan changes or the cut number returns to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.IPC;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : Soldetia.Shared.WPF.Lib.ViewModel.PageViewModel
    {
        #region Methods

        /// <summary>
        ///     Simulates the current cut and repaints the detail view.
        /// </summary>
        private void OnSimulateCutCommand()
        {
            // Nothing is simulated while no plans are loaded or while the slider is being dragged,
            // so a step never runs against a position the user is still changing.
            if (Plaene == null || OnMovingSlider)
            {
                return;
            }

            // The Info writer is fetched once and used for a single entry: the fixed message
            // followed by the current Stack value, for example the message plus "3" when Stack is
            // 3.
            var logWriter = Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info;
            var message = "Aufruf CutFinished";
            int stackingCount;
            int sideBySideCount;
            double length;
            double thickness;
            double measure;
            var stack = Stack;
            logWriter.Write(message + stack.ToString());

            // A position of plan 0, cut 0 on entry means a new run begins. The newest overview
            // entry is removed, so _dpvmOverview must hold at least one entry here. The end-of-run
            // flag and LastGuid are cleared and the current plan is reset before any rectangle is
            // marked.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                _dpvmOverview.RemoveAt(_dpvmOverview.Count() - 1);
                _test = false;
                LastGuid = new List<Guid>();
                Plaene.PlanList[_currentPlanIndex].Reset();
            }

            // _test is set when the position is the last cut of the last workflow plan. For
            // example, with 3 workflow plans and 5 cuts in the last one, this happens at AktPlanNr
            // 2 and AktSchnittNr 4. OnCutFinished reads the flag at the next 0/0 entry.
            if (Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1 &&
                Plaene.AktSchnittNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
            {
                _test = true;
            }

            // LastGuid holds the guids that the previous call recorded for the cut now being
            // finished. When it is empty, as after a reset, the current cut's GuidList is used
            // instead. Each guid is looked up in the plan and in the current workflow plan, and a
            // lookup that finds no rectangle is skipped.
            if (LastGuid.Any())
            {
                foreach (var guid in LastGuid)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    // This uses AktPlanNr from before Fwd, so the rectangle is marked in the
                    // workflow plan the cut belongs to.
                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }
            else if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }

            // The Schnitt recorded at the end of the previous call is passed to the optional
            // Addon. When Addon is null, nothing is tagged.
            Addon?.GetTagForItem(LastSchnitt);

            // Printing runs before Fwd, so the finished items reflect the cut that was just marked
            // and not the next one.
            PrintandUpdateSimulatedCuttingItems(GetFinishedCuttingItems(false));
            // Fwd moves to the next cut and reports through _wrappedToStart. When _wrappedToStart is set, the finished
            // items are collected and printed a second time further down.
            Plaene.Fwd(_currentPlanIndex, ref _wrappedToStart);

            // After Fwd, 0/0 means the whole run is done. With the repeat timer running, the
            // restart is delayed by one second through _restartDelayTimer. Otherwise the process restarts at
            // once.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                _timer.Stop();
                // With _timerRuns set, a new DispatcherTimer is created at each run end and hooked
                // to RestartDelayTimerOnElapsed, and _restartDelayTimerRuns marks the pending
                // restart. Without it, RestartPlanProcess is called directly on this call.
                if (_timerRuns)
                {
                    _restartDelayTimer = new DispatcherTimer();
                    _restartDelayTimer.Tick += RestartDelayTimerOnElapsed;
                    // The four-argument TimeSpan constructor takes days, hours, minutes and
                    // seconds, so this interval is 1 second.
                    _restartDelayTimer.Interval = new TimeSpan(0, 0, 0, 1);
                    _restartDelayTimerRuns = true;
                    _timer.Stop();
                    _restartDelayTimer.Start();
                }
                else
                {
                    RestartPlanProcess();
                }
            }

            // The turn table check runs after Fwd and after any restart, so it sees the position
            // of the next cut.
            CheckAutomaticTurnTable();

            // The stacking count is scaled by Stack only when Stack is positive. For example,
            // StripeStackingCount 2 with Stack 3 gives 6, while Stack 0 leaves it at 2. AktPlanNr
            // here is the position after Fwd.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            // ItemsPanelInfo is replaced with a new instance built from the counts and the
            // workflow plan's Plattendaten Laenge and Dicke.
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // The detail view is repainted when drawing is enabled, and also at cut 0 of a
            // workflow plan even with drawing off, so plan changes still show.
            if (DrawingEnabled || Plaene.AktSchnittNr == 0)
            {
                PaintDetailComponents(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene);
            }

            // The measure for the new position drives the slider only in DemoMode. _move picks an
            // animated move through TimerMoveSlider or a direct write of CurrentValue, and it is
            // false while simulate-all is stepping.
            measure = Plaene.SimulatedCuttingMeasure(_currentPlanIndex);
            if (DemoMode)
            {
                if (_move)
                {
                    WorkFlowService.TimerMoveSlider(measure);
                }
                else
                {
                    WorkFlowService.SetPropertyValue(WorkflowBaseVars.CurrentValue, measure);
                }
            }

            if (_wrappedToStart)
            {
                PrintandUpdateSimulatedCuttingItems(GetFinishedCuttingItems(false));
            }
            // _wrappedToStart is cleared after use so the next Fwd starts from false.
            _wrappedToStart = false;
            // LastGuid gets a fresh list and is then filled with the guids of the cut now current.
            // This gives the next call exactly the rectangles it must mark.
            LastGuid = new List<Guid>();

            // ItemsPanelInfo is set again from the position in effect at this point, using the
            // same Stack rule as above.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // When the current cut has no guids, LastGuid stays empty and the next call falls back
            // to that cut's GuidList.
            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    LastGuid.Add(guid);
                }
            }

            // The cut stored here is handed to Addon.GetTagForItem on the next call.
            LastSchnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr];
        }

        /// <summary>
        ///     Simulates the current cut without repainting the detail view.
        /// </summary>
        private void OnSimulateCutWithoutPainting()
        {
            // Same guard as the painting variant. This step is also what
            // SimulateAllCutsTimerOnElapsed calls on each tick.
            if (Plaene == null || OnMovingSlider)
            {
                return;
            }

            // The steps up to Fwd match OnSimulateCutCommand: the log entry, reset at 0/0, the
            // _test update and marking the previous cut's rectangles.
            var logWriter = Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info;
            var message = "Aufruf CutFinished";
            int stackingCount;
            int sideBySideCount;
            double length;
            double thickness;
            double measure;
            var stack = Stack;
            logWriter.Write(message + stack.ToString());

            // The overview entry is removed and the plan reset only when a run starts at plan 0,
            // cut 0.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                _dpvmOverview.RemoveAt(_dpvmOverview.Count() - 1);
                _test = false;
                LastGuid = new List<Guid>();
                Plaene.PlanList[_currentPlanIndex].Reset();
            }

            if (Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1 &&
                Plaene.AktSchnittNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
            {
                _test = true;
            }

            // Marking uses the guids from the previous step, or the current cut's GuidList when
            // none were recorded.
            if (LastGuid.Any())
            {
                foreach (var guid in LastGuid)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }
            else if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }

            // Tagging the previous Schnitt and printing happen before the position moves.
            Addon?.GetTagForItem(LastSchnitt);

            PrintandUpdateSimulatedCuttingItems(GetFinishedCuttingItems(false));
            // Fwd updates _wrappedToStart by reference. It must run after printing and before the
            // 0/0 check below, which reads the new position.
            Plaene.Fwd(_currentPlanIndex, ref _wrappedToStart);

            // At 0/0 the run restarts, after a one-second delay when _timerRuns is set, or at once
            // otherwise.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                _timer.Stop();
                if (_timerRuns)
                {
                    _restartDelayTimer = new DispatcherTimer();
                    _restartDelayTimer.Tick += RestartDelayTimerOnElapsed;
                    _restartDelayTimer.Interval = new TimeSpan(0, 0, 0, 1);
                    _restartDelayTimerRuns = true;
                    _timer.Stop();
                    _restartDelayTimer.Start();
                }
                else
                {
                    RestartPlanProcess();
                }
            }

            // After a wrap, RemainingQuantity is taken from the plan's Reststueck. A value of zero
            // or less is clamped to 0 on both, and Stapel is set to 1.
            if (_wrappedToStart)
            {
                if (Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck <= 0)
                {
                    RemainingQuantity = 0;
                    Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck = 0;
                    Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel = 1;
                }
                else
                {
                    RemainingQuantity = Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck;
                }

                // Stack is capped by the remaining quantity. For example, Stack 5 with 2 remaining
                // becomes 2, nothing remaining gives 1, and Stack 1 with 4 remaining stays 1.
                if (Stack > RemainingQuantity && RemainingQuantity > 0)
                {
                    Stack = RemainingQuantity;
                }
                else if (RemainingQuantity <= 0)
                {
                    Stack = 1;
                }

                // When nothing remains and plan jumping is on, the next plan is selected. No
                // return follows, so the steps below run on whatever Plaene and _currentPlanIndex
                // hold afterwards.
                if (RemainingQuantity <= 0 && _planjumping)
                {
                    OnCommandAutomaticNextPlan();
                }
            }

            // The turn table is checked for the position after Fwd and any restart.
            CheckAutomaticTurnTable();

            // Panel info for the new position uses the Stack value that may have just been capped.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // In DemoMode the measure is applied through the slider animation or directly,
            // depending on _move.
            measure = Plaene.SimulatedCuttingMeasure(_currentPlanIndex);
            if (DemoMode)
            {
                if (_move)
                {
                    WorkFlowService.TimerMoveSlider(measure);
                }
                else
                {
                    WorkFlowService.SetPropertyValue(WorkflowBaseVars.CurrentValue, measure);
                }
            }

            // A wrap prints the finished items a second time, and _wrappedToStart is then cleared
            // so the next Fwd starts from false.
            if (_wrappedToStart)
            {
                PrintandUpdateSimulatedCuttingItems(GetFinishedCuttingItems(false));
            }
            _wrappedToStart = false;
            // LastGuid is rebuilt below from the new current cut.
            LastGuid = new List<Guid>();

            // ItemsPanelInfo is rebuilt from the current position with the same Stack rule.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // The current cut's guids are collected so the next step marks them as Abgearbeitet.
            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    LastGuid.Add(guid);
                }
            }

            // LastSchnitt becomes the Addon tag target for the next step.
            LastSchnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr];
        }

        /// <summary>
        ///     Restarts the plan process after the delay timer elapsed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void RestartDelayTimerOnElapsed(object sender, EventArgs eventArgs)
        {
            // While the slider or the saw carriage is moving, the tick returns without stopping
            // the delay timer. It therefore fires again each second until both are idle.
            if (OnMovingSlider || OnMovingSawCarriageWagon)
            {
                return;
            }

            // The restart runs first, then the delay timer is stopped and its flag cleared. After
            // that the main _timer, which was stopped at the run end, is started again.
            RestartPlanProcess();
            _restartDelayTimer.Stop();
            _restartDelayTimerRuns = false;
            _timer.Start();
        }

        /// <summary>
        ///     Sends the remaining rear pieces of the last stripe back to the warehouse.
        /// </summary>
        private void ForWareHouseRestBack()
        {
            // Nothing is sent back unless plans are loaded and _warehouseRestBack is set.
            if (Plaene == null || !_warehouseRestBack)
            {
                return;
            }

            // Parts are returned only at the last cut of the current workflow plan.
            if (Plaene.AktSchnittNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
            {
                // Only the BauteilList of the last stripe is scanned. Enumerable.Last throws when
                // StreifenList is empty.
                foreach (var rechteck in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StreifenList.Last().BauteilList)
                {
                    // For each part that is an MA319, MA419, MA619 or MA419Q, a rest file is
                    // written with the plan's Materialart, the part's Laenge and Breite, and
                    // Stack. The warehouse command is then set once per matching part.
                    if (rechteck is MA319 || rechteck is MA419 || rechteck is MA619 || rechteck is MA419Q)
                    {
                        WriteRestRearFile(Plaene.PlanList[_currentPlanIndex].Plattendaten.Materialart, rechteck.Laenge, rechteck.Breite, Stack);
                        WorkFlowService.SetWarehouseCommand(Warehouse.RemainderBackAfterCut, true);
                    }
                }
            }
        }

        /// <summary>
        ///     Handles a finished cut of the machine.
        /// </summary>
        private void OnCutFinished()
        {
            // A machine cut reported with no plans loaded is ignored.
            if (Plaene == null)
            {
                return;
            }

            // Stack and _test are logged before and after the handler, so a trace shows how one
            // cut changed them.
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre CutFinished Stack: [{0}] Test: [{1}]".FormatWith(Stack, _test));
            int stackingCount;
            int sideBySideCount;
            double length;
            double thickness;

            // On entry at plan 0, cut 0, the previous run may just have completed. The newest
            // overview entry is removed first.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                _dpvmOverview.RemoveAt(_dpvmOverview.Count() - 1);
                // This block runs only if the previous run reached its final cut and the process
                // is not automatic. Every cut of every workflow plan gets IsPrinted cleared so it
                // prints again, RemainingQuantity is refreshed, the plans are saved and Stack is
                // capped.
                if (_test && !AutomaticPlanProcess)
                {
                    for (var planIndex = 0; planIndex < Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count; planIndex++)
                    {
                        for (var cutIndex = 0; cutIndex < Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[planIndex].SchnittList.Count; cutIndex++)
                        {
                            Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[planIndex].SchnittList[cutIndex].IsPrinted = false;
                        }
                    }

                    if (Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck <= 0)
                    {
                        RemainingQuantity = 0;
                        Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck = 0;
                        Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel = 1;
                    }
                    else
                    {
                        RemainingQuantity = Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck;
                    }

                    // The plans are saved with _fileSeparator and an empty second argument, before
                    // Stack is adjusted.
                    Plaene.Save(_fileSeparator, "");

                    // The same cap as elsewhere applies: Stack is lowered to a positive remaining
                    // quantity, or set to 1 when nothing remains.
                    if (Stack > RemainingQuantity && RemainingQuantity > 0)
                    {
                        Stack = RemainingQuantity;
                    }
                    else if (RemainingQuantity <= 0)
                    {
                        Stack = 1;
                    }
                }

                // _test is cleared and the plan reset whether or not the block above ran.
                _test = false;
                LastGuid = new List<Guid>();
                Plaene.PlanList[_currentPlanIndex].Reset();
            }

            if (Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1 &&
                Plaene.AktSchnittNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count - 1)
            {
                _test = true;
            }

            // The rectangles of the cut the machine just finished are marked as Abgearbeitet,
            // using LastGuid, or the current cut's GuidList when LastGuid is empty.
            if (LastGuid.Any())
            {
                foreach (var guid in LastGuid)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }
            else if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    var rectangle = Plaene.PlanList[_currentPlanIndex].GetRectanglebyGuid(guid);
                    if (rectangle != null)
                    {
                        rectangle.Abgearbeitet = true;
                    }

                    var workflowRectangle = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].GetRectanglebyGuid(guid);
                    if (workflowRectangle != null)
                    {
                        workflowRectangle.Abgearbeitet = true;
                    }
                }
            }

            // Unlike the simulation handlers, this step prints with PrintandUpdateCuttingItems.
            PrintandUpdateCuttingItems(GetFinishedCuttingItems(false));
            // Fwd moves to the next cut and sets _wrappedToStart when the position wraps.
            Plaene.Fwd(_currentPlanIndex, ref _wrappedToStart);

            // When the new position is 0/0, the overview is redrawn for the current plan.
            if (Plaene.AktPlanNr == 0 && Plaene.AktSchnittNr == 0)
            {
                DrawOverview(Plaene, _currentPlanIndex);
            }

            // After a wrap in manual mode, the plan is finished, RemainingQuantity is refreshed
            // from Reststueck and the plans are saved before any end-of-plans handling.
            if (_wrappedToStart && !AutomaticPlanProcess)
            {
                Plaene.PlanList[_currentPlanIndex].PlanFinished();

                if (Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck <= 0)
                {
                    RemainingQuantity = 0;
                    Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck = 0;
                    Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel = 1;
                }
                else
                {
                    RemainingQuantity = Plaene.PlanList[_currentPlanIndex].Plattendaten.Reststueck;
                }

                Plaene.Save(_fileSeparator, "");

                // allPlansFinished stays true only if no plan has a positive Reststueck. An empty
                // PlanList also yields true.
                var allPlansFinished = true;
                foreach (var plan in Plaene.PlanList)
                {
                    if (plan.Plattendaten.Reststueck > 0)
                    {
                        allPlansFinished = false;
                    }
                }

                // With multi-feed and an Sydevan workflow, finishing every plan sends a macro
                // command over IPC. A failed send is only logged, and plan-end handling continues
                // either way.
                if (allPlansFinished && MultiFeedStatusEnable && FeedWorkflowType == FeedWorkflowType.Sydevan)
                {
                    // The macro command text is fixed. COIPC.Send reports success as a bool, and
                    // LastErrorMessage is logged in both branches.
                    var command = "MACRO \"Send_new_Job_to_PC7000.MCO\"";
                    if (COIPC.Send(command, ""))
                    {
                        var info = "Command '{0}' is sent to COWIN".FormatWith(command);
                        this.SendOutputMessage("Send to SYDEVAN {0}".FormatWith(info), false);
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(info, COIPC.LastErrorMessage);
                    }
                    else
                    {
                        var error = "Error sending IPC command: {0}".FormatWith(command);
                        Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write(error, COIPC.LastErrorMessage);
                    }
                }

                // With the warehouse status enabled, StopData is sent and the finished-plans
                // dialog is skipped even when all plans are done.
                if (_warehouseStatusEnable)
                {
                    WorkFlowService?.SetWarehouseCommand(Warehouse.StopData, true);
                }
                else if (allPlansFinished && !MultiFeedStatusEnable)
                {
                    // Without a message box service, the handler returns here and Plaene stays
                    // loaded.
                    if (MessageBoxService == null)
                    {
                        return;
                    }

                    // The dialog is built from localized strings and offers a single OK button.
                    MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                    {
                        Title = Phrase2String.GetString("PlanProcessPage", null, null),
                        Text = Phrase2String.GetString("PlansFinished", null, null),
                        Icon = MessageBoxImage.Exclamation,
                        AcceptButton = Phrase2String.GetString("ButtonOK", null, null),
                        DefaultResult = MessageDialogResult.Ok
                    });
                    // Plaene is cleared and both views are repainted with the cleared value. The
                    // return stops the steps below, which would otherwise index into Plaene.
                    Plaene = null;
                    PaintDetailComponents(Plaene);
                    DrawOverview(Plaene, 0);
                    return;
                }

                // Stack is capped to the new remaining quantity, or set to 1 when nothing remains.
                if (Stack > RemainingQuantity && RemainingQuantity > 0)
                {
                    Stack = RemainingQuantity;
                }
                else if (RemainingQuantity <= 0)
                {
                    Stack = 1;
                }

                // When nothing remains and plan jumping is on, the next plan is selected and the
                // handler returns. This skips the panel info and LastGuid updates for the finished
                // plan.
                if (RemainingQuantity <= 0 && _planjumping)
                {
                    OnCommandAutomaticNextPlan();
                    return;
                }

                // Plan info is refreshed for the plan that continues.
                GetPlanInfo(Plaene, _currentPlanIndex);

                // The automatic turn is requested only when the first workflow plan turns at the
                // beginning and a lifting table or multi-feed is in use. singleWorkflowPlan is
                // true when the plan holds exactly one workflow plan, and the plate size comes
                // from the plan's own TurnTableSettings.
                if (_automaticTurnTableStatus && WorkFlowService != null)
                {
                    var currentPlan = Plaene.PlanList[_currentPlanIndex];
                    var singleWorkflowPlan = currentPlan.WorkflowPlaene.PlanList.Count == 1;
                    if (currentPlan.WorkflowPlaene.PlanList[0].TurnTableSettings.TurnAtBeginning)
                    {
                        if (_useLiftingTable || _useMultiFeed)
                        {
                            WorkFlowService.TurnTable(true, currentPlan.TurnTableSettings.PlateLengthForTurnTable, currentPlan.TurnTableSettings.PlateWidthForTurnTable, singleWorkflowPlan);
                        }
                    }
                }

                // Without the automatic turn table, the manual check runs only when _currentPlanIndex is a
                // valid index.
                if (!_automaticTurnTableStatus && Plaene != null && Plaene.PlanList != null && Plaene.PlanList.Count > _currentPlanIndex)
                {
                    CheckTurnTable(Plaene.PlanList[_currentPlanIndex], true);
                }
            }

            // Panel info is computed for the position after Fwd. For example, StripeStackingCount
            // 4 with Stack 2 gives 8.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // Repainting follows the same rule as in the simulation: drawing enabled, or the first
            // cut of a workflow plan.
            if (DrawingEnabled || Plaene.AktSchnittNr == 0)
            {
                PaintDetailComponents(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene);
            }

            // LastGuid starts empty and is filled below with the guids the next reported cut will
            // finish.
            LastGuid = new List<Guid>();

            // ItemsPanelInfo is set again from the position in effect after painting.
            if (Stack > 0)
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount * Stack;
            }
            else
            {
                stackingCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeStackingCount;
            }
            sideBySideCount = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].StripeSidebySideCount;
            length = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Laenge;
            thickness = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].Plattendaten.Dicke;
            ItemsPanelInfo = new ItemsPanelInfo(sideBySideCount, stackingCount, length, thickness);

            // A cut with an empty GuidList leaves LastGuid empty, and the next call then uses that
            // cut's GuidList directly.
            if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList.Any())
            {
                foreach (var guid in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr].GuidList)
                {
                    LastGuid.Add(guid);
                }
            }

            // LastSchnitt records the cut the machine is about to make.
            LastSchnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr];
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post CutFinished Stack: [{0}] Test: [{1}]".FormatWith(Stack, _test));
        }

        /// <summary>
        ///     Simulates cuts until the plan changes or starts over.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void SimulateAllCutsTimerOnElapsed(object sender, EventArgs eventArgs)
        {
            // When no plans are loaded, the simulation timer is stopped so it stops ticking.
            if (Plaene == null)
            {
                _simulateAllCutsTimer.Stop();
                return;
            }

            // The workflow plan number is taken before the step, so a change of plan can be
            // detected afterwards.
            var planNumber = Plaene.AktPlanNr;
            OnSimulateCutWithoutPainting();
            // Stepping stops when the workflow plan changes or the cut number returns to 0. For
            // example, stepping from the last cut of plan 1 lands on plan 2, cut 0 and meets both
            // conditions. The detail view is painted once here because the step itself does not
            // paint.
            if (planNumber != Plaene.AktPlanNr || Plaene.AktSchnittNr == 0)
            {
                PaintDetailComponents(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene);
                _simulateAllCutsTimer.Stop();
                // Setting _move makes later DemoMode steps animate the slider again.
                _move = true;
            }
        }

        /// <summary>
        ///     Starts the simulation of all cuts.
        /// </summary>
        private void OnSimulateAllCutsCommand()
        {
            // Simulate-all does not start while the slider is being dragged.
            if (OnMovingSlider)
            {
                return;
            }

            // The timer's ticks call the non-painting step. _move is cleared so that, in DemoMode,
            // each step writes the measure directly instead of animating the slider.
            _simulateAllCutsTimer.Start();
            _move = false;
        }

        #endregion
    }
}
