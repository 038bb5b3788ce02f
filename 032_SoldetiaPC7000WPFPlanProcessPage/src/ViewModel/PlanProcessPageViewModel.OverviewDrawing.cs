/*
 * Builds the overview canvas for the current cutting plan as a list of drawing elements in
 * _dpvmOverview, and tears the page down when it is left. DrawOverview is the entry point. It
 * clears the list, adds a board rectangle and edge strips chosen by plan type, then places every
 * component with offsets taken from the plate data and AfterCutMeasure, and finally adds a
 * separation line at the simulated cutting measure. Every element passes through CreateTextElement
 * or CreateRectangleElement, which apply overview or detail configuration, attach the OnChanged
 * handler and look up a tooltip. The guid lookup helpers search the current plan's stripes, and
 * RegisterMessages and Terminate connect and release the messenger, feed controller, file watcher
 * and saved layouts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.Converter;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    using System.Collections;
    using System.Linq;
    using Soldetia.Shared.Common;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Helpers;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// PC7000 PlanProcess ViewModel
    /// </summary>
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        #region Overview

        /// <summary>
        /// Adds up to four filled emerald strips along the board edges, one for each parameter that
        /// is positive; a zero or negative value adds nothing. Board length runs along X and board
        /// width along Y, as the positions below show.
        /// </summary>
        private void CreateTrimMeasureDpvm(double boardlength, double boardwidth, double trimAlongLeft, double trimAlongRight, double trimCrossBack, double trimCrossFront)
        {
            if (trimAlongLeft > 0)
            {
                // Left strip: trimAlongLeft wide and the full board width tall, anchored at the
                // origin.
                var tmpdpvm = CreateTextElement(trimAlongLeft, boardwidth, 0, 0,
                    ColorsDefinition.Instance.EmeraldBrush,
                    "", "BesäumLinks", "overview", Guid.NewGuid());
                // Setting Stroke here replaces the black outline CreateTextElement assigns, so the
                // strip is drawn in one solid colour.
                tmpdpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
                tmpdpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
                this._dpvmOverview.Add(tmpdpvm);
            }

            if (trimAlongRight > 0)
            {
                // The right strip is anchored so that it ends at the board length; boardlength
                // 2800 and trimAlongRight 10 give x = 2790, covering 2790 to 2800.
                var dpvm = this.CreateTextElement(trimAlongRight, boardwidth, boardlength - trimAlongRight, 0, ColorsDefinition.Instance.EmeraldBrush, "", "BesäumRechts", "overview", Guid.NewGuid());
                dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
                dpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
                this._dpvmOverview.Add(dpvm);
            }

            if (trimCrossBack > 0)
            {
                // The top strip spans the whole board length at y = 0, with height trimCrossBack.
                var dpvm = this.CreateTextElement(boardlength, trimCrossBack, 0, 0, ColorsDefinition.Instance.EmeraldBrush, "", "BesäumOben", "overview", Guid.NewGuid());
                dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
                dpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
                this._dpvmOverview.Add(dpvm);
            }

            if (trimCrossFront > 0)
            {
                // The bottom strip ends at the board width; boardwidth 2070 and trimCrossFront 15
                // place it at y = 2055.
                var dpvm = this.CreateTextElement(boardlength, trimCrossFront, 0, boardwidth - trimCrossFront, ColorsDefinition.Instance.EmeraldBrush, "", "BesäumUnten", "overview", Guid.NewGuid());
                dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
                dpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
                this._dpvmOverview.Add(dpvm);
            }
        }

        /// <summary>
        /// Adds at most two strips: one across the top with height trimCrosswise, and one on the
        /// right edge with width trimAlong. For a KopfPlan, DrawOverview passes BesBreiteUnten as
        /// trimAlong and BesLaengeLinks as trimCrosswise.
        /// </summary>
        private void CreateTrimMeasureOverviewDpvm(double boardlength, double boardwidth, double trimAlong, double trimCrosswise)
        {
            this.SendNotificationMessageAction<bool>("GetCutPlansRemainingPieceBack");
            // Both elements are built even when their size is zero. Only the Add is guarded, so a
            // zero-sized strip never reaches the overview.
            var dpvm = this.CreateTextElement(boardlength, trimCrosswise, 0, 0, ColorsDefinition.Instance.EmeraldBrush, "", "Besäumfläche", "overview", Guid.NewGuid());
            dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
            dpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
            if (trimCrosswise > 0)
            {
                this._dpvmOverview.Add(dpvm);
            }

            // The variable is reused for the right strip. The top strip, if it was added, stays in
            // _dpvmOverview because the collection holds its own reference.
            dpvm = this.CreateTextElement(trimAlong, boardwidth, boardlength - trimAlong, 0, ColorsDefinition.Instance.EmeraldBrush, "", "Besäumfläche", "overview", Guid.NewGuid());
            dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
            dpvm.Background = ColorsDefinition.Instance.EmeraldBrush;
            if (trimAlong > 0)
            {
                this._dpvmOverview.Add(dpvm);
            }
        }

        /// <summary>
        /// Adds a gray board rectangle at (X + x0, Y + y0). DrawOverview always passes zeros, so
        /// the board sits at the canvas origin.
        /// </summary>
        private void CreateOverviewCrossBoardDpvm(double width, double height, double x0, double y0, double X, double Y)
        {
            var left = X + x0;
            var top = Y + y0;
            var swidth = width;
            var sheight = height;

            var dpvm = this.CreateRectangleElement(swidth, sheight, left, top, new SolidColorBrush(System.Windows.Media.Colors.Gray), "Board", "Platte", "overview", Guid.NewGuid());
            this._dpvmOverview.Add(dpvm);
        }

        /// <summary>
        /// Builds the same gray board rectangle as CreateOverviewCrossBoardDpvm, but with a white
        /// text background. It is used for KopfPlan and for the plan kinds handled by the final
        /// else branch.
        /// </summary>
        private void CreateOverviewBoardDpvm(double width, double height, double x0, double y0, double X, double Y)
        {
            var left = X + x0;
            var top = Y + y0;
            var swidth = width;
            var sheight = height;

            var dpvm = this.CreateRectangleElement(swidth, sheight, left, top, new SolidColorBrush(System.Windows.Media.Colors.Gray), "Board", "Platte", "overview", Guid.NewGuid());

            dpvm.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
            this._dpvmOverview.Add(dpvm);
        }

        /// <summary>
        /// Draws one component as a rectangle: r.Laenge becomes the width and r.Breite the height,
        /// placed at r.X + x0, r.Y + y0. The element's Guid is r.guid[0], so r.guid needs at least
        /// one entry.
        /// </summary>
        private void CreateOverviewCrossComponent(IRechteck r, double x0, double y0, double boardwidth = 0, double trimmeasure = 0)
        {
            var left = r.X + x0;
            var top = y0 + r.Y;
            var swidth = r.Laenge;
            var sheight = r.Breite;

            DrawingPropertiesViewModel newDPVMElem;

            // Components of type MA319, MA419, MA619 or MA419Q take the Rest brushes and ignore
            // texture; their colour depends only on Abgearbeitet.
            if (r is Soldetia.PC7000.Model.PlanProcessModel.MA319 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA419 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA619 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA419Q)
            {
                newDPVMElem = r.Abgearbeitet ?
                    CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.RestElementFinishedBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0]) :
                    CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.RestElementWaitBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0]);
            }
            else
            {
                // Other components pick a brush from two states and three texture cases.
                // ohneMaserung uses the plain brush, horizontaleMaserung the horizontal grain
                // brush, and any other texture value falls to the vertical grain brush.
                if (r.Abgearbeitet)
                {
                    newDPVMElem = r.Texture == TextureType.ohneMaserung
                        ? CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.ElementFinishedBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0])
                        : CreateRectangleElement(swidth, sheight, left, top, r.Texture == TextureType.horizontaleMaserung ? this._backgroundColors.ElementHorizontalGrainFinishedBrush : this._backgroundColors.ElementVerticalGrainFinishedBrush,
                            string.Empty, r.Bezeichnung, "overview", r.guid[0]);
                }
                else
                {
                    newDPVMElem = r.Texture == TextureType.ohneMaserung
                        ? CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.ElementWaitBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0])
                        : CreateRectangleElement(swidth, sheight, left, top, r.Texture == TextureType.horizontaleMaserung ? this._backgroundColors.ElementHorizontalGrainWaitBrush : this._backgroundColors.ElementVerticalGrainWaitBrush,
                            string.Empty, r.Bezeichnung, "overview", r.guid[0]);
                }
            }

            // SetBinding below replaces this local value, so afterwards ShowText follows
            // ShowSizer.
            newDPVMElem.ShowText = true;

            // One OneWay binding to this view model's ShowSizer drives both ShowSizer and ShowText
            // on the element. Toggling ShowSizer on the page therefore shows or hides sizers and
            // labels together.
            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Source = this,
                Path = new PropertyPath("ShowSizer")
            };
            BindingOperations.SetBinding(newDPVMElem, DrawingPropertiesViewModel.ShowSizerProperty,
                binding);

            BindingOperations.SetBinding(newDPVMElem, DrawingPropertiesViewModel.ShowTextProperty,
                binding);

            newDPVMElem.MarginSizerOffset = 0;
            newDPVMElem.StrokeThicknessMeasure = 0;

            // Added before the selection check, so a selected element is already in the overview
            // when IsSelected is set.
            this._dpvmOverview.Add(newDPVMElem);

            //cross mode if work on element, set select on and notify overview
            var selectGuid = this.SendNotificationMessageAction<string>("GetSelectedComponentInfo");
            // The element is preselected when its Name matches the selected component's guid
            // string. Since CreateRectangleElement is given string.Empty as the name here, a match needs Name to be
            // set elsewhere.
            if (!string.IsNullOrEmpty(selectGuid))
            {
                // string.Equals is ordinal and case-sensitive, so the reply must match Name
                // character for character.
                if (selectGuid.Equals(newDPVMElem.Name))
                {
                    newDPVMElem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Builds the same component rectangle as CreateOverviewCrossComponent, with the same brush
        /// choice, ShowSizer binding and selection check. It is used through
        /// CreateOverviewComponents for KopfPlan and HauptPlan plans.
        /// </summary>
        private void CreateOverviewComponent(IRechteck r, double x0, double y0)
        {
            var left = r.X + x0;
            var top = r.Y + y0;
            var swidth = r.Laenge;
            var sheight = r.Breite;

            DrawingPropertiesViewModel newDPVMElem;

            if (r is Soldetia.PC7000.Model.PlanProcessModel.MA319 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA419 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA619 ||
                r is Soldetia.PC7000.Model.PlanProcessModel.MA419Q)
            {
                newDPVMElem = r.Abgearbeitet ?
                    CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.RestElementFinishedBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0]) :
                    CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.RestElementWaitBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0]);
            }
            else
            {
                if (r.Abgearbeitet)
                {
                    newDPVMElem = r.Texture == TextureType.ohneMaserung
                        ? CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.ElementFinishedBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0])
                        : CreateRectangleElement(swidth, sheight, left, top, r.Texture == TextureType.horizontaleMaserung ? this._backgroundColors.ElementHorizontalGrainFinishedBrush : this._backgroundColors.ElementVerticalGrainFinishedBrush,
                            string.Empty, r.Bezeichnung, "overview", r.guid[0]);
                }
                else
                {
                    newDPVMElem = r.Texture == TextureType.ohneMaserung
                        ? CreateRectangleElement(swidth, sheight, left, top, this._backgroundColors.ElementWaitBrush, string.Empty, r.Bezeichnung, "overview", r.guid[0])
                        : CreateRectangleElement(swidth, sheight, left, top, r.Texture == TextureType.horizontaleMaserung ? this._backgroundColors.ElementHorizontalGrainWaitBrush : this._backgroundColors.ElementVerticalGrainWaitBrush,
                            string.Empty, r.Bezeichnung, "overview", r.guid[0]);
                }
            }

            newDPVMElem.ShowText = true;

            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Source = this,
                Path = new PropertyPath("ShowSizer")
            };
            BindingOperations.SetBinding(newDPVMElem, DrawingPropertiesViewModel.ShowSizerProperty,
                binding);

            BindingOperations.SetBinding(newDPVMElem, DrawingPropertiesViewModel.ShowTextProperty,
                binding);

            newDPVMElem.MarginSizerOffset = 0;
            newDPVMElem.StrokeThicknessMeasure = 0;

            this._dpvmOverview.Add(newDPVMElem);

            //cross mode if work on element, set select on and notify overview
            var selectGuid = this.SendNotificationMessageAction<string>("GetSelectedComponentInfo");
            // The selection request is sent once per component, so a plan with n components sends
            // n GetSelectedComponentInfo messages. A null or empty reply selects nothing.
            if (!string.IsNullOrEmpty(selectGuid))
            {
                if (selectGuid.Equals(newDPVMElem.Name))
                {
                    newDPVMElem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Walks every stripe and every component in it, drawing each with
        /// CreateOverviewCrossComponent. A null list draws nothing, but each stripe's BauteilList
        /// must not be null.
        /// </summary>
        private void CreateOverviewCrossComponents(IEnumerable<IStreifen> list, double x0, double y0, double boardwidth = 0, double trimmeasure = 0)
        {
            if (list == null)
            {
                return;
            }

            foreach (var part in list)
            {
                foreach (var c in part.BauteilList)
                {
                    this.CreateOverviewCrossComponent(c, x0, y0, boardwidth, trimmeasure);
                }
            }
        }

        /// <summary>
        /// Same walk as CreateOverviewCrossComponents, but delegating to CreateOverviewComponent
        /// with only the two offsets.
        /// </summary>
        private void CreateOverviewComponents(IEnumerable<IStreifen> list, double x0, double y0, double boardlength = 0, double boardwidth = 0)
        {
            if (list == null)
            {
                return;
            }

            foreach (var part in list)
            {
                foreach (var c in part.BauteilList)
                {
                    this.CreateOverviewComponent(c, x0, y0);
                }
            }
        }

        /// <summary>
        /// Rebuilds the overview from scratch. Because the list is cleared first, every early
        /// return below leaves an empty overview instead of elements from the previous plan.
        /// </summary>
        private void DrawOverview(IPlaene plans, int currentPlan)
        {
            this._dpvmOverview.Clear();

            if (plans == null)
            {
                return;
            }

            if (plans.PlanList == null)
            {
                return;
            }

            // currentPlan must be a valid index into PlanList; an out-of-range value fails at the
            // list's own bounds check.
            IPlan plan = plans.PlanList[currentPlan];

            if (plan == null)
            {
                return;
            }

            // A plan without components draws nothing at all, not even the board.
            if (plan.Components == null || plan.Components.Count == 0)
            {
                return;
            }

            // Board and edge strips are added before any component, so in _dpvmOverview they
            // precede the component rectangles.
            if (plan is Soldetia.PC7000.Model.PlanProcessModel.QuerstreifenHauptPlan)
            {
                this.CreateOverviewCrossBoardDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, 0, 0, 0, 0);
                this.CreateTrimMeasureDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, plan.Plattendaten.BesLaengeLinks, plan.Plattendaten.BesLaengeRechts, plan.Plattendaten.BesBreiteOben, plan.Plattendaten.BesBreiteUnten);
            }
            else if (plan is Soldetia.PC7000.Model.PlanProcessModel.KopfPlan)
            {
                this.CreateOverviewBoardDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, 0, 0, 0, 0);

                this.CreateTrimMeasureOverviewDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite,
                    plan.Plattendaten.BesBreiteUnten, plan.Plattendaten.BesLaengeLinks);
            }
            else
            {
                this.CreateOverviewBoardDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, 0, 0, 0, 0);
                this.CreateTrimMeasureDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, plan.Plattendaten.BesLaengeLinks, plan.Plattendaten.BesLaengeRechts, plan.Plattendaten.BesBreiteOben, plan.Plattendaten.BesBreiteUnten);
            }

            double trimLengthMeasureLeft = 0.0;
            double trimWidthMeasure = 0.0;
            trimLengthMeasureLeft = plan.Plattendaten.BesLaengeLinks;
            trimWidthMeasure = plan.Plattendaten.BesBreiteUnten;

            // The separation position is read through the view model's Plaene and
            // _currentPlanIndex, not through the plans and currentPlan parameters.
            double actual = Plaene.SimulatedCuttingMeasure(this._currentPlanIndex);

            switch (plan)
            {
                // KopfPlan is matched before HauptPlan, so a plan that fits both patterns takes
                // this branch.
                case Soldetia.PC7000.Model.PlanProcessModel.KopfPlan _:
                    {
                        // Laengskopf components move down by BesLaengeLinks minus AfterCutMeasure.
                        // With 12 and 0, a component at Y = 100 is drawn at top 112.
                        CreateOverviewComponents(plan.Laengskopf.StreifenList, 0, trimLengthMeasureLeft - plan.AfterCutMeasure);
                        // Querkopf components get the same vertical shift and also move left by
                        // BesBreiteUnten.
                        CreateOverviewComponents(plan.Querkopf.StreifenList, -trimWidthMeasure, trimLengthMeasureLeft - plan.AfterCutMeasure);
                        // Hauptplan components only move up by AfterCutMeasure.
                        CreateOverviewComponents(plan.Hauptplan.StreifenList, 0, -plan.AfterCutMeasure);

                        // The line's orientation depends on the second workflow plan. If there are
                        // fewer than two workflow plans, or the second is not a KopfPlan, the
                        // measure goes in the first argument paired with the board width.
                        // Otherwise it goes in the second argument paired with the board length.
                        if (!(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count > 1 && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[1] is Soldetia.PC7000.Model.PlanProcessModel.KopfPlan))
                        {
                            CreateStripeLineDpvm(actual, 0, 20, plan.Plattendaten.Breite);
                        }
                        else
                        {
                            CreateStripeLineDpvm( 0, actual, plan.Plattendaten.Laenge, 20);
                        }

                        break;
                    }

                // Main plans shift left by AfterCutMeasure and up by BesBreiteUnten. With 500 and
                // 10, a component at X = 600, Y = 15 is drawn at left 100, top 5.
                case Soldetia.PC7000.Model.PlanProcessModel.HauptPlan _:

                    if (RobotFeedStatusEnable)
                    {
                        CreateOverviewComponents(plan.StreifenList, 0 - plan.AfterCutMeasure, -trimWidthMeasure);
                    }
                    else
                    {
                        CreateOverviewComponents(plan.StreifenList, 0 - plan.AfterCutMeasure, -trimWidthMeasure);
                    }

                    //Create separation line
                    CreateStripeLineDpvm( 0, actual, plan.Plattendaten.Laenge, 20);

                    break;
                default:
                    // Remaining plan kinds shift components right by BesBreiteUnten with no
                    // vertical offset.
                    this.CreateOverviewCrossComponents(plan.StreifenList, trimWidthMeasure, 0, plan.Plattendaten.Breite, plan.Plattendaten.BesBreiteUnten - plan.AfterCutMeasure);
                    //Create separation line
                    CreateStripeLineDpvm(0, actual, plan.Plattendaten.Laenge, 20);
                    break;
            }
        }

        #endregion

        #region Detail

        /// <summary>
        /// Looks up the resource key in _canvasDetail. If nothing is found, or the resource is not
        /// a ToolTip, the element keeps no tooltip and no opening handler is attached.
        /// </summary>
        private void CreateToolTip(string tooltip, DrawingPropertiesViewModel dpvm)
        {
            var toolTip = this._canvasDetail.TryFindResource(tooltip) as ToolTip;
            if (toolTip != null)
            {
                dpvm.ToolTip = toolTip;

                // Each element is new when this runs, so it gets exactly one OnToolTipOpening
                // subscription.
                dpvm.ToolTipOpening += this.OnToolTipOpening;
            }
        }

        /// <summary>
        /// Builds a non-selectable element with every coordinate multiplied by 10. For example, x
        /// 2.5, y 4, width 30, height 1 give Rect(25, 40, 300, 10).
        /// </summary>
        private DrawingPropertiesViewModel CreateDrawing(double x, double y, double width, double height, Brush fill, Color strokeBrush, double thick)
        {
            return new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Text), new Rect(x * 10, y * 10, width * 10, height * 10))
            {
                Background = fill,
                Stroke = new SolidColorBrush(strokeBrush),
                StrokeThickness = thick,
                Guid = Guid.NewGuid(),
                IsSelectable = false
            };
        }

        /// <summary>
        /// Searches the current plan's own stripes first, then Hauptplan, Laengskopf and Querkopf
        /// in that order, and returns the first match. Returns null when Plaene or the plan is
        /// null, or when no component carries the guid.
        /// </summary>
        private IRechteck FindRect(Guid guid)
        {
            if (this.Plaene == null)
            {
                return null;
            }

            var currentPlan = this.Plaene.PlanList[this._currentPlanIndex];

            if (currentPlan == null)
            {
                return null;
            }

            if (currentPlan.StreifenList != null)
            {
                var rect = this.FindRect(currentPlan.StreifenList, guid);

                if (rect != null)
                {
                    return rect;
                }
            }

            // The list always holds three entries, even if some are null; the loop skips null
            // plans and null stripe lists.
            List<IPlan> planList = new List<IPlan>(3)
            {
                currentPlan.Hauptplan,
                currentPlan.Laengskopf,
                currentPlan.Querkopf
            };

            foreach (var plan in planList)
            {
                if (plan == null || plan.StreifenList == null)
                {
                    continue;
                }

                var rect = this.FindRect(plan.StreifenList, guid);

                if (rect != null)
                {
                    return rect;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first component whose guid collection contains the guid. The caller must
        /// pass a non-null list.
        /// </summary>
        private IRechteck FindRect(IEnumerable<IStreifen> list, Guid guid)
        {
            foreach (var part in list)
            {
                foreach (var c in part.BauteilList)
                {
                    if (c.guid.Contains(guid))
                    {
                        return c;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The parameter order is width, height, x, y, while the Rect constructor takes x, y,
        /// width, height; the values are reordered below.
        /// </summary>
        private DrawingPropertiesViewModel CreateTextElement(double width, double height, double x, double y, Brush brush, string name, string description, string detailoroverview, Guid guid)
        {
            var newelement = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Text), new Rect(
                x,
                y,
                width,
                height));

            // OrigTop records the Top at creation time.
            newelement.OrigTop = newelement.Top;

            // Any string other than "overview", including unknown ones, loads detail
            // configuration.
            switch (detailoroverview)
            {
                case "detail":
                    this._drawingsDetailVm.GetConfigValues(newelement);
                    break;
                case "overview":
                    this._drawingsOverviewVm.GetConfigValues(newelement);
                    break;
                default:
                    this._drawingsDetailVm.GetConfigValues(newelement);
                    break;
            }

            // These assignments run after GetConfigValues, so they take effect over any values
            // that call set for the same properties.
            newelement.Name = name;
            newelement.Description = description;
            newelement.Stroke = ColorsDefinition.Instance.BlackBrush;
            newelement.Background = brush;
            newelement.StrokeThickness = 1;
            newelement.Guid = guid;
            newelement.IsSelectable = true;
            newelement.ShowSizer = true;

            // Only "detail" applies ScaleX. "overview" and unknown strings use 1, even though
            // unknown strings loaded detail configuration above.
            newelement.TextScaleX = detailoroverview.Equals("detail") ? this.ScaleX : 1;
            newelement.SizerTextScaleX = detailoroverview.Equals("detail") ? this.ScaleX : 1;

            newelement.MeasureUnit = this.MeasureUnit;
            newelement.MeasureUnits = this.MeasureUnits;

            // Every change on the element is reported to this view model's OnChanged handler.
            newelement.OnChanged += this.OnChanged;

            // Hook up the tool tip on the new component
            this.CreateToolTip("ToolTipPanelBinding", newelement);

            return newelement;
        }

        /// <summary>
        /// Works like CreateTextElement, but creates a Rectangle item with a 0.5 stroke instead of
        /// 1.
        /// </summary>
        private DrawingPropertiesViewModel CreateRectangleElement(double width, double height, double x, double y, Brush brush, string name, string description, string detailoroverview, Guid guid)
        {
            var newelement = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Rectangle), new Rect(
                x,
                y,
                width,
                height));

            newelement.OrigTop = newelement.Top;

            switch (detailoroverview)
            {
                case "detail":
                    this._drawingsDetailVm.GetConfigValues(newelement);
                    break;
                case "overview":
                    this._drawingsOverviewVm.GetConfigValues(newelement);
                    break;
                default:
                    this._drawingsDetailVm.GetConfigValues(newelement);
                    break;
            }

            newelement.Name = name;
            newelement.Description = description;
            newelement.Stroke = ColorsDefinition.Instance.BlackBrush;
            newelement.Background = brush;
            newelement.StrokeThickness = 0.5;
            newelement.Guid = guid;
            newelement.IsSelectable = true;
            newelement.ShowSizer = true;

            newelement.TextScaleX = detailoroverview.Equals("detail") ? this.ScaleX : 1;
            newelement.SizerTextScaleX = detailoroverview.Equals("detail") ? this.ScaleX : 1;

            newelement.MeasureUnit = this.MeasureUnit;
            newelement.MeasureUnits = this.MeasureUnits;

            newelement.OnChanged += this.OnChanged;

            // Hook up the tool tip on the new component
            this.CreateToolTip("ToolTipPanelBinding", newelement);

            return newelement;
        }

        /// <summary>
        /// Returns true when any component in stripes lists element.Guid among its guids; an empty
        /// list gives false.
        /// </summary>
        private bool ElementIsOnMachine(DrawingPropertiesViewModel element, IList<IStreifen> stripes)
        {
            foreach (var part in stripes)
            {
                foreach (var c in part.BauteilList)
                {
                    if (c.guid.Contains(element.Guid))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gathers the GuidList of every cut in the workflow plan at Plaene.AktPlanNr, then checks
        /// r's guids against it. For example, cuts {a, b} and {c} with r.guid {d, c} give true. The
        /// loop keeps running after a match, which leaves the result unchanged.
        /// </summary>
        private bool ElementIsOnMachine(IRechteck r)
        {
            bool res = false;

            List<Guid> guids = new List<Guid>();
            // Plaene, the current plan, its WorkflowPlaene and the index AktPlanNr must all be
            // valid here; none of them is checked.
            foreach (var schnitt in this.Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[this.Plaene.AktPlanNr].SchnittList)
            {
                guids.AddRange(schnitt.GuidList);
            }

            foreach (var guid in r.guid)
            {
                if (guids.Contains(guid))
                {
                    res = true;
                }
            }

            return res;
        }
        #endregion Detail

        /// <summary>
        /// Registriert alle "Messages"
        /// </summary>
        protected override void RegisterMessages()
        {
            // The base registrations run first. Then this instance receives
            // NotificationMessage<BaseItem> through OnMessageFromWorkflow and
            // NotificationMessage<string> through OnMessage.
            base.RegisterMessages();

            this.MessengerInstance.Register<NotificationMessage<BaseItem>>(
                this,
                this.OnMessageFromWorkflow);

            this.MessengerInstance.Register<NotificationMessage<string>>(
                this,
                this.OnMessage);
        }

        /// <summary>
        /// Terminate
        /// </summary>
        protected override void Terminate()
        {
            //stop timer
            _timer.Stop();

            // stop automatic process (break)
            AutomaticDemoMode = false;

            if (this.WorkFlowService != null)
            {
                // In demo mode, the stored slider value and material lock status are written back
                // to the workflow before PageChanged is reported.
                if (this.DemoMode)
                {
                    this.WorkFlowService.SetPropertyValue(WorkflowBaseVars.CurrentValue, this._actRealMaterialSliderValue);
                    this.WorkFlowService.SetPropertyValue(WorkflowBaseVars.LockMaterial, this._actLockMaterialStatus);
                }

                this.WorkFlowService.PageChanged();
            }

            // kill feed Process, because its doing an endless loop function
            if (UseVacuumFeed || UseLiftingTable || UseRobotFeed || UseMultiFeed)
            {
                if (_feedController != null)
                {
                    _feedController.Terminate();
                }

                // The feed flags are cleared only inside this block, after any controller has been
                // told to terminate.
                UseVacuumFeed = false;
                UseRobotFeed = false;
                UseLiftingTable = false;
                UseMultiFeed = false;
            }


            // Workaround: Turn off Feed to show zero robot status fields
            this.RobotFeedStatusEnable = false;
            // All three status flags are cleared whether or not a feed was in use.
            this.LiftingTableStatusEnable = false;
            this.MultiFeedStatusEnable = false;


            if (_feedController != null)
            {
                // Handlers are detached only from objects that exist, so a page without a feed
                // controller or feed settings skips these steps.
                _feedController.WorkflowRunning.PropertyChanged -= OnFeedWorkflowChanged;
            }

            if (this._feedDataSettings != null)
            {
                this._feedDataSettings.FeedWorkflowType.PropertyChanged -= this.OnFeedWorkflowTypeChanged;
            }

            if (this._fileSystemWatcher != null)
            {
                // WarehouseStatusEnable decides which Deleted handler is removed. The flag must
                // still hold the value it had when the handler was attached, or the attached
                // handler stays subscribed.
                if (this.WarehouseStatusEnable)
                {
                    this._fileSystemWatcher.Deleted -= this.OnPlanProcessFileWarehouseDeleted;
                }
                else
                {
                    this._fileSystemWatcher.Deleted -= this.OnPlanProcessFileDeleted;
                }
            }

            // Feed settings, printing test state and plan index are sent by message before the
            // page is torn down.
            this.SendNotificationMessage<FeedSettings>("SetFeedSettings", this._feedSettings);
            this.SendNotificationMessage<bool>("SetPrintingTest", this.PrintingTest);
            this.SendNotificationMessage<int>("SetPlanIndex", this._currentPlanIndex);

            // Save DetailLayout before terminate the page
            this._planProcessDetailLayout.Zoom = this.Zoom;
            // Detail zoom and scroll offsets are copied into the layout object before it is sent.
            this._planProcessDetailLayout.HorizontalOffset = this.HorizontalOffset;
            this._planProcessDetailLayout.VerticalOffset = this.VerticalOffset;
            this.SendNotificationMessage<LayoutSettings>("SetPlanProcessDetailLayout", this._planProcessDetailLayout);

            // Save OverviewLayout before terminate the page
            this._planProcessOverviewLayout.Zoom = this.ZoomOverview;
            // The overview layout is saved the same way from its own zoom and offsets.
            this._planProcessOverviewLayout.HorizontalOffset = this.HorizontalOffsetOverview;
            this._planProcessOverviewLayout.VerticalOffset = this.VerticalOffsetOverview;
            this.SendNotificationMessage<LayoutSettings>("SetPlanProcessOverviewLayout", this._planProcessOverviewLayout);

            // Save VacuumLayout before terminate the page
            this._planProcessVacuumLayout.HorizontalOffset = this.HorizontalOffsetVacuum;
            this._planProcessVacuumLayout.VerticalOffset = this.VerticalOffsetVacuum;
            // ShowList is stored as the vacuum layout's ShowWindow; no zoom is saved for this
            // layout.
            this._planProcessVacuumLayout.ShowWindow = ShowList;
            this.SendNotificationMessage<LayoutSettings>("SetPlanProcessVacuumLayout", this._planProcessVacuumLayout);

            // base.Terminate runs last, after every page-specific step.
            base.Terminate();
        }
    }
}
