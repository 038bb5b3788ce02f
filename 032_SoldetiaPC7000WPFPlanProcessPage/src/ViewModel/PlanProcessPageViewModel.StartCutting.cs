/*
 * Starts a cut run for the current plan on the plan process page, and handles the page's commands
 * for files, tech data, postforming and feeding. OnStartCutting works through its checks in a
 * fixed order. GetItemListFromCuts turns the current plan's cuts into the shared _items list
 * through AddItem and returns the first cut measure. The method then picks an end type, pushes
 * plate and scoring parameters to WorkFlowService, and runs one PlanProcessCuttingWorkflowCommand
 * built from _items. The menu and selection handlers keep _currentMaterial and _currentPostforming
 * in step with the tech data and postforming services. Vacuum and warehouse feeds go either
 * through a dialog or through _feedController's queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.PC7000.Model.PlanProcessModel;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Threading;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.WPF.ViewModel;
using Soldetia.PC7000.AddOn.Interface;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// Checks run in order, and each can end the call: pending chipping, file state, demo mode,
        /// a running workflow, CanStart arming, plate size and saw axes. Only when all pass and
        /// StartCuttingActive is set does the method hand a workflow command to WorkFlowService.
        /// </summary>
        private void OnStartCutting()
        {
            // Blocks the calling thread, polling every 10 ms, for as long as both the chipping
            // wait flag and ChippingActivated stay set.
            while (_waitForChippingFunction && ChippingActivated)
            {
                Thread.Sleep(10);
            }

            if (!FileOk) return;
            // DemoMode is cleared before the demo cut runs, and the method then goes on to the
            // real start in the same call.
            if (DemoMode)
            {
                DemoMode = false;
                // Demo Cut must be executed first 
                OnCommandDemo();
            }

            // A running workflow makes the call return at once, so a second workflow is not
            // started on top of it.
            if (WorkFlowService.WorkflowInProcess()) return;

            // Tension-free immersion is switched off here and is turned on again only through the
            // command's own parameters further down.
            WorkFlowService.InitializeTensionfreeImersion(false);

            // CanStart works as a one-shot arm: when it is false, the call only sets it to true
            // and returns, so the next call goes on past this point.
            if (!CanStart)
            {
                CanStart = true;
                return;
            }

            if (Plaene == null || Plaene.PlanList == null) return;

            // quit if plate is smaller than chipping rollers
            if (PlateTooSmall && ChippingActivated)
            {
                if (MessageBoxService == null) return;
                MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("PlanProcessPage"),
                    Text = Phrase2String.GetString("PlateTooSmall"),
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    DefaultResult = MessageDialogResult.Ok
                });
                return;
            }

            // A plate size that has not been calculated with chipping on raises a confirmable
            // dialog: OK ends the start here, while Cancel lets the start go on.
            if (!PlateSizeCalculated && ChippingActivated)
            {
                if (MessageBoxService == null) return;
                if (MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("PlanProcessPage"),
                    Text = Phrase2String.GetString("PlateNotCalculated"),
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonOK"),
                    CancelButton = Phrase2String.GetString("ButtonCancel"),
                    DefaultResult = MessageDialogResult.Ok
                }) == MessageDialogResult.Ok)
                {
                    return;
                }
            }

            // The plan used is the one at AktPlanNr inside the workflow plans of the plan at
            // _currentPlanIndex. Plate length covers all stripes side by side, so a length of 2000
            // with 2 stripes gives 4000.
            var trennschnittPlan = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr];
            var plateWidth = trennschnittPlan.Plattendaten.Breite;
            var plateLength = trennschnittPlan.Plattendaten.Laenge * trennschnittPlan.StripeSidebySideCount;
            
            // Besides returning the first cut measure, this call rebuilds _items, which the
            // command below takes as its cut list.
            TargetCuttinglength = GetItemListFromCuts(trennschnittPlan);

            // Without StartCuttingActive, only the target length and _items are refreshed, and
            // nothing is sent to the machine.
            if (StartCuttingActive)
            {
                // These machine values are fetched through notification messages, not from fields
                // of this view model.
                var isCuttingHeightControllable =
                    SendNotificationMessageAction<bool>("GetCuttingHeightController");
                var scoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
                var lateralPresserMaximum = SendNotificationMessageAction<double>("GetLateralPresserMaximum"); 
                var edgeToScorerForTensionFreeImersion = SendNotificationMessageAction<double>("GetEdgeForTensionfreeImersion");
                var diameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
                var maxjutout = SendNotificationMessageAction<double>("GetSawBladeJutoutMaximum");
                
                // With blade diameter d and jut-out j, sqrt(d·j − j²) is the half-chord where the
                // blade crosses the plate surface. For d = 300 and j = 50 that is sqrt(15000 −
                // 2500) ≈ 111.8. If the term is not positive, 0 is used, and the variable now
                // holds this length rather than a diameter.
                if (((diameter * maxjutout) - (maxjutout * maxjutout)) > 0)
                    diameter = Math.Sqrt((diameter * maxjutout) - (maxjutout * maxjutout));
                else
                    diameter = 0;

                // The end type is chosen by overrides in order. A last cut finishing at most one
                // component gives FinishedAfterCutByLength. The last plan gives Last, or
                // LastFinished under the same component rule. Any tension-free cut gives ToScorer,
                // which beats all of them.
                var endType = EndType.NotFinished;
                    
                // Last() requires the plan's cut list to hold at least one cut at this point.
                if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Componentsfinished <= 1) 
                    endType = EndType.FinishedAfterCutByLength;
    
                var isLastPlan = Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1;

                if (isLastPlan)
                {
                    endType = EndType.Last;

                    if (Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Last().Componentsfinished <= 1)
                        endType = EndType.LastFinished;
                }

                var tensionFreeImersionCut = false;

                // The loop stops at the first cut flagged TensionFreeCut, because one such cut is
                // enough to decide.
                foreach (var cutInfo in Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList)
                {
                    if (cutInfo.TensionFreeCut == false) continue;

                    tensionFreeImersionCut = true;
                    break;
                }
                       
                if (tensionFreeImersionCut)
                {
                    endType = EndType.ToScorer;
                }

                // Invalid cross saw axis spacing stops the start with a dialog, before any
                // parameters are sent.
                if (!CheckValidSawAxisData())
                {
                    if (MessageBoxService == null) return;
                    MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                    {
                        Title = Phrase2String.GetString("PlanProcessPage"),
                        Text = Phrase2String.GetString("SawAxisNotValid"),
                        Icon = MessageBoxImage.Exclamation,
                        AcceptButton = Phrase2String.GetString("ButtonOK"),
                        DefaultResult = MessageDialogResult.Ok
                    });
                    return;
                }

                var plan = Plaene.PlanList[_currentPlanIndex];

                // Parameters are pushed only when the plan carries valid phase parameters. The
                // pre-scorer is used only if enabled. Fraeseart 1 means Facer, else Saw. The
                // processing flag is inverted, and true when not enabled. Beschickungstyp 1 means
                // angle feed.
                if (plan != null && plan.Phasenparameter != null && plan.Phasenparameter.ParamsValid)
                {
                    WorkFlowService.SetScoreAndPlateParams(ParamSelection.AP, 
                                        plan.Phasenparameter.Vorritzer.Enable ? plan.Phasenparameter.Vorritzer.Value : false, 
                                        plan.Phasenparameter.Fraeseart.Value == 1 ? CutterTyp.Facer : CutterTyp.Saw, 
                                        plan.Phasenparameter.Bearbeitung.Enable ? !plan.Phasenparameter.Bearbeitung.Value : true, 
                                        plan.Phasenparameter.Beschickungstyp.Value == 1 ? FeedTyp.AngleFeed : FeedTyp.NormalFeed);
                    
                    WorkFlowService.SetScoreAndPlateParams(ParamSelection.AP, 
                                        plan.Phasenparameter.Vorritzer.Enable ? plan.Phasenparameter.Vorritzer.Value : false, 
                                        plan.Phasenparameter.Fraeseart.Value == 1 ? CutterTyp.Facer : CutterTyp.Saw, 
                                        plan.Phasenparameter.Bearbeitung.Enable ? !plan.Phasenparameter.Bearbeitung.Value : true, 
                                        plan.Phasenparameter.Beschickungstyp.Value == 1 ? FeedTyp.AngleFeed : FeedTyp.NormalFeed);
                }

                // The material is passed only when TechDataService has no plan-process data. The
                // tension-free window runs from edge + half-chord to plate length − edge −
                // half-chord. With edge 50, half-chord 111.8 and length 4000, that gives 161.8 and
                // 3838.2.
                var cmd = new PlanProcessCuttingWorkflowCommand((int)WorkflowCommandCode.PlanCut,
                                                                _items,
                                                                _sawBladeWidth,
                                                                scoringDepth,
                                                                isCuttingHeightControllable,
                                                                SawbladeOverhang,
                                                                SawbladeDiameter,
                                                                WorkflowBaseVars.StartCutting,
                                                                plateWidth,
                                                                plateLength,
                                                                lateralPresserMaximum,
                                                                endType,
                                                                (TechDataService.CurrentPlanProcessData == null) ? _currentMaterial : default,
                                                                _useTechDataActive,
                                                                _tensionFreeImersion,
                                                                edgeToScorerForTensionFreeImersion + diameter,
                                                                plateLength - edgeToScorerForTensionFreeImersion - diameter);

                // The flag is 1 when the board, stripes included, is no longer than the
                // LateralPresserMaximum property, otherwise 0.
                var boardLengthForLateralPresser = plateLength <= LateralPresserMaximum ? 1 : 0;
                WorkFlowService.SetBoardLengthForLateralPresser(boardLengthForLateralPresser);
                
                // disable cutting command if automatic cuttings is stopped
                if (plan != null && plan.Phasenparameter != null && plan.Phasenparameter.ParamsValid && plan.Phasenparameter.Bearbeitung.Enable && plan.Phasenparameter.Bearbeitung.Value != true)
                {
                    this.SendOutputMessage("Durchschieben aktive, kein Start der Säge!", true);
                    return;
                }

                // With print time set before the process, labels for the finished items are
                // printed before the workflow starts.
                if (_printTimeType == PrintTime.BeforeProess)
                {
                    PrintandUpdateCuttingItems(GetFinishedCuttingItems(true));
                }

                WorkFlowService.ExecuteWorkflow(cmd);
            }
        }

        /// <summary>
        /// Returns true when there are no axis values or when axes 2 and 3 are not both enabled.
        /// Otherwise axis 3 must be at least SawAxis1Diff beyond axis 2.
        /// </summary>
        private bool CheckValidSawAxisData()
        {
            var result = false;
            if (Plaene.CrossSawAxisValues == null) return true;

            if (Plaene.CrossSawAxisValues.CrossSawAxis2Enabled && Plaene.CrossSawAxisValues.CrossSawAxis3Enabled)
            {
                // For example, axis 2 at 100 and axis 3 at 180 give 80, which is valid for a
                // SawAxis1Diff of 50 but not for 100.
                if ((Plaene.CrossSawAxisValues.CrossSawAxis3 - Plaene.CrossSawAxisValues.CrossSawAxis2) >= SawAxis1Diff)
                {
                    result = true;
                }
            }
            else
                return true;

            return result;
        }
        
        /// <summary>
        /// Rebuilds _items from the cut at AktSchnittNr to the end of the plan's cut list and
        /// returns the measure of the first item. If AktSchnittNr is at or past the end, _items
        /// stays empty and 0 is returned.
        /// </summary>
        private double GetItemListFromCuts(IPlan p)
        {
            var esSchnitt = 0.0;
            _items.Clear();
            for (var i = Plaene.AktSchnittNr; i < p.SchnittList.Count; i++)
            {
                BaseItem item;
                var cut = p.SchnittList[i];
                
                // The first remaining cut always becomes an absolute item, even when it is also
                // the last cut in the list.
                if (i == Plaene.AktSchnittNr)
                {
                    // A zero first measure is worked out from the plate. Breite 2800 less
                    // BesBreiteUnten 10 gives 2790. Cuts 1 and 2 of 500 and 600 with blade 4 then
                    // take off 504 and 604, leaving 1682. Index 0 is skipped by the loop.
                    if (cut.Mass.Equals(0.0) && p.SchnittList.Count >= 2)
                    {
                        esSchnitt = p.Plattendaten.Breite - p.Plattendaten.BesBreiteUnten;
                        for (var j = 1; j < i; j++)
                        {
                            esSchnitt -= p.SchnittList[j].Mass + _sawBladeWidth;
                        }
                    }
                    else if (i > 0)
                    {
                        // Resuming part way through a plan takes the measure from the plan's
                        // simulation for the current plan index.
                        esSchnitt = Plaene.SimulatedCuttingMeasure(_currentPlanIndex);
                    }
                    else
                    {
                        esSchnitt = cut.Mass;
                    }

                    item = new AbsoluteItem(esSchnitt, null);
                    if (cut.ContainsRest)
                    {
                        item.CutType = CutType.Rest;
                    }

                    // The first item is marked as cut at the start of the plate, the last one at
                    // its end, and all others with no cutout mode.
                    item.CutoutMode = CutoutMode.BeginOfPlate;
                }
                else if (i == p.SchnittList.Count - 1)
                {
                    item = new CutItem(cut.Mass, null);
                    item.CutoutMode = CutoutMode.EndOfPlate;
                    
                    // On the last plan, the end cut's type is overridden step by step. It starts
                    // as LastFinished. A rest makes it LastCutToScoring, and at most one finished
                    // component makes it FinishedAfterCutByLength.
                    if (Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1)
                    {
                        item.CutType = CutType.LastFinished;

                        if (cut.ContainsRest)
                        {
                            item.CutType = CutType.LastCutToScoring;
                        }

                        if (cut.Componentsfinished <= 1)
                        {
                            item.CutType = CutType.FinishedAfterCutByLength;
                        }
                    }
                    else if (cut.ContainsRest)
                    {
                        item.CutType = CutType.Rest;
                    }
                }
                else
                {
                    item = new CutItem(cut.Mass, null);
                    item.CutoutMode = CutoutMode.None;
                    if (cut.ContainsRest)
                    {
                        item.CutType = CutType.Rest;
                    }
                }

                // On the last plan, the second-to-last cut is forced to LastCut, whatever type it
                // got above.
                if (Plaene.AktPlanNr == Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count - 1)
                {
                    if (i == p.SchnittList.Count - 2)
                    {
                        item.CutType = CutType.LastCut;
                    }
                }

                // Chipping wins over every type set earlier, unless the cut holds a rest.
                if (cut.Chipping && !cut.ContainsRest)
                {
                    item.CutType = CutType.Chipping;
                }

                if (cut.ContainsWaste)
                {
                    item.WasteflipOpen = true;
                }

                // A cut counts as holding a good part exactly when its ID list is not empty.
                if (cut.IdList.Any())
                {
                    item.ContainsGoodPart = true;
                }
                else
                {
                    item.ContainsGoodPart = false;
                }

                AddItem(item, cut);
            }

            return esSchnitt;
        }

        /// <summary>
        /// Adds up the total measure of a main or head plan. Any other plan type returns 0.
        /// </summary>
        private double GetTotalMeasure(IPlan p)
        {
            var totalmeasure = 0.0;
            if (p is HauptPlan)
            {
                for (var istr = 0; istr < p.StreifenList.Count; istr++)
                {
                    // Each strip adds its width plus one blade kerf. The top trim is then added
                    // and one kerf taken off. Strips of 600 and 700 with blade 4 and top trim 10
                    // give 604 + 704 + 10 − 4 = 1314.
                    totalmeasure += p.StreifenList[istr].Streifendaten.Streifenbreite + _sawBladeWidth;
                }

                totalmeasure += p.Plattendaten.BesBreiteOben;
                totalmeasure -= _sawBladeWidth;
            }
            else if (p is KopfPlan)
            {
                if ((p.Querkopf != null) && (p.Querkopf.StreifenList != null) &&
                    (p.Querkopf.StreifenList.Count > 0))
                {
                    // Only a head plan whose separating cut is zero starts from the main plate
                    // length plus a kerf and then adds each cross-head strip with its kerf.
                    if (p.Trennschnitt.Mass.Equals(0))
                    {
                        totalmeasure += p.Hauptplan.Plattendaten.Laenge + _sawBladeWidth;
                        for (var i = 0; i < p.Querkopf.StreifenList.Count; i++)
                        {
                            totalmeasure += p.Querkopf.StreifenList[i].Streifendaten.Streifenbreite + _sawBladeWidth;
                        }
                    }
                }

                totalmeasure -= _sawBladeWidth;
            }

            return totalmeasure;
        }

        /// <summary>
        /// Every item goes into _items through here. When an add-on is present, the item first gets
        /// the add-on's tag for its cut, which is shown after cutting.
        /// </summary>
        private void AddItem(BaseItem item, ISchnitt cut)
        {
            // add the addon tag that has to be visualized after the cutting process
            if (Addon != null)
            {
                item.Tag = Addon.GetTagForItem(cut);
            }
            _items.Add(item);
        }

        /// <summary>
        /// The single cut command is available only in demo mode and with a valid file.
        /// </summary>
        private bool OnCanExecuteCommandCut()
        {
            return DemoMode && FileOk;
        }

        private bool OnCanExecuteCommandSimulateAllCuts()
        {
            return FileOk;
        }

        private void OnCommandUpItem()
        {
            // Moving up is an offset of −1 in the queued feed list, and moving down is +1.
            MoveSelectedParam(-1);
        }

        private bool OnCanExecuteCommandUpItem()
        {
            return true;
        }

        private void OnCommandDownItem()
        {
            MoveSelectedParam(1);
        }

        /// <summary>
        /// Moves the selected queued feed one place; the selection follows it.
        /// </summary>
        private void MoveSelectedParam(int offset)
        {
            if (_feedController == null) return;
            // The controller returns the new index of the moved entry. Params is then raised so
            // that the view rereads the reordered list.
            ParamsSelectedIndex = _feedController.MoveParam(ParamsSelectedIndex, offset);
            OnPropertyChanged(nameof(Params));
        }

        private bool OnCanExecuteCommandDownItem()
        {
            return true;
        }

        /// <summary>
        /// Lets the user pick a plan file, starting in the provider's directory. The provider is
        /// initialised with the file, and the path is announced by notification. An empty name,
        /// such as from a cancelled dialog, changes nothing.
        /// </summary>
        private void OpenComponentFile()
        {
            if (FileDialogService == null) return;

            var initialDir = FileComponentProvider.Directory.FullName;

            var fileName = FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString(PlanProcessFileFilter),
                                                                initialDir);

            if (String.IsNullOrEmpty(fileName)) return;

            FileComponentProvider.Init(fileName);

            SendNotificationMessage("SetPlanProcessFilePathName", fileName);
        }

        private bool OnCanExecuteCommandLoad()
        {
            // Loading is blocked when vacuum feed and automatic plan processing are both on, and
            // also while the feed controller's workflow runs.
            var canExecuteCommand= !UseVacuumFeed || !AutomaticPlanProcess;

            if (_feedController != null)
                canExecuteCommand &= !_feedController.WorkflowRunning.Value;

            return canExecuteCommand;
        }

        /// <summary>
        /// After a label file is chosen, the remainder label file falls back to that same file when
        /// none is configured. Both files are loaded, and the header is refreshed.
        /// </summary>
        private void OnCommandSelectLabelFile()
        {
            if (LabelSetupDialogService == null) return;

            var initialDir = FileLabelProvider.Directory.FullName;

            var fileName = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter),
                                                                        initialDir);
            if (String.IsNullOrEmpty(fileName)) return;

            FileLabelProvider.Init(fileName);

            SendNotificationMessage("SetPlanProcessProgSettingsLabelFilePathName", fileName);
            var remainderfile = SendNotificationMessageAction<string>("GetRemainderLabelFilePathName");
            if (String.IsNullOrEmpty(remainderfile))
            {
                remainderfile = fileName;
            }

            LoadSettingsLabelFile(fileName, remainderfile);

            SetPageHeader();
        }

        private bool OnCanExecuteCommandSelectLabelFile()
        {
            return true;
        }

        /// <summary>
        /// The menu is rebuilt each time it opens. The first entry is manual input, which is
        /// checked when no material is set and passes an empty string as its parameter. Material
        /// groups follow, each with a tooltip, only while tech data is enabled.
        /// </summary>
        private void OnCommandContextMenuOpeningTechData()
        {
            ContextMenuTechDatas.Clear();
            
            var menuItemViewModel = new MenuItemViewModel(Phrase2String.GetString("ManualInput"),
                        CommandSelectCurrentTechData, "",
                        string.IsNullOrEmpty(_currentMaterial));
            ContextMenuTechDatas.Add(menuItemViewModel);

            var tooltipStyle = Application.Current.FindResource("TechDataToolTipStyle") as Style;

            if (_techDataEnable)
            {
                foreach (var material in Materials)
                {
                    // Each entry passes its material group as the command parameter and is checked
                    // when it matches the current material.
                    menuItemViewModel = new MenuItemViewModel(material.MaterialGroup, 
                                                              CommandSelectCurrentTechData,
                                                              material.MaterialGroup,
                                                                _currentMaterial == material.MaterialGroup,
                                                                new TechDataToolTip
                                                                {
                                                                    Style = tooltipStyle,
                                                                    Material = material,
                                                                    MeasureUnit = MeasureUnit,
                                                                    DataContext = TechDataConfigs
                                                                });
                    ContextMenuTechDatas.Add(menuItemViewModel);
                }
            }
        }

        private void OnCommandSelectCurrentTechData(object materialCode)
        {
            // A non-string parameter leaves _currentMaterial null. The new value is announced by
            // notification before it is applied to the services.
            _currentMaterial = materialCode as string;

            SendNotificationMessage("SetCurrentMaterial", _currentMaterial);

            SetCurrentMaterial();
        }

        /// <summary>
        /// Nothing reaches the tech data service or the workflow while tech data is disabled; in
        /// that case the header is not refreshed either.
        /// </summary>
        private void SetCurrentMaterial()
        {
            if (_techDataEnable)
            {
                TechDataService.SetCurrentMaterial(_currentMaterial);
                var mat = TechDataService.GetMaterial(_currentMaterial);
                if (WorkFlowService != null)
                {
                    WorkFlowService.UpdateTechData(mat);
                }
                SetPageHeader();
            }
        }

        /// <summary>
        /// Applies the tech data of the plan at _currentPlanIndex and refreshes the header, but
        /// only when tech data is enabled.
        /// </summary>
        private void OnCommandUseTechData()
        {
            if (Plaene != null && Plaene.PlanList != null)
            {
                var planInfo = Plaene.PlanList[_currentPlanIndex];
                if (planInfo != null)
                {
                    if (_techDataEnable)
                    {
                        SetTechData(planInfo);
                        SetPageHeader();
                    }
                }
            }
        }

        private bool CanExecuteCommandUseTechData()
        {
            return Plaene != null && Plaene.PlanList != null;
        }

        /// <summary>
        /// Built like the tech data menu. The postforming tooltip style is looked up only when
        /// postforming is enabled.
        /// </summary>
        private void OnCommandContextMenuOpeningPostforming()
        {
            ContextMenuPostforming.Clear();

            var menuItemViewModel = new MenuItemViewModel(Phrase2String.GetString("ManualInput"),
                                                        CommandSelectCurrentPostforming, "",
                                                        string.IsNullOrEmpty(_currentPostforming));
            ContextMenuPostforming.Add(menuItemViewModel);

            if (_postformingEnable)
            {
                var tooltipStyle = Application.Current.FindResource("PostformingDataToolTipStyle") as Style;

                foreach (var postforming in Postformings)
                {
                    menuItemViewModel = new MenuItemViewModel(postforming.Description,
                                                              CommandSelectCurrentPostforming,
                                                              postforming.Description,
                                                              _currentPostforming == postforming.Description,
                                                              new PostformingDataToolTip
                                                              {
                                                                  Style = tooltipStyle,
                                                                  Postforming = postforming,
                                                                  MeasureUnit = MeasureUnit
                                                              });
                    ContextMenuPostforming.Add(menuItemViewModel);
                }
            }
        }

        private void OnCommandSelectCurrentPostforming(object data)
        {
            _currentPostforming = data as string;

            SendNotificationMessage("SetCurrentPostforming", _currentPostforming);

            // The selection is always announced, but it reaches the service and the header only
            // when postforming is enabled. The workflow gets saw carriage speed and popup measure
            // only when a matching entry is found, looked up here with stack 0.
            if (_postformingEnable)
            {
                PostformingDataService.SetCurrentPostforming(_currentPostforming);
                var postforming = PostformingDataService.GetPostforming(_currentPostforming, 0);
                if (WorkFlowService != null && postforming != null)
                {
                    var settings = new PostformingDataSettings(postforming.SawCarriageSpeed,
                        postforming.PopupMeasure);

                    WorkFlowService.UpdatePostformingData(settings);
                }

                SetPageHeader();
            }
        }

        private void OnCommandPostformingPlanParam()
        {
            if (Plaene != null && Plaene.PlanList != null)
            {
                var planInfo = Plaene.PlanList[_currentPlanIndex];
                if (planInfo != null)
                {
                    SetPostformingData(planInfo);
                }
            }
        }
        
        /// <summary>
        /// Looks up postforming data by the plan's first description and stack. A match is logged,
        /// reported and then selected; a miss is only logged and reported as a warning.
        /// </summary>
        private void SetPostformingData(IPlan planInfo)
        {
            if (_usePostformingDataActive && planInfo.Plattendaten != null)
            {
                var postformingdata = PostformingDataService.GetPostforming(planInfo.Plattendaten.Bezeichnung1,
                    planInfo.Plattendaten.Stapel);

                if (postformingdata != null)
                {
                    // "Empty" appears only in the message text when there is no description. The
                    // selection below still passes the raw description.
                    var description = planInfo.Plattendaten.Bezeichnung1.IsNullOrEmpty() ? "Empty" : planInfo.Plattendaten.Bezeichnung1;
                    var name = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
                    var output = "Use Postforming: Description [{0}] with Stack: [{1}] from plan [{2}]".FormatWith(description, planInfo.Plattendaten.Stapel, name);
                    typeof(PlanProcessPageViewModel).GetLoggerFor()
                            .Info.Write(output);
                    this.SendOutputMessage(output, false);

                    OnCommandSelectCurrentPostforming(planInfo.Plattendaten.Bezeichnung1);
                }
                else
                {
                    var description = planInfo.Plattendaten.Bezeichnung1.IsNullOrEmpty() ? "Empty" : planInfo.Plattendaten.Bezeichnung1;
                    var name = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
                    var outputMissing = "Warning: Postforming: Description [{0}] with Stack: [{1}] from plan [{2}] not found".FormatWith(description, planInfo.Plattendaten.Stapel, name);
                    typeof(PlanProcessPageViewModel).GetLoggerFor()
                            .Warning.Write(outputMissing);
                    this.SendOutputMessage(outputMissing, false);
                }
            }
        }

        /// <summary>
        /// Copies the stored feed settings into the dialog data, so the dialog opens with the last
        /// values. Only a confirmed dialog writes the edited values back and starts a feed.
        /// </summary>
        private void DoVacuumFeed(bool useForWarehouse)
        {
            var feedData = new VacuumFeedParam
            {
                Width = _feedSettings.Width,
                Length = _feedSettings.Length,
                NumberOfPlates = _feedSettings.NumberOfPlates,
                Thickness = _feedSettings.Thickness,
                UseForWarehouse = useForWarehouse
            };
            if (VacuumFeedDialogService.OpenDialog(feedData, null))
            {
                _feedSettings.Width = feedData.Width;
                _feedSettings.Length = feedData.Length;
                _feedSettings.NumberOfPlates = feedData.NumberOfPlates;
                _feedSettings.Thickness = feedData.Thickness;

                if (WorkFlowService != null)
                {
                    if (useForWarehouse)
                    {
                        // A warehouse feed gets the thickness, while a vacuum feed gets 0 in that
                        // position.
                        WorkFlowService.WarehouseFeedSetParam(_feedSettings.Width, _feedSettings.Length, _feedSettings.NumberOfPlates, _feedSettings.Thickness);
                        WorkFlowService.WarehouseFeedStart(true);
                    }
                    else
                    {
                        WorkFlowService.VacuumFeedSetParam(_feedSettings.Width, _feedSettings.Length, _feedSettings.NumberOfPlates, 0);
                        WorkFlowService.VacuumFeedStart(true);
                    }
                }
            }
        }



        private void OnCommandWarehouseFeed()
        {
            DoVacuumFeed(true);
        }

        private void OnCommandVacuumFeed()
        {
            // In automatic plan processing, the feed parameters come from the dialog. Otherwise
            // the feed is queued from the current plans.
            if (AutomaticPlanProcess)
            {
                DoVacuumFeed(false);
            }
            else
            {
                if (_feedController != null && Plaene != null && Plaene.PlanList != null && Plaene.PlanList.Count > 0)
                {
                    // check number of plates
                    var canExecuteCommand = true;
                    // Counts the plates needed from the current plan index, given plan jumping and
                    // the plates on the table. When the pallet holds fewer, the dialog's answer
                    // decides whether the feed is queued.
                    var numberOfPlates = Plaene.GetCountOfPlates(_currentPlanIndex, _planjumping, PlatesOnTable);
                    if (PlatesOnPallet < numberOfPlates)
                    {
                        if (MessageBoxService == null) return;
                        canExecuteCommand = MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                                    {
                                        Title = Phrase2String.GetString("VacuumFeedPage"),
                                        Text = Phrase2String.GetString("FeedMaxPlatesReached").FormatWith(numberOfPlates, PlatesOnPallet, Plaene.PlanList.Count),
                                        Icon = MessageBoxImage.Exclamation,
                                        AcceptButton = Phrase2String.GetString("ButtonOK"),
                                        CancelButton = Phrase2String.GetString("ButtonCancel"),
                                        DefaultResult = MessageDialogResult.Ok
                                    }) == MessageDialogResult.Yes;
                    }
                    if (canExecuteCommand)
                    {
                        // After queuing, Params is raised on the UI thread, because this command
                        // may have been reached from another thread.
                        _feedController.AddWorkItem(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);
                        DispatcherHelper.CheckBeginInvokeOnUI(() => 
                        {
                            OnPropertyChanged(nameof(Params));
                        });
                        if (_feedController.WorkflowRunning.Value)
                        {
                            // A feed queued behind the running one waits for the UI and is released
                            // here. Further vacuum feed commands are then disabled until
                            // CanVacuumFeedProcessed is set again.
                            if (_feedController.CurrentState(0) == LiftingTableObserver.StateWaitForUIParam)
                            {
                                _feedController.WaitForFeed(0);
                                CanVacuumFeedProcessed = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs vacuum feed to be enabled and in use, and CanVacuumFeedProcessed, which is cleared
        /// once a waiting feed has been released.
        /// </summary>
        private bool CanExecuteCommandVacuumFeed()
        {
           return VacuumFeedEnable && UseVacuumFeed && CanVacuumFeedProcessed;
        }
    }
}
