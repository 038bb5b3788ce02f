/*
 * Sets up the plan-processing page's drawing scales when the window loads, and returns the current
 * plan to its starting state for a fresh run. OnWindowLoaded sizes the overview and detail drawing
 * view models from their canvases, restores saved zoom and offsets, then computes the scales.
 * RestartPlanProcess resets the plan counters, restores the chipping plan, recomputes the overview
 * scale and calls ResetPlans. It then sends turn-table, top-layer and plate data to the workflow
 * service. ResetPlans clears the drawn cuts and the reset state of every plan, then pushes
 * tension-free immersion, saw axis, lifting table and demo slider values to the workflow service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Linq;

using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.CommandWpf;
using Stateless;

using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;

using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        protected override void OnWindowLoaded(RoutedEventArgs e)
        {
            base.OnWindowLoaded(e);

            // When the page is flagged to close, it navigates back at once and skips all canvas
            // setup and scaling.
            if (CloseWindow)
            {
                SendNotificationMessage("BackPage");
                return;
            }

            InitFromConfiguration();

            // Physische Position der DrawingsVM setzen
            _drawingsOverviewVm.PhysicalPosition = new Rect(0, 0, _canvasOverview.ActualWidth, _canvasOverview.ActualHeight);
            // Both scale methods below do nothing unless these heights are above zero, so the
            // physical positions must be set before they run.
            _drawingsDetailVm.PhysicalPosition = new Rect(0, 0, _canvasDetail.ActualWidth, _canvasDetail.ActualHeight);

            _drawingsOverviewVm.OnViewLoaded(_canvasOverview, _dpvmOverview);
            // The detail field of view uses the Zoom value in effect at this point, because Zoom
            // is only assigned from the saved detail layout further down.
            CalculateDetailScale();

            if (WorkFlowService != null)
            {
                // The live material slider value and the lock state are read from the workflow
                // service only when it exists; otherwise the fields keep their previous values.
                _actRealMaterialSliderValue = (double)WorkFlowService.GetPropertyValue(WorkflowBaseVars.CurrentValue);
                _actLockMaterialStatus = (bool)WorkFlowService.GetPropertyValue(WorkflowBaseVars.LockMaterial);
            }

            _drawingsDetailVm.OnViewLoaded(_canvasDetail, _dpvmDetail);

            Zoom = _planProcessDetailLayout.Zoom;
            HorizontalOffset = _planProcessDetailLayout.HorizontalOffset;
            VerticalOffset = _planProcessDetailLayout.VerticalOffset;

            ZoomOverview = _planProcessOverviewLayout.Zoom;
            HorizontalOffsetOverview = _planProcessOverviewLayout.HorizontalOffset;
            VerticalOffsetOverview = _planProcessOverviewLayout.VerticalOffset;

            HorizontalOffsetVacuum = _planProcessVacuumLayout.HorizontalOffset;
            VerticalOffsetVacuum = _planProcessVacuumLayout.VerticalOffset;
            ShowList = _planProcessVacuumLayout.ShowWindow;

            // Runs after ZoomOverview is restored, so the overview field of view uses the saved
            // zoom, and with the default update flag it also redraws the overview.
            CalculateScale();

            CheckOptimizerCommunication();
        }

        /// <summary>
        /// Maps machine length onto the detail canvas height. For example, a MachineLength of 6000
        /// on a canvas 600 high gives 10 units per pixel on both axes.
        /// </summary>
        private void CalculateDetailScale()
        {
            if (_drawingsDetailVm.PhysicalPosition.Height > 0)
            {
                var paV = MachineLength / _drawingsDetailVm.PhysicalPosition.Height;
                double dScale = paV;

                var detailFOV = new FieldOfView(dScale, dScale, Zoom, _drawingsDetailVm.PhysicalPosition);
                _drawingsDetailVm.CurrentFOV = detailFOV;
            }
        }

        /// <summary>
        /// Fits the larger of plate length and width, plus a margin, into the overview canvas
        /// height. For example, length 3000 and width 2000 give max 3000, an extra of (int)150, and
        /// max 3450. On a canvas 690 high that is 5 units per pixel. Pass false to set the field of
        /// view without redrawing.
        /// </summary>
        private void CalculateScale(bool update = true)
        {
            var max = Math.Max(this.Length, this.Width);
            // The cast truncates the 5 percent extra to a whole number before it is added three
            // times as margin.
            var tableDepthExtra = (int)(max * 0.05);
            max += 3 * tableDepthExtra;

            if (_drawingsOverviewVm.PhysicalPosition.Height > 0)
            {
                double dScale;

                var paV = (max / _drawingsOverviewVm.PhysicalPosition.Height);
                dScale = paV;

                var overviewFOV = new FieldOfView(dScale, dScale, this.ZoomOverview, _drawingsOverviewVm.PhysicalPosition);
                _drawingsOverviewVm.CurrentFOV = overviewFOV;

                if (update)
                {
                    DrawOverview(Plaene, _currentPlanIndex);
                }
            }
        }

        private void RestartPlanProcess()
        {
            if (Plaene == null || Plaene.PlanList == null)
            {
                return;
            }

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre RestartPlanProcess");

            if (Plaene != null)
            {
                Plaene.AktPlanNr = 0;
                Plaene.AktSchnittNr = 0;
                // Replacing the list with one fresh Guid and clearing LastSchnitt drops any
                // reference to the last processed cut.
                LastGuid = new List<Guid>() { Guid.NewGuid() };
                LastSchnitt = null;

                // Drawing is turned off for plans with more than 50 components. At 50 it stays on
                // and at 51 it is off.
                if(Plaene.PlanList[_currentPlanIndex].BauteilAnzahl > 50)
                    DrawingEnabled = false;
                else
                    DrawingEnabled = true;
            }

            int count;
            var hp = Plaene.PlanList[_currentPlanIndex];

            // The first type test that matches wins. The workflow plan at AktPlanNr, which is 0
            // here, is replaced by a new plan of the same kind built from OriginalPlanForChipping.
            // This only happens when such an original exists.
            if (Plaene.OriginalPlanForChipping != null && Plaene.PlanList[_currentPlanIndex] as HauptPlan != null)
            {
                Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new HauptPlan(Plaene.OriginalPlanForChipping);
            }
            else if(Plaene.OriginalPlanForChipping != null && Plaene.PlanList[_currentPlanIndex] as KopfPlan != null)
            {
                Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new KopfPlan(Plaene.OriginalPlanForChipping);
            }
            else if (Plaene.OriginalPlanForChipping != null && Plaene.PlanList[_currentPlanIndex] as QuerstreifenHauptPlan != null)
            {
                Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr] = new QuerstreifenHauptPlan(Plaene.OriginalPlanForChipping);
            }

            CalculateScale();

            ResetPlans();

            // The count is 1 when the workflow holds exactly one plan and 2 otherwise. Only the
            // test count == 1 is passed on to the turn-table calls.
            count = hp.WorkflowPlaene.PlanList.Count == 1 ? 1 : 2;

            // The turn table is moved only when a lifting table or multi feed is in use and
            // automatic turning is on. It turns forward if the first workflow plan asks to turn at
            // the start, and back otherwise. Both calls pass the first plan's length, then its
            // width.
            if (hp.WorkflowPlaene.PlanList != null && hp.WorkflowPlaene.PlanList[0].TurnTableSettings.TurnAtBeginning)
            {
                if(_useLiftingTable || _useMultiFeed)
                {
                    if (_automaticTurnTableStatus)
                    {
                        WorkFlowService.TurnTable(true, hp.WorkflowPlaene.PlanList[0].Plattendaten.Laenge,
                                                    hp.WorkflowPlaene.PlanList[0].Plattendaten.Breite, (count == 1));
                    }
                }
            }
            else
            {
                if(hp.WorkflowPlaene.PlanList != null)
                {
                    if (_useLiftingTable || _useMultiFeed)
                    {
                        if (_automaticTurnTableStatus)
                        {
                            WorkFlowService.TurnTableBack(true, hp.WorkflowPlaene.PlanList[0].Plattendaten.Laenge,
                                                                hp.WorkflowPlaene.PlanList[0].Plattendaten.Breite, (count == 1));
                        }
                    }
                }
            }

            if(hp.WorkflowPlaene.PlanList != null && hp.WorkflowPlaene.PlanList[0].Plattendaten.OverstandingTopLayer)
            {
                WorkFlowService.OverStandingTopLayer(true);
            }
            else
            {
                WorkFlowService.OverStandingTopLayer(false);
            }

            // Note the order: the plate length is passed to SetPlanData as the container height
            // and the width as the container width.
            double containerWidth = Plaene.PlanList[_currentPlanIndex].Plattendaten.Breite;
            double containerHeight = Plaene.PlanList[_currentPlanIndex].Plattendaten.Laenge;
            double thickness = Plaene.PlanList[_currentPlanIndex].Plattendaten.Dicke;

            WorkFlowService.SetPlanData(containerHeight, containerWidth, thickness);

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post RestartPlanProcess");
        }

        private void ResetPlans()
        {
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre ResetPlans");

            // Sending null clears the cutting items shown in the view. The table and material
            // slider are redrawn before the early returns below, so they are drawn even when no
            // plans or components exist.
            SendNotificationMessage("SetCuttingItemsMessage", (IEnumerable<ComponentInfo>)null);

            DrawTable();
            DrawMaterialSlider();

            if (Plaene == null)
            {
                return;
            }

            if (Plaene.Components == null || Plaene.Components.Count == 0)
            {
                return;
            }

            // This branch runs only when the current plan index is inside the list and its entry
            // is not null; otherwise the table is simply redrawn.
            if (Plaene != null && Plaene.PlanList != null && 
                Plaene.PlanList.Count > _currentPlanIndex && Plaene.PlanList[_currentPlanIndex] != null)
            {
                var plan = Plaene.PlanList[_currentPlanIndex];

                if (plan.WorkflowPlaene.PlanList != null)
                {
                    foreach (var p in plan.WorkflowPlaene.PlanList)
                    {
                        p.Reset();
                    }
                }

                // Every cut of every workflow plan is marked not printed, in addition to the Reset
                // calls on the workflow plans and on the top-level plans.
                for (int i = 0; i < plan.WorkflowPlaene.PlanList.Count; i++)
                {
                    for (int j = 0; j < plan.WorkflowPlaene.PlanList[i].SchnittList.Count; j++)
                    {
                        plan.WorkflowPlaene.PlanList[i].SchnittList[j].IsPrinted = false;
                    }
                }

                foreach (var p in Plaene.PlanList)
                {
                    p.Reset();
                }

                PaintDetailComponents(plan.WorkflowPlaene);

                Plaene.AktSchnittNr = 0;
                // The cut counter is set to 0 before the simulated measure is computed, so the
                // slider value matches the first cut of the current plan.
                var sliderVal = Plaene.SimulatedCuttingMeasure(_currentPlanIndex);

                if (WorkFlowService != null)
                {
                    // Tension-free immersion is enabled only for a plan marked Freischnitt when
                    // the option is on and both the cut and plan counters are at 0. In every other
                    // case it is explicitly disabled.
                    if (plan.Freischnitt && TensionFreeImersion && Plaene.AktSchnittNr == 0 && Plaene.AktPlanNr == 0)
                    {
                        WorkFlowService.InitializeTensionfreeImersion(true);
                    }
                    else
                    {
                        WorkFlowService.InitializeTensionfreeImersion(false);
                    }

                    if (Plaene.CrossSawAxisValues != null)
                    {
                        // The three cross saw axis values go to the workflow in order: axis 1 to
                        // the ruler, axis 2 to saw axis 1, and axis 3 to saw axis 2, each with its
                        // own enabled flag.
                        WorkFlowService.SetSawAxisData(SawAxisData.SawAxisLineal, Plaene.CrossSawAxisValues.CrossSawAxis1, Plaene.CrossSawAxisValues.CrossSawAxis1Enabled);
                        WorkFlowService.SetSawAxisData(SawAxisData.SawAxis1, Plaene.CrossSawAxisValues.CrossSawAxis2, Plaene.CrossSawAxisValues.CrossSawAxis2Enabled);
                        WorkFlowService.SetSawAxisData(SawAxisData.SawAxis2, Plaene.CrossSawAxisValues.CrossSawAxis3, Plaene.CrossSawAxisValues.CrossSawAxis3Enabled);
                    }

                    if(SendNotificationMessageAction<bool>("GetManuelFeedStatus"))
                    {
                        // The stack height is the board count times the thickness. For example, 20
                        // boards of 19 give 380.
                        var height = plan.Plattendaten.Stapel * plan.Plattendaten.Dicke;
                        WorkFlowService.LiftingTableSetParam(height, plan.Plattendaten.Breite, plan.Plattendaten.Laenge, plan.Plattendaten.Dicke);
                    }
                }

                // In demo mode the material is locked, then the slider is either animated to the
                // simulated value by a timer or set to it directly, depending on _move.
                if (DemoMode && WorkFlowService != null)
                {
                    WorkFlowService.SetPropertyValue(WorkflowBaseVars.LockMaterial, true);

                    if (_move)
                    {
                        WorkFlowService.TimerMoveSlider(sliderVal);
                    }
                    else
                    {
                        WorkFlowService.SetPropertyValue(WorkflowBaseVars.CurrentValue, sliderVal);
                    }
                }

                // The item panel is built from the workflow plan at AktPlanNr, and only when that
                // index lies within the list.
                if (plan.WorkflowPlaene.PlanList != null && plan.WorkflowPlaene.PlanList.Count > Plaene.AktPlanNr && Plaene.AktPlanNr >= 0)
                {
                    var wPlan = plan.WorkflowPlaene.PlanList[Plaene.AktPlanNr];

                    if (wPlan != null)
                    {
                        var sidex = wPlan.StripeSidebySideCount;
                        int sidey;

                        // A positive page Stack multiplies the stacking count. For example, a
                        // StripeStackingCount of 2 with Stack 3 gives 6 rows; with Stack 0 it
                        // stays 2.
                        if (this.Stack > 0)
                        {
                            sidey = wPlan.StripeStackingCount * this.Stack;
                        }
                        else
                        {
                            sidey = wPlan.StripeStackingCount;
                        }
                        // The plate length, not its width, is passed as the panel's container
                        // width.
                        var containerWidth = wPlan.Plattendaten.Laenge;
                        var thickness = wPlan.Plattendaten.Dicke;

                        ItemsPanelInfo = new ItemsPanelInfo(sidex, sidey, containerWidth, thickness);
                    }
                }

                // The previous _isLoading value is saved and put back afterwards, so the flag is
                // unchanged once this block ends.
                var wasLoading = _isLoading;
                _isLoading = true;

                var s = plan.Plattendaten.Stapel;

                _isLoading = wasLoading;
            }
            else
            {
                DrawTable();
            }

            // Runs on every path that reaches this point. It sends the turn table back with zero
            // length and width and a false single-plan flag.
            WorkFlowService.TurnTableBack(true, 0, 0, false);

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post ResetPlans");
        }
    }
}
