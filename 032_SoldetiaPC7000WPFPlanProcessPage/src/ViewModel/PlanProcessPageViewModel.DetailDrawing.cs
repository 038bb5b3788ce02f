/*
 * Builds the drawing models for the detail view of the plan-processing page: the table, the
 * current plan's board, trim measures and parts, the saw line and saw marker, and previews of
 * later plans queued on the return conveyor. PaintDetailComponents is the entry point. It clears
 * the detail lists, draws the current plan through DrawDetail, then lays out later plans through
 * DrawSecondView, which passes their parts to CreateSecondDetailComponent(s) or the Reverse
 * variants. Preview models go into both _dpvmDetail and _dpvmSecondDetailPlan, so the whole
 * preview set can be found and removed as a group. After that the overview models are recoloured
 * by each part's finished or on-machine state, and the current plan's models are lined up with the
 * material slider, which MoveDetailComponents, MoveDetailComponentsToSlider and
 * LockDetailComponents also do as the slider moves.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        #region Methods

        /// <summary>
        /// Adds one preview model for part r of a later plan at offset x0/y0. It returns without
        /// adding anything when the part is already on the table, or when enough copies of the part
        /// are already drawn. The copy count is checked against the number of guids the part
        /// carries.
        /// </summary>
        private void CreateSecondDetailComponent(IRechteck r, double x0, double y0, double trimmeasurex = 0, double trimmeasurey = 0, int stripestacking = 1, int stripesidebyside = 1)
        {
            // The part's Y offsets the horizontal coordinate and its X the vertical one, and
            // Breite is passed as the element width, so the preview uses the conveyor's
            // orientation rather than the plan's.
            double lox = r.Y + x0; //laengenkoordinate
            double loy = r.X + y0; //breitenkoordinate
            double boardLength = r.Laenge; //länge
            double boardWidth = r.Breite; //breite

            // A part whose guid list contains the guid of any current-plan model is already shown
            // on the table, so no preview is drawn for it.
            foreach (DrawingPropertiesViewModel item in _dpvmFirstDetailPlan)
            {
                if (r.guid.Contains(item.Guid))
                {
                    return;
                }
            }

            DrawingPropertiesViewModel dpvm;

            // Brush choice: the four MA types always get the rest-element brush, whatever their
            // texture. Quer gets the plain element brush, Keine the horizontal-grain brush, and
            // any other texture the vertical-grain brush.
            if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
            {
                // Only r.guid[0] tags the model. CreateSecondDetailComponents skips parts with a
                // null or empty guid list, so index 0 exists on that path.
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.RestElementWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else if (r.Texture == TextureType.Quer)
            {
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else
            {
                if (r.Texture == TextureType.Keine)
                {
                    dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementHorizontalGrainWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                }
                else
                {
                    dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementVerticalGrainWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                }
            }


            // i counts how many drawn models already stand for this part. divider is the weight
            // given to a model that is on the table.
            int i = 0;
            int divider = 0;

            // If YCount equals Stack, the weight is 1. Otherwise it is the integer quotient YCount
            // / Stack, for example 6 / 2 gives 3 and 5 / 2 gives 2. If Stack is 0 or less, YCount
            // is used as the weight, which avoids a division by zero.
            if (ItemsPanelInfo.YCount == Stack)
            {
                divider = 1;
            }
            else
            {
                if (Stack > 0)
                {
                    divider = ItemsPanelInfo.YCount / Stack;
                }
                else
                {
                    divider = ItemsPanelInfo.YCount;
                }
            }

            // Each model sharing a guid with the part adds divider when it belongs to the current
            // plan and 1 when it is a preview.
            foreach (DrawingPropertiesViewModel item in this._dpvmDetail)
            {
                if (r.guid.Contains(item.Guid))
                {
                    if (_dpvmFirstDetailPlan.Contains(item))
                    {
                        i = i + divider;
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            // Example: r.guid has 4 entries, one current-plan model counts 3 and one preview
            // counts 1, so i is 4 and no further copy is added.
            if (i >= r.guid.Count) return;

            // Adding to _dpvmSecondDetailPlan as well lets PaintDetailComponents remove previews
            // or find them by guid without touching the current plan's models.
            this._dpvmDetail.Add(dpvm);
            this._dpvmSecondDetailPlan.Add(dpvm);
        }

        /// <summary>
        /// Mirrored variant for the reverse strip order: the part is placed leftward from x0.
        /// Example: x0 5000, r.Y 200, Breite 300 gives lox 4500, so the part's right edge is at
        /// 4800. There is no early return for parts already on the table.
        /// </summary>
        private void CreateSecondDetailComponentReverse(IRechteck r, double x0, double y0, double trimmeasurex = 0, double trimmeasurey = 0, int stripestacking = 1, int stripesidebyside = 1)
        {
            double lox = x0 - r.Y - r.Breite; //laengenkoordinate
            double loy = r.X + y0; //breitenkoordinate
            double boardLength = r.Laenge; //länge
            double boardWidth = r.Breite; //breite
            DrawingPropertiesViewModel dpvm;
            // Brush choice here: the MA types get the rest-element brush, Quer the plain brush,
            // Laengs the vertical-grain brush, and any other texture the horizontal-grain brush.
            if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
            {
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.RestElementWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else if (r.Texture == TextureType.Quer)
            {
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else if (r.Texture == TextureType.Laengs)
            {
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementVerticalGrainWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else
            {
                dpvm = CreateTextElement(boardWidth, boardLength, lox, loy, _backgroundColors.ElementHorizontalGrainWaitBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }

            int i = 0;
            int divider = 0;

            if (ItemsPanelInfo.YCount == Stack)
            {
                divider = 1;
            }
            else
            {
                if (Stack > 0)
                {
                    divider = ItemsPanelInfo.YCount / Stack;
                }
                else
                {
                    divider = ItemsPanelInfo.YCount;
                }
            }

            // Every model in _dpvmDetail sharing a guid with the part adds exactly one, whether it
            // is on the table or a preview.
            foreach (DrawingPropertiesViewModel item in this._dpvmDetail)
            {
                if (r.guid.Contains(item.Guid))
                {
                    if (_dpvmFirstDetailPlan.Contains(item))
                    {
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            // Same cut-off as the forward variant: once as many models as the part has guids
            // exist, nothing is added.
            if (i >= r.guid.Count) return;

            this._dpvmDetail.Add(dpvm);
            this._dpvmSecondDetailPlan.Add(dpvm);
        }

        /// <summary>
        /// Draws the saw line across the whole table and the saw marker. Table values are scaled by
        /// 10 into drawing units, as in the rest of the file.
        /// </summary>
        private void DrawSawLine()
        {
            // Säglinie
            DrawingPropertiesViewModel dpvm = CreateTextElement(10 * TableLengthX, 10.0, TableZeroX * 10.0, TableZeroY * 10.0 + TableLengthY * 10 - 10.0, new SolidColorBrush(Clr.SawLineBgClr), "", Phrase2String.GetString(CurrentCuttingLine, null, null), "detail", Guid.NewGuid());
            // The line is 10 units high and its top sits 10 units inside the table's far edge,
            // (TableZeroY + TableLengthY) * 10. Its label is the localized CurrentCuttingLine
            // phrase. It goes into both the detail and machine lists.
            dpvm.Stroke = new SolidColorBrush(Clr.SawLineBorderClr);
            this._dpvmDetail.Add(dpvm);
            this._dpvmMachine.Add(dpvm);

            // The marker is 150 by 50 and starts at the saw carriage axis offset from the table
            // origin. It is kept in _elementSaw so MoveSawCarriageWagon can move it later with the
            // same formula.
            _elementSaw = CreateTextElement(150, 50, TableZeroX * 10.0 + SawCarriageAxis, (TableZeroY + TableLengthY) * 10.0 - 30.0, ColorsDefinition.Instance.PomegranateBrush, "", Phrase2String.GetString(CurrentCuttingLine, null, null), "detail", Guid.NewGuid());
            _elementSaw.Name = "Saw";
            _elementSaw.StrokeThickness = 0;
            _elementSaw.StrokeSelection = new SolidColorBrush(Colors.Blue);
            _elementSaw.ShowAnimateAdorner = true;
            // The marker cannot be selected, so clicks on it do not change SelectedVM.
            _elementSaw.IsSelectable = false;


            _dpvmMachine.Add(_elementSaw);
            _dpvmDetail.Add(_elementSaw);
        }

        private void PaintDetailComponents(IPlaene plans)
        {
            // All three lists and the counter are reset before any early return, so a missing or
            // out-of-range plan leaves the detail view empty rather than showing stale models.
            _dpvmDetail.Clear();
            _dpvmSecondDetailPlan.Clear();
            _dpvmFirstDetailPlan.Clear();
            _detaildrawCounter = 0;
            if (_dpvmDetail == null) return;
            if (plans == null) return;
            if (plans.PlanList == null) return;
            // AktPlanNr must be a valid index into PlanList; otherwise nothing beyond the cleared
            // state is drawn.
            if (plans.PlanList.Count <= Plaene.AktPlanNr) return;

            IPlan plan = plans.PlanList[Plaene.AktPlanNr];

            if (plan == null) return;


            // The table is drawn first, so its models come before the board and parts in
            // _dpvmDetail.
            DrawTable();

            // x Koordinate für die Plattendimension

            double loy = (TableZeroX + 10) * 10.0;

            // By default the board starts 10 table units from the origin. A plan marked First
            // whose board is more than 300 shorter than the table is aligned right instead.
            // Example: TableZeroX 0, TableLengthX 600, Laenge 3000 gives 3000 < 5700, so loy is
            // 5800 - 3000 = 2800.
            if (plan.First && plan.Plattendaten.Laenge < TableLengthX * 10.0 - 300.0)
            {
                loy = (TableZeroX + TableLengthX - 20) * 10.0 - plan.Plattendaten.Laenge;
            }

            // loy is passed as DrawDetail's x0 and lox as its y0, which is the table's far edge.
            double lox = (TableZeroY + TableLengthY) * 10.0;
            DrawDetail(plan, loy, lox);


            //nachfolgende Pläne aufs Rücklaufband zeichnen
            double nextwidth = ((TableZeroY + TableLengthY) * 10.0) + 1000.0;
            // Queues every later plan on the return conveyor, starting 1000 units past the table
            // edge. A plan is only drawn when PlanSharesNoUnfinishedParts finds none of its parts still pending in an
            // earlier plan. Each stripe copy (side-by-side times stacking) is drawn separately,
            // and nextwidth advances through the ref parameter.
            for (int i = Plaene.AktPlanNr + 1; i < plans.PlanList.Count(); i++)
            {
                if (PlanSharesNoUnfinishedParts(i, plans))
                {
                    // The count and the plan drawn come from the current order's WorkflowPlaene
                    // list at index i, while the filter above checks plans.PlanList at i. Each
                    // stripe copy, side-by-side count times stacking count, gets its own call.
                    for (int j = 0; j < Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[i].StripeSidebySideCount * Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[i].StripeStackingCount; j++)
                    {
                        DrawSecondView(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[i], (TableZeroX + TableLengthX - 20) * 10.0 + 150.0, (TableZeroY + TableLengthY) * 10.0 + 1000.0, ref nextwidth);
                    }
                }
            }

            // When the message returns true, the forward previews are discarded and rebuilt in
            // reverse. The reverse pass draws one call per side-by-side stripe, and nextwidth
            // carries on from where the forward pass ended, so reverse calls step back from that
            // point.
            if (SendNotificationMessageAction<bool>("GetOrderOfStripProcessing"))
            {
                // Walking from the end keeps the remaining indexes valid while items are removed
                // from both lists.
                for (int jk = _dpvmSecondDetailPlan.Count - 1; jk >= 0; jk--)
                {
                    DrawingPropertiesViewModel item = _dpvmSecondDetailPlan[jk];
                    _dpvmDetail.Remove(item);
                    _dpvmSecondDetailPlan.Remove(item);
                }

                for (int i = Plaene.AktPlanNr + 1; i < plans.PlanList.Count(); i++)
                {
                    if (PlanSharesNoUnfinishedParts(i, plans))
                    {
                        for (int j = 0; j < Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[i].StripeSidebySideCount; j++)
                        {
                            DrawSecondView(Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[i], (TableZeroX + TableLengthX - 20) * 10.0 + 150.0, (TableZeroY + TableLengthY) * 10.0 + 1000.0, ref nextwidth, true);
                        }
                    }
                }
            }

            // Recolours the overview models by part state. Index 0 is skipped, and so are items
            // with an empty Name whose Description is one of the two marker texts; these keep
            // their colours.
            for (int i = 0; i < _dpvmOverview.Count; i++)
            {
                DrawingPropertiesViewModel item = _dpvmOverview[i];

                if (i == 0)
                {
                    continue;
                }
                if (item.Name == "" && item.Description == "Erster_Schnitt") { continue; }
                if (item.Name == "" && item.Description == "Besäumfläche") { continue; }

                // The plain wait brush stays on items for which FindRect finds no part.
                item.Background = _backgroundColors.ElementWaitBrush;

                var r = FindRect(item.Guid);

                // A finished part gets a finished brush chosen by type and texture: Laengs maps to
                // horizontal grain, any texture other than Quer or Laengs to vertical grain. Its
                // first preview with the same guid is removed from both lists.
                if (r != null && r.Abgearbeitet)
                {
                    if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
                    {
                        item.Background = _backgroundColors.RestElementFinishedBrush;
                    }
                    else
                    {
                        if (r.Texture == TextureType.Quer)
                        {
                            item.Background = _backgroundColors.ElementFinishedBrush;
                        }
                        else if (r.Texture == TextureType.Laengs)
                        {
                            item.Background = _backgroundColors.ElementHorizontalGrainFinishedBrush;
                        }
                        else
                        {
                            item.Background = _backgroundColors.ElementVerticalGrainFinishedBrush;
                        }
                    }

                    // The break right after Remove stops the foreach before its enumerator would
                    // move on over the changed list.
                    foreach (DrawingPropertiesViewModel temp in _dpvmSecondDetailPlan)
                    {
                        if (temp.Guid == item.Guid)
                        {
                            _dpvmSecondDetailPlan.Remove(temp);
                            _dpvmDetail.Remove(temp);
                            break;
                        }
                    }
                    continue;
                }

                // A pending part first gets its wait brush. That brush is replaced by the
                // on-machine brush when ElementIsOnMachine finds the item among the current plan's
                // strips.
                if (r != null)
                {
                    if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
                    {
                        item.Background = _backgroundColors.RestElementWaitBrush;
                    }
                    else
                    {
                        if (r.Texture == TextureType.Quer)
                        {
                            item.Background = _backgroundColors.ElementWaitBrush;
                        }
                        else if (r.Texture == TextureType.Laengs)
                        {
                            item.Background = _backgroundColors.ElementHorizontalGrainWaitBrush;
                        }
                        else
                        {
                            item.Background = _backgroundColors.ElementVerticalGrainWaitBrush;
                        }
                    }

                    if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
                    {
                        if (ElementIsOnMachine(item, plan.StreifenList))
                        {
                            item.Background = _backgroundColors.RestElementOnMachineBrush;
                        }
                    }
                    else
                    {
                        if (ElementIsOnMachine(item, plan.StreifenList))
                        {
                            if (r.Texture == TextureType.Quer)
                            {
                                item.Background = _backgroundColors.ElementOnMachineBrush;
                            }
                            else
                            {
                                item.Background = r.Texture == TextureType.Laengs ? _backgroundColors.ElementHorizontalGrainOnMachineBrush : _backgroundColors.ElementVerticalGrainOnMachineBrush;
                            }
                        }
                    }
                }
            }

            // After the rebuild, the current plan's models are aligned with the slider and the
            // clamps are moved. ComponentInfo is cleared and sent so the cutting info shows
            // nothing, and any selected model is deselected.
            MoveDetailComponentsToSlider();
            MoveClamps();
            ComponentInfo = null;
            SendNotificationMessage("SetCuttingInfoMessage", ComponentInfo);

            if (SelectedVM != null)
            {
                SelectedVM.IsSelected = false;
            }
        }

        /// <summary>
        /// Returns false when any part of plan index shares a guid with an unfinished part in the
        /// plans from AktPlanNr up to index - 1. Example: AktPlanNr 2 and index 4 scan plans 2 and
        /// 3. Only each plan's StreifenList is scanned.
        /// </summary>
        private bool PlanSharesNoUnfinishedParts(int index, IPlaene plans)
        {
            bool retval = true;

            List<Guid> vorher = new List<Guid>();

            for (int i = Plaene.AktPlanNr; i < index; i++)
            {
                foreach (IStreifen streifen in plans.PlanList[i].StreifenList)
                {
                    foreach (IRechteck rechteck in streifen.BauteilList)
                    {
                        if (!rechteck.Abgearbeitet)
                        {
                            vorher.AddRange(rechteck.guid);
                        }
                    }
                }
            }

            foreach (IStreifen streifen in plans.PlanList[index].StreifenList)
            {
                foreach (IRechteck rechteck in streifen.BauteilList)
                {
                    foreach (Guid guid in rechteck.guid)
                    {
                        // The first shared guid is enough to hold the plan back; true means every
                        // part of it is free of earlier pending work.
                        if (vorher.Contains(guid))
                        {
                            return false;
                        }
                    }
                }
            }

            return retval;
        }


        /// <summary>
        /// Shifts models by a relative amount. The condition reads as (LockMaterialActive
        /// &amp;&amp; !RemainderCut) || DemoMode, so demo mode always moves the current plan's
        /// models. Slider models always move, but only if both the slider and detail lists are
        /// non-empty.
        /// </summary>
        private void MoveDetailComponents(double difference)
        {
            if (!_dpvmMaterialSlider.Any() || !_dpvmDetail.Any()) return;

            if (LockMaterialActive && !RemainderCut || DemoMode)
            {
                if (_dpvmFirstDetailPlan.Any())
                {
                    foreach (var item in _dpvmFirstDetailPlan)
                    {
                        item.Top += difference;
                    }
                }
            }

            foreach (var item in _dpvmMaterialSlider)
            {
                item.Top += difference;
            }
        }

        /// <summary>
        /// Absolute counterpart of MoveDetailComponents: it can be called repeatedly without drift.
        /// Example: OrigTop 1200 and CurrentValue 300 give Top 900. When the condition fails, the
        /// models go back to OrigTop.
        /// </summary>
        private void MoveDetailComponentsToSlider()
        {
            if (!_dpvmMaterialSlider.Any() || !_dpvmDetail.Any()) return;

            if (LockMaterialActive && !RemainderCut || DemoMode)
            {
                if (_dpvmFirstDetailPlan.Any())
                {
                    foreach (var item in _dpvmFirstDetailPlan)
                    {
                        item.Top = item.OrigTop - CurrentValue;
                    }
                }
            }
            else
            {
                foreach (var item in _dpvmFirstDetailPlan)
                {
                    item.Top = item.OrigTop;
                }
            }
        }

        private void MoveSawCarriageWagon()
        {
            // Nothing to move before DrawSawLine has created the marker.
            if (_elementSaw == null) return;
            _elementSaw.Left = SawCarriageAxis + TableZeroX * 10;
        }

        /// <summary>
        /// When a workflow exists for the current order, only the parts follow the slider. Clamps
        /// are moved only when there is no workflow. Plaene.PlanList[_currentPlanIndex] is indexed without a
        /// bounds check.
        /// </summary>
        private void LockDetailComponents(ObservableCollection<DrawingPropertiesViewModel> col)
        {
            if (Plaene != null && Plaene.PlanList != null && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene != null)
            {
                MoveDetailComponentsToSlider();

                return;
            }
            MoveClamps();
        }

        /// <summary>
        /// Draws the board, trim measures and parts once per side-by-side stripe, each copy 5 units
        /// to the right of the previous board. For plans other than KopfPlan, adding
        /// AfterCutMeasure at the loop start cancels the subtraction after the trim measures, so
        /// every copy's board sits at the same y0. The slider and saw line are drawn only when
        /// secondPlan is false.
        /// </summary>
        private void DrawDetail(IPlan plan, double x0, double y0, bool secondPlan = false)
        {
            if (plan == null) return;

            bool isHeadPlan = false;

            for (int i = 0; i < plan.StripeSidebySideCount; i++)
            {
                if (i > 0)
                {
                    y0 = y0 + plan.AfterCutMeasure;
                }

                CreateDetailBoardDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, x0, y0, plan.PlanGuid, false);

                double trimmeasurex, trimmeasurey;

                // When the order's second workflow plan is a KopfPlan and the first plan is
                // current, the two trim measures are swapped: BesBreiteUnten becomes the x offset.
                // isHeadPlan then stays true for the remaining copies.
                if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count > 1 && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[1] is KopfPlan && Plaene.AktPlanNr == 0)
                {
                    CreateDetailTrimMeasureDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, plan.Plattendaten.BesBreiteUnten, plan.Plattendaten.BesLaengeLinks, x0, y0, secondPlan);
                    trimmeasurex = plan.Plattendaten.BesBreiteUnten;
                    trimmeasurey = plan.Plattendaten.BesLaengeLinks;
                    isHeadPlan = true;
                }
                else
                {
                    CreateDetailTrimMeasureDpvm(plan.Plattendaten.Laenge, plan.Plattendaten.Breite, plan.Plattendaten.BesLaengeLinks, plan.Plattendaten.BesBreiteUnten, x0, y0, secondPlan);
                    trimmeasurex = plan.Plattendaten.BesLaengeLinks;
                    trimmeasurey = plan.Plattendaten.BesBreiteUnten;
                }

                y0 = y0 - plan.AfterCutMeasure;

                // Head layout: the main plan is offset by both trim measures. y0 is then lowered
                // by trimmeasurex, and the two head sub-plans are drawn at y0 + trimmeasurex, the
                // y before lowering, without an x offset.
                if (plan is KopfPlan && isHeadPlan)
                {
                    CreateDetailComponents(plan.Hauptplan.StreifenList, x0 + trimmeasurex, y0 - trimmeasurey);
                    y0 = y0 - trimmeasurex;

                    CreateDetailComponents(plan.Laengskopf.StreifenList, x0, y0 + trimmeasurex);
                    CreateDetailComponents(plan.Querkopf.StreifenList, x0, y0 + trimmeasurex);
                }
                else if (plan is KopfPlan)
                {
                    CreateDetailComponents(plan.Hauptplan.StreifenList, x0, y0);
                    y0 = y0 - trimmeasurey;

                    CreateDetailComponents(plan.Laengskopf.StreifenList, trimmeasurex + x0, y0);
                    CreateDetailComponents(plan.Querkopf.StreifenList, trimmeasurex + x0, y0);
                }
                else
                {
                    CreateDetailComponents(plan.StreifenList, trimmeasurex + x0, -trimmeasurey + y0);
                }

                x0 = x0 + plan.Plattendaten.Laenge + 5.0;
            }

            if (secondPlan == false)
            {
                DrawMaterialSlider();
                DrawSawLine();
            }
        }

        /// <summary>
        /// Draws one later plan on the return conveyor. newy is the running position shared across
        /// calls, and the board is drawn with Breite and Laenge swapped compared with DrawDetail.
        /// Example with Laenge 2800: forward, newy moves from 6000 to 8810 once parts are added;
        /// reverse, it moves from 8810 to 6000 before drawing and back to 8810 if nothing was
        /// added.
        /// </summary>
        private void DrawSecondView(IPlan plan, double x0, double y0, ref double newy, bool reverse = false)
        {
            if (plan == null) return;

            Guid guid = Guid.NewGuid();
            if (reverse)
            {
                newy = newy - (plan.Plattendaten.Laenge + 10.0);
            }

            bool skipBoard = false;
            // The board is left out for a single-stripe plan already represented on the table. For
            // a KopfPlan this holds whenever any current-plan model exists; otherwise the first
            // part of the first strip must share a guid with one.
            foreach (DrawingPropertiesViewModel item in _dpvmFirstDetailPlan)
            {
                if (plan is KopfPlan || plan.StreifenList[0].BauteilList[0].guid.Contains(item.Guid))
                {
                    if (plan.StripeSidebySideCount <= 1 && plan.StripeStackingCount <= 1)
                    {
                        skipBoard = true;
                        break;
                    }
                }
            }

            if (!skipBoard)
            {
                CreateDetailBoardDpvm(plan.Plattendaten.Breite, plan.Plattendaten.Laenge, x0, newy, guid, true);
            }


            SendNotificationMessageAction<bool>("GetCutPlansRemainingPieceBack");

            double trimmeasurex = plan.Plattendaten.BesLaengeLinks;
            double trimmeasurey = plan.Plattendaten.BesBreiteUnten;

            // Comparing _dpvmDetail counts before and after the parts tells whether this plan
            // added any preview.
            int counter = _dpvmDetail.Count();

            if (reverse)
            {
                if (plan is KopfPlan)
                {
                    // The reverse helpers place parts leftward from x0, so x0 is moved one board
                    // width to the right first.
                    CreateSecondDetailComponentsReverse(plan.Hauptplan.StreifenList, x0 + plan.Plattendaten.Breite, newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                    CreateSecondDetailComponentsReverse(plan.Laengskopf.StreifenList, trimmeasurex + x0 + plan.Plattendaten.Breite, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                    CreateSecondDetailComponentsReverse(plan.Querkopf.StreifenList, trimmeasurex + x0 + plan.Plattendaten.Breite, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                }
                else
                {
                    CreateSecondDetailComponentsReverse(plan.StreifenList, trimmeasurex + x0 + plan.Plattendaten.Breite, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                }
            }
            else
            {
                if (plan is KopfPlan)
                {
                    CreateSecondDetailComponents(plan.Hauptplan.StreifenList, x0, newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                    CreateSecondDetailComponents(plan.Laengskopf.StreifenList, trimmeasurex + x0, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                    CreateSecondDetailComponents(plan.Querkopf.StreifenList, trimmeasurex + x0, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                }
                else
                {
                    CreateSecondDetailComponents(plan.StreifenList, trimmeasurex + x0, trimmeasurey + newy, 0, 0, plan.StripeStackingCount, plan.StripeSidebySideCount);
                }
            }

            // When nothing was added, the reverse step is undone, and any preview carrying this
            // board's guid is made transparent so an empty board leaves no visible frame.
            if (_dpvmDetail.Count() != counter)
            {
                if (!reverse)
                {
                    newy = newy + (plan.Plattendaten.Laenge + 10.0);
                }
            }
            else
            {
                if (reverse)
                {
                    newy = newy + (plan.Plattendaten.Laenge + 10.0);
                }

                foreach (DrawingPropertiesViewModel item in _dpvmSecondDetailPlan)
                {
                    if (item.Guid == guid)
                    {
                        item.Stroke = Brushes.Transparent;
                        item.Background = Brushes.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// A null strip list draws nothing. Every part in every strip is drawn with the same
        /// offsets.
        /// </summary>
        private void CreateDetailComponents(IEnumerable<IStreifen> list, double x0, double y0, double trimmeasurex = 0.0, double trimmeasurey = 0.0)
        {
            if (list == null) return;

            foreach (IStreifen item in list)
            {
                foreach (IRechteck r in item.BauteilList)
                {
                    CreateDetailComponent(r, x0, y0, trimmeasurex, trimmeasurey);
                }
            }
        }

        /// <summary>
        /// Parts without guids are skipped because CreateSecondDetailComponent tags the model with
        /// r.guid[0] and counts copies by guid.
        /// </summary>
        private void CreateSecondDetailComponents(IEnumerable<IStreifen> list, double x0, double y0, double trimmeasurex = 0.0, double trimmeasurey = 0.0, int stripestacking = 1, int stripesidebyside = 1)
        {
            if (list == null) return;

            foreach (IStreifen item in list)
            {
                foreach (IRechteck r in item.BauteilList)
                {
                    if (r.guid == null || r.guid.Count() <= 0)
                    {
                        continue;
                    }
                    CreateSecondDetailComponent(r, x0, y0, trimmeasurex, trimmeasurey, stripestacking, stripesidebyside);
                }
            }
        }

        /// <summary>
        /// Forwards every part of every strip to the reverse single-part helper.
        /// </summary>
        private void CreateSecondDetailComponentsReverse(IEnumerable<IStreifen> list, double x0, double y0, double trimmeasurex = 0.0, double trimmeasurey = 0.0, int stripestacking = 1, int stripesidebide = 1)
        {
            if (list == null) return;

            foreach (IStreifen item in list)
            {
                foreach (IRechteck r in item.BauteilList)
                {
                    CreateSecondDetailComponentReverse(r, x0, y0, trimmeasurex, trimmeasurey, stripestacking, stripesidebide);
                }
            }
        }

        /// <summary>
        /// Reads the carriage direction and table height through messages, then starts the demo
        /// timer that moves the saw wagon.
        /// </summary>
        private void SimulateSawBlade()
        {
            bool rightleft = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft");
            double tableHeigth = SendNotificationMessageAction<double>("GetTableHeigth");

            WorkFlowService.TimerMoveSawWagonDemo(tableHeigth, rightleft);
        }

        /// <summary>
        /// Adds a pomegranate-coloured, non-selectable marker of the given size to the overview
        /// list with a fresh guid. The text "Erster_Schnitt" is passed to CreateTextElement.
        /// </summary>
        private void CreateStripeLineDpvm(double x, double y, double width, double height)
        {
            DrawingPropertiesViewModel dpvm = CreateTextElement(width, height, x, y, ColorsDefinition.Instance.PomegranateBrush, "", "Erster_Schnitt", "overview", Guid.NewGuid());
            dpvm.Stroke = ColorsDefinition.Instance.PomegranateBrush;
            dpvm.StrokeSelection = new SolidColorBrush(Colors.Blue);
            dpvm.ShowAnimateAdorner = true;
            dpvm.IsSelectable = false;
            _dpvmOverview.Add(dpvm);
        }
        #endregion
    }
}
