/*
 * Fills the page view model's state at startup. It composes the injected services, reads
 * configuration values one at a time through synchronous notification requests, picks at most one
 * add-on, resets the demo and timer state, builds ten stacking-place controls, and subscribes
 * handlers to workflow variables. The order of these steps matters. Base initialization and
 * composition run first, so the service properties are set before the later null checks. The
 * scoring, sawblade, height and material values are read before they are passed into the cutting
 * workflow command. The chosen add-on is wired to the workflow service only after the page's own
 * handlers are registered and the workflow is initialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Soldetia.PC7000.AddOn.Interface;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Messaging;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        #region Constructor
        /// <summary>
        /// called from PageViewModel
        /// </summary>
        protected override void InitializeProperties()
        {
            // The base initialization runs before anything here, so whatever it sets up is in
            // place before this override reads or overwrites values.
            base.InitializeProperties();

            //Compose all Services
            ApplicationServices.ComposeParts(this);

            // Each SendNotificationMessageAction call here sends a request key and returns a typed
            // answer; the result is assigned directly, so the page depends on that answer being
            // present at construction time.
            OptimizationEnable = SendNotificationMessageAction<bool>(Notifications.GetOptimizeStatus);
            _postProcessConfigs = SendNotificationMessageAction<PostProcessConfigs>(Notifications.GetPostProcess);

            // The null test short-circuits, so the add-on checks below only read the discharge
            // flags when a post-process configuration was returned; with no configuration, no
            // add-on can be selected.
            bool isPostRobot = _postProcessConfigs != null && (_postProcessConfigs.DischargeConveyorBeltEnable || _postProcessConfigs.DischargeRobotEnable);

            // A null result from GetServices skips add-on selection entirely and leaves Addon
            // unset.
            var addonServices = ApplicationServices.GetServices<IAddon>();

            if (addonServices != null)
            {
                // Selection rule: the first add-on whose identification contains one of the two
                // substrings and whose matching discharge option is enabled becomes Addon, and the
                // break ends the search. A matching add-on whose option is off is only reported,
                // and the loop moves on to the next one.
                foreach (IAddon addon in addonServices)
                {
                    if (addon != null)
                    {
                        // Every non-null add-on is announced both to the page output and to the
                        // class logger, whether or not it is later used.
                        SendOutputMessage(CommonExtensions.FormatWith("Addon Assembly [{0}] found", addon.Identification()));
                        Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write(CommonExtensions.FormatWith("Addon Assembly [{0}] found", addon.Identification()));
                        // just take one
                        if (addon.Identification().IndexOf("Koehnlein", StringComparison.Ordinal) != -1)
                        {
                            // The first substring requires the conveyor-belt discharge option; for
                            // example, with only DischargeRobotEnable set, isPostRobot is true but
                            // this test fails and the add-on is reported as not configured.
                            if (isPostRobot && _postProcessConfigs.DischargeConveyorBeltEnable)
                            {
                                Addon = addon;
                                SendOutputMessage(CommonExtensions.FormatWith("Addon [{0}] found and will be used", addon.Identification()));
                                Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write(CommonExtensions.FormatWith("Addon [{0}] found and will be used", addon.Identification()));
                                break;
                            }
                            // There is no else here, so after this message the same add-on is
                            // still tested against the second substring below.
                            SendOutputMessage(CommonExtensions.FormatWith("Addon [{0}] found but not configured", addon.Identification()));
                            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write(CommonExtensions.FormatWith("Addon [{0}] found but not configured", addon.Identification()));
                        }
                        if (addon.Identification().IndexOf("Lohr", StringComparison.Ordinal) != -1)
                        {
                            // The second substring is paired with the robot discharge option
                            // instead of the conveyor belt.
                            if (isPostRobot && _postProcessConfigs.DischargeRobotEnable)
                            {
                                Addon = addon;
                                SendOutputMessage(CommonExtensions.FormatWith("Addon [{0}] found and will be used", addon.Identification()));
                                Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write(CommonExtensions.FormatWith("Addon [{0}] found and will be used", addon.Identification()));
                                break;
                            }
                            SendOutputMessage(CommonExtensions.FormatWith("Addon [{0}] found but not configured", addon.Identification()));
                            Loggers.GetLoggerFor(typeof (PlanProcessPageViewModel)).Info.Write(CommonExtensions.FormatWith("Addon [{0}] found but not configured", addon.Identification()));
                        }
                    }
                }
            }

            // The three technology-data values are only requested while the technology database is
            // enabled.
            TechDataEnable = SendNotificationMessageAction<bool>(Notifications.GetTechDatabaseStatus);
            if (TechDataEnable)
            {
                _useTechDataActive = SendNotificationMessageAction<bool>(Notifications.GetTechDataSelection);
                _currentMaterial = SendNotificationMessageAction<string>(Notifications.GetCurrentMaterial);
                _techDataConfigs = SendNotificationMessageAction<TechDataConfigs>(Notifications.GetTechData);
            }
            else
            {
                // When it is disabled, the selection flag and material are cleared, while
                // _techDataConfigs keeps whatever value it already had.
                _useTechDataActive = false;
                _currentMaterial = null;
            }

            // Postforming follows the same pattern: the selection flag and current postforming are
            // fetched only when enabled and are cleared otherwise.
            PostformingEnable = SendNotificationMessageAction<bool>(Notifications.GetPostformingStatus);
            if (PostformingEnable)
            {
                _usePostformingDataActive = SendNotificationMessageAction<bool>(Notifications.GetPostformingDataSelection);
                _currentPostforming = SendNotificationMessageAction<string>(Notifications.GetCurrentPostforming);
            }
            else
            {
                _usePostformingDataActive = false;
                _currentPostforming = null;
            }

            _chippingActivated = SendNotificationMessageAction<bool>(Notifications.GetChippingEnabled.ToString());

            // The three layout settings are read separately, one each for the overview, detail and
            // vacuum views.
            _planProcessOverviewLayout = SendNotificationMessageAction<LayoutSettings>(Notifications.GetPlanProcessOverviewLayout);
            _planProcessDetailLayout = SendNotificationMessageAction<LayoutSettings>(Notifications.GetPlanProcessDetailLayout);
            _planProcessVacuumLayout = SendNotificationMessageAction<LayoutSettings>(Notifications.GetPlanProcessVacuumLayout);

            // ScaleX becomes 1 when the zero-point flag is true and -1 when it is false, so it can
            // only hold one of these two signs.
            ScaleX = SendNotificationMessageAction<bool>(Notifications.GetCutPlansSetZeroPoint) ? 1 : -1;

            _cuttingLengthMax = SendNotificationMessageAction<int>(Notifications.GetCuttingLengthMax.ToString());

            _clampLength = SendNotificationMessageAction<int>(Notifications.GetKlemmerLength.ToString());
            _clampWidth = SendNotificationMessageAction<int>(Notifications.GetKlemmerWidth.ToString());

            // Fifteen clamp values fill indexes 0 to 14 in order, so _clamp must have at least
            // fifteen slots or these assignments throw.
            _clamp[0] = SendNotificationMessageAction<int>(Notifications.GetKlemmer1.ToString());
            _clamp[1] = SendNotificationMessageAction<int>(Notifications.GetKlemmer2.ToString());
            _clamp[2] = SendNotificationMessageAction<int>(Notifications.GetKlemmer3.ToString());
            _clamp[3] = SendNotificationMessageAction<int>(Notifications.GetKlemmer4.ToString());
            _clamp[4] = SendNotificationMessageAction<int>(Notifications.GetKlemmer5.ToString());
            _clamp[5] = SendNotificationMessageAction<int>(Notifications.GetKlemmer6.ToString());
            _clamp[6] = SendNotificationMessageAction<int>(Notifications.GetKlemmer7.ToString());
            _clamp[7] = SendNotificationMessageAction<int>(Notifications.GetKlemmer8.ToString());
            _clamp[8] = SendNotificationMessageAction<int>(Notifications.GetKlemmer9.ToString());
            _clamp[9] = SendNotificationMessageAction<int>(Notifications.GetKlemmer10.ToString());
            _clamp[10] = SendNotificationMessageAction<int>(Notifications.GetKlemmer11.ToString());
            _clamp[11] = SendNotificationMessageAction<int>(Notifications.GetKlemmer12.ToString());
            _clamp[12] = SendNotificationMessageAction<int>(Notifications.GetKlemmer13.ToString());
            _clamp[13] = SendNotificationMessageAction<int>(Notifications.GetKlemmer14.ToString());
            _clamp[14] = SendNotificationMessageAction<int>(Notifications.GetKlemmer15.ToString());
            
            CuttingHeightEnable = SendNotificationMessageAction<bool>(Notifications.GetCuttingHeightController);
            // ScoringDepth, SawbladeOverhang, SawbladeDiameter and CuttingHeightEnable are read
            // here because they are later handed to the cutting workflow command.
            ScoringDepth = SendNotificationMessageAction<double>(Notifications.GetScoringDepth.ToString());
            SawbladeOverhang = SendNotificationMessageAction<double>(Notifications.GetSawbladeOverhang.ToString());
            SawbladeDiameter = SendNotificationMessageAction<double>(Notifications.GetSawbladeDiameter);

            TensionFreeImersion = SendNotificationMessageAction<bool>(Notifications.GetTensionfreeType);

            _currentPlanIndex = SendNotificationMessageAction<int>(Notifications.GetPlanIndex);
            _planjumping = SendNotificationMessageAction<bool>(Notifications.GetAutomaticJumpToNextPlan);

            _scannerEnable = SendNotificationMessageAction<bool>(Notifications.GetBarcodeScannerAvailable); 
            // Casting the returned int to the enum does not check it, so an integer outside the
            // defined members is stored as it is.
            _printCountType = (PrintCount)SendNotificationMessageAction<int>(Notifications.GetLabelPrintCount);

            _automaticTurnTableStatus = SendNotificationMessageAction<bool>(Notifications.GetAutomaticTurnTableStatus);

            // This count decides below how many of the ten stacking-place controls stay visible.
            _vacuumFeedPlaceCount = SendNotificationMessageAction<int>(Notifications.GetVacuumFeedPlaceCount.ToString());

            _printTimeType = (PrintTime)SendNotificationMessageAction<int>(Notifications.GetLabelPrintTime);

            _showErrorType = (ShowErrorType)SendNotificationMessageAction<int>(Notifications.GetShowErrorMsgType.ToString());
          
            MachineLength = 7000;

            // The handler is attached and the interval set to 100 milliseconds, but the timer is
            // not started here; once started, it calls SimulateAllCutsTimerOnElapsed on every
            // tick.
            _simulateAllCutsTimer.Tick += SimulateAllCutsTimerOnElapsed;

            _simulateAllCutsTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);

            // Demo mode starts off and _timer is stopped, so a newly initialized page begins with
            // no automatic activity running.
            AutomaticDemoMode = false;

            _timer.Stop();

            // The workflow info and the items panel are both reset to zero counts before any plan
            // data arrives.
            UpdatePlanWorkflowInfo(0, 0);
            ItemsPanelInfo = new ItemsPanelInfo(0, 0);

            // Ten controls are always created. Those at or beyond the vacuum feed place count are
            // hidden: with a count of 4, indexes 0 to 3 stay visible and 4 to 9 are hidden; with
            // 0, all are hidden; with 10 or more, all stay visible.
            for (int i = 0; i < 10; i++)
            {
                _stackingPlaces[i] = new ControlViewModel<int>(CommonExtensions.FormatWith("StackingPlaces[{0}]", i), 0, CommonExtensions.FormatWith("StackingPlaces[{0}]TP", i), true);
                if (i >= _vacuumFeedPlaceCount)
                {
                     _stackingPlaces[i].IsVisible = false;
                }
            }

            //RegisterOnChanged
            if (WorkFlowService != null)
            {
                // Each registration binds a workflow variable of the stated type to a handler, so
                // the page reacts to machine-side changes only for the variables listed here; with
                // no workflow service, none of these handlers ever runs.
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.StartCutting, OnStartCuttingChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingFinished, OnCuttingFinishedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.Connected, OnConnectionChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LockMaterial, OnLockMaterialChanged);

                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.CurrentValue, OnCurrentValueChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.RemainderCut, OnRemainderCutChanged);

                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.MovingSlider, OnMovingSliderChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawCarriageAxis, OnSawCarriageWagonChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.MovingSawCarriageAxis, OnMovingSawCarriageAxisChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SimulatedCutFinished, OnSimulatedCutFinishedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.CuttingActive, OnCuttingActiveChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.SawCarriageAxisEnable, OnSawCarriageAxisEnableChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.PlateSizeCalculated, OnPlateSizeCalculatedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.WithoutBeth, OnWithoutBethChanged);

                // The loading variables mix bool flags and short values; each generic type
                // argument has to match the type that the workflow variable carries.
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedPlatePutDown, OnLoadingUnloadedPlatePutDownChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingStackReady, OnLoadingStackReady);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingAutomaticMode, OnLoadingAutomaticMode);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.LoadingStackList, OnLoadingStackList);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.LoadingType, OnLoadingType);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.LoadingCountOfSpacesWithTable, OnLoadingCountOfSpacesWithTable);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.LoadingMaxBoardWidth, OnLoadingMaxBoardWidth);

                // Each of the ten stacking-place variables gets its own handler, one for each of
                // the ten controls created above.
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace1, OnStackingPlace1Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace2, OnStackingPlace2Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace3, OnStackingPlace3Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace4, OnStackingPlace4Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace5, OnStackingPlace5Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace6, OnStackingPlace6Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace7, OnStackingPlace7Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace8, OnStackingPlace8Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace9, OnStackingPlace9Changed);
                WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.StackingPlace10, OnStackingPlace10Changed);

                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.FrontLoading, OnFrontLoadingChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.PlatePushedThrough, OnPlatePushedThroughChanged);
                WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.WarehouseReadFile, OnWarehouseReadFile);

                // The three axis-difference values are watched as doubles, like the current value
                // and the saw carriage axis.
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealDiff, OnSawAxisLinealDiffChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis1Diff, OnSawAxis1DiffChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis2Diff, OnSawAxis2DiffChanged);

                //InitializeWorkflow
                WorkFlowService.InitializeWorkflow(new PlanProcessCuttingWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, _currentMaterial, false));

                // The trim measure update is requested only after InitializeWorkflow has received
                // the cutting command built from the values read above.
                WorkFlowService.TrimMeasureValueUpdate();
                
                if (Addon != null)
                {
                    // The add-on registers its own handlers on the same workflow service, after
                    // all of the page's registrations.
                    Addon.RegisterOnChanged(WorkFlowService);
                }
            }

            if (TechDataService != null)
            {
                // The material and postforming lists are filled only when the matching service was
                // composed; otherwise they keep their previous values.
                Materials = TechDataService.GetEnabledMaterials();
            }

            if (PostformingDataService != null)
            {
                Postformings = PostformingDataService.GetEnabledPostformings();
            }

            // LastGuid starts as a new empty list each time initialization runs, so previously
            // held identifiers are discarded.
            LastGuid = new List<Guid>();
        }

        #endregion
    }
}
