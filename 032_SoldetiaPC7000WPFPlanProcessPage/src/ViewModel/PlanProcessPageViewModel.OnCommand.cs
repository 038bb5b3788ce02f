/*
 * Drives the plan-process page's feed, optimization, scanner and demo commands, and rebuilds the
 * drawing-element collections that show the saw table, the material slider with its clamps,
 * boards, trim strips and parts. The feed commands read and write feed settings through
 * notification messages and hand work to _feedController, using the shared current plan index,
 * plan jumping flag and plate counts. The demo handlers save the workflow's live values, lock the
 * material and later restore what they saved, while System.Timers ticks are moved onto the WPF
 * dispatcher. DrawTable clears _dpvmDetail and _dpvmMachine and refills them; the other drawing
 * methods only add to _dpvmDetail, so they extend whatever DrawTable last built.
 */
using System;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.WPF.Lib;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.IPC;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel
    {
        #region IPC commands

        /// <summary>
        /// Has two modes. Without the lifting table, the user edits the feed settings in a dialog
        /// and the result is stored and passed on. With the lifting table, the current plan is
        /// queued on the feed controller, after a confirmation if the pallet holds too few plates.
        /// </summary>
        private void OnCommandLiftingTable()
        {
            if (!this.UseLiftingTable)
            {
                // The fetched settings object is changed in place and sent back, so any field the
                // dialog does not cover keeps the value it had when fetched.
                var feedSettings = this.SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
                // The dialog edits a separate parameter object, and the feed Height is shown as
                // LiftingHeight. If the dialog is cancelled, nothing is copied back and nothing is
                // sent.
                var liftingTableParam = new LiftingTableParam() {
                                                            Width = feedSettings.Width,
                                                            Length = feedSettings.Length,
                                                            LiftingHeight = feedSettings.Height,
                                                            Thickness = feedSettings.Thickness,
                                                            NumberOfPlates = feedSettings.NumberOfPlates
                                                        };

                if (LiftingTableDialogService.OpenDialog(liftingTableParam))
                {
                    feedSettings.Width = liftingTableParam.Width;
                    feedSettings.Length = liftingTableParam.Length;
                    feedSettings.Height = liftingTableParam.LiftingHeight;
                    feedSettings.Thickness = liftingTableParam.Thickness;
                    feedSettings.NumberOfPlates = liftingTableParam.NumberOfPlates;

                    this.SendNotificationMessage("SetFeedSettings", feedSettings);

                    // send Param to CCO, but only if client and service are there and the workflow is registered
                    WorkFlowService?.LiftingTableSetParam(feedSettings.Height, feedSettings.Width, feedSettings.Length);
                }
            }
            else
            {
                // Without a controller or without at least one plan there is nothing to queue, so
                // the command quietly does nothing.
                if (_feedController == null
                    || Plaene == null || Plaene.PlanList == null || Plaene.PlanList.Count <= 0)
                    return;

                var viewIt = true;
                // The plate count comes from the current plan, the jumping flag and the plates
                // already on the table. For example, if 5 plates are needed and PlatesOnPallet is
                // 3, the warning dialog below is shown.
                int neededPlates = Plaene.GetCountOfPlates(_currentPlanIndex, _planjumping, PlatesOnTable);
                if (PlatesOnPallet < neededPlates)
                {
                    // With a shortfall and no message box service, the command stops rather than
                    // queue work the user has not confirmed.
                    if (MessageBoxService == null)
                        return;

                    // The text is filled with the needed plates, the plates on the pallet and the
                    // plan count. Only OK continues; Cancel is the default and leaves viewIt
                    // false, so nothing is queued.
                    viewIt = MessageBoxService.ShowMessageDialog(
                        new MessageDialogInfo
                        {
                            Title = Phrase2String.GetString("LiftingTablePage"),
                            Text = Phrase2String.GetString("FeedMaxPlatesReached").FormatWith(
                                                        neededPlates,
                                                        PlatesOnPallet,
                                                        Plaene.PlanList.Count),
                            Icon = System.Windows.MessageBoxImage.Exclamation,
                            AcceptButton = Phrase2String.GetString("ButtonOK"),
                            CancelButton = Phrase2String.GetString("ButtonCancel"),
                            DefaultResult = MessageDialogResult.Cancel
                        }) == MessageDialogResult.OK;
                }

                if (viewIt)
                {
                    // The feed is started only when the workflow is running and feeder 0 is in
                    // StateWaitForUIParam. In any other state the work item stays queued and
                    // CanVacuumFeedProcessed is left as it was.
                    _feedController.AddWorkItem(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);
                    if (_feedController.WorkflowRunning.Value && _feedController.CurrentState(0) == LiftingTableObserver.StateWaitForUIParam)
                    {
                        _feedController.WaitForFeed(0);
                        CanVacuumFeedProcessed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Can run only while the vacuum feed is enabled; the UseLiftingTable mode does not affect
        /// this.
        /// </summary>
        private bool CanExecuteCommandLiftingTable()
        {
            return VacuumFeedEnable;
        }

        /// <summary>
        /// Works like the lifting-table command, but the dialog edits the material type instead of
        /// the height. The workflow receives a FeedParams collection instead of three separate
        /// values.
        /// </summary>
        private void OnCommandRobotFeed()
        {
            if (!this.UseRobotFeed)
            {
                FeedSettings feedSettings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");
                
                // Only width, length, material type, thickness and plate count go through the
                // dialog; the height in the feed settings is left unchanged.
                var robotParam = new RobotParam() {
                                                    Width = feedSettings.Width,
                                                    Length = feedSettings.Length,
                                                    MaterialTyp = feedSettings.MaterialTyp,
                                                    Thickness = feedSettings.Thickness,
                                                    NumberOfPlates = feedSettings.NumberOfPlates
                                                   };

                if (RobotFeedDialogService.OpenDialog(robotParam))
                {

                    feedSettings.Width = robotParam.Width;
                    feedSettings.Length = robotParam.Length;
                    feedSettings.MaterialTyp  = robotParam.MaterialTyp;
                    feedSettings.Thickness = robotParam.Thickness;
                    feedSettings.NumberOfPlates = robotParam.NumberOfPlates;

                    SendNotificationMessage("SetFeedSettings", feedSettings);

                    // send Param to CCO, but only if client and service are there and the workflow is registered
                    if (WorkFlowService != null)
                    {
                        // Only feeder 0 is addressed, the same index that the wait-state checks
                        // below use.
                        const int feederNr = 0;
                        // Argument order is material type, length, width, thickness, plate count
                        // and feeder number. Length comes before width here, while the dialog
                        // lists width first.
                        var robotParams = new RobotFeedParam(feedSettings.MaterialTyp,
                            feedSettings.Length,
                            feedSettings.Width,
                            feedSettings.Thickness,
                            feedSettings.NumberOfPlates,
                            feederNr);

                        // A collection initializer wraps the single robot parameter set in a
                        // FeedParams.
                        var feedParams = new FeedParams {robotParams};
                        WorkFlowService.FeedSetParams(feedParams);
                    }
                }
            }
            else
            {
                if (_feedController == null
                    || Plaene == null || Plaene.PlanList == null || Plaene.PlanList.Count <= 0)
                    return;

                var viewIt = true;
                int neededPlates = Plaene.GetCountOfPlates(_currentPlanIndex, _planjumping, PlatesOnTable);
                if (PlatesOnPallet < neededPlates)
                {
                    if (MessageBoxService == null)
                        return;

                    viewIt = MessageBoxService.ShowMessageDialog(
                        new MessageDialogInfo
                        {
                            Title = Phrase2String.GetString("RobotFeedPage"),
                            Text = Phrase2String.GetString("FeedMaxPlatesReached").FormatWith(
                                                        neededPlates,
                                                        PlatesOnPallet,
                                                        Plaene.PlanList.Count),
                            Icon = System.Windows.MessageBoxImage.Exclamation,
                            AcceptButton = Phrase2String.GetString("ButtonOK"),
                            CancelButton = Phrase2String.GetString("ButtonCancel"),
                            DefaultResult = MessageDialogResult.Cancel
                        }) == MessageDialogResult.OK;
                }

                if (viewIt)
                {
                    // When _automaticTurnTableStatus is set, no new work item is queued, but the
                    // wait-state check below still runs. A feeder already waiting can therefore
                    // still be started.
                    if (!_automaticTurnTableStatus)
                    {
                        _feedController.AddWorkItem(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);
                    }
                    if (_feedController.WorkflowRunning.Value && _feedController.CurrentState(0) == LiftingTableObserver.StateWaitForUIParam)
                    {
                        _feedController.WaitForFeed(0);
                        CanVacuumFeedProcessed = false;
                    }
                }
            }
        }

        private bool CanExecuteCommandRobotFeed()
        {
            return VacuumFeedEnable;
        }

        /// <summary>
        /// Has no dialog and no plate-count warning. It needs multi feed switched on, a controller
        /// and at least one plan, and otherwise returns without effect.
        /// </summary>
        private void OnCommandMultiFeed()
        {
            if (!this.UseMultiFeed || _feedController == null
                || Plaene == null || Plaene.PlanList == null || Plaene.PlanList.Count <= 0)
                return;

            _feedController.AddWorkItem(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);

            // We must force a refresh of the property, such that our STA thread always gets the no of
            // available plates. The set command will refresh the FrameWire.
            DispatcherHelper.CheckBeginInvokeOnUI(() => {OnPropertyChanged(nameof(Params));});

            if (_feedController.WorkflowRunning.Value && _feedController.CurrentState(0) == LiftingTableObserver.StateWaitForUIParam)
            {
                _feedController.WaitForFeed(0);
                CanVacuumFeedProcessed = false;
            }
        }

        private bool CanExecuteCommandMultiFeed()
        {
            // Unlike the two other feed commands, this one also requires UseMultiFeed, so the
            // button is disabled as well as ignored when multi feed is off.
            return VacuumFeedEnable && UseMultiFeed;
        }

        /// <summary>
        /// Sends the "activate" command with the CoWin data path over the mailslot IPC. It does
        /// this only when MailslotEnable is set in the communication configs and otherwise does
        /// nothing.
        /// </summary>
        private void OnCommandOptimization()
        {
            var communicationConfigs = this.SendNotificationMessageAction<CommunicationConfigs>("GetCommunication");
            var path = this.SendNotificationMessageAction<string>("GetPathCoWinData");
            

            //START..................................CowinSawOptimizationMailslot
            if (communicationConfigs.MailslotEnable)
            {
                // On success, the same text goes to the page output and to the info log. On
                // failure, COIPC.LastErrorMessage goes to the error log and the user sees a
                // dialog.
                if (COIPC.Send("activate", path))
                {
                    var message = "Command '{0} {1}' is sent to COWIN".FormatWith("activate", path);
                    SendOutputMessage(message);
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write(message);
                }
                else
                {
                    var error = "Error sending IPC command: {0} {1}".FormatWith("activate", path);
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write(error, COIPC.LastErrorMessage);

                    // The service is looked up through ApplicationServices, not the
                    // MessageBoxService property. If none is registered, the failure is only
                    // logged.
                    var service = ApplicationServices.GetService<IMessageBoxService>();
                    if (service == null)
                        return;
                    // The error dialog has only an accept button, so the result is not used.
                    service.ShowMessageDialog(new MessageDialogInfo()
                    {
                        Title = Phrase2String.GetString("MailslotErrorTitle"),
                        Text = error,
                        Icon = System.Windows.MessageBoxImage.Exclamation,
                        AcceptButton = Phrase2String.GetString("ButtonYes"),
                        DefaultResult = MessageDialogResult.Yes
                    });
                }
            }
            //END..................................CowinSawOptimizationMailslot
        }

        /// <summary>
        /// The optimization command is always enabled; the mailslot setting is checked only when it
        /// runs.
        /// </summary>
        private bool CanExecuteCommandOptimization()
        {
            return true;
        }

        #endregion





        #region TopbarActionRegion

        /// <summary>
        /// The scanner dialog starts with an empty file name. After it is accepted, an existing
        /// file is loaded and a missing one is reported with its name. Cancelling does nothing.
        /// </summary>
        private void OnCommandScanner()
        {
            var scannerParam = new ScannerParam() {Filename = ""};
            if (ScannerDialogService.OpenDialog(scannerParam))
            {
                string filename = scannerParam.Filename;
                if (FileAccess.FileExists(filename))
                {

                    LoadFile(filename);
                }
                else
                {
                    MessageBoxServiceDialog(filename);
                }
            }
        }

        /// <summary>
        /// Scanning is blocked while a workflow is in process, so a new file cannot replace the
        /// plan during processing.
        /// </summary>
        private bool CanExecuteCommandScanner() { return !WorkFlowService.WorkflowInProcess(); }

        #endregion





        #region Demo Control

        /// <summary>
        /// Runs after AutomaticDemoMode has been switched. Switching it on turns on DemoMode, locks
        /// the material, moves the slider to the simulated cutting measure and starts a 100 ms
        /// timer. Switching it off stops the timer and writes the saved slider value and lock state
        /// back to the workflow.
        /// </summary>
        private void OnAutomaticDemoCommand()
        {
            if (this.AutomaticDemoMode)
            {
                this.DemoMode = true;
                // The lock state is read before it is forced to true; otherwise the restore in the
                // else branch would put back true instead of the user's setting.
                _actLockMaterialStatus = (bool)WorkFlowService.GetPropertyValue( WorkflowBaseVars.LockMaterial) ;
                // don't allow manual move motor in demomode
                WorkFlowService.SetPropertyValue( WorkflowBaseVars.LockMaterial, true);

                double simValue = Plaene.SimulatedCuttingMeasure(_currentPlanIndex);
                WorkFlowService.TimerMoveSlider(simValue);

                // save actual values
                _actRealMaterialSliderValue = CurrentValue;

                // Removing the handler before adding it keeps exactly one subscription, however
                // often automatic demo is switched on.
                _timer.Elapsed -= AutomaticDemoTimerOnElapsed;
                _timer.Elapsed += AutomaticDemoTimerOnElapsed;
                // At 100 ms the timer fires about ten times a second. Each tick that passes the
                // checks in AutomaticDemoTimerOnElapsed queues one SimulateSawBlade call.
                _timer.Interval = 100;
                _timerRuns = true;
                _timer.Start();
            }
            else
            {
                // The timer is stopped before the saved values are restored, so a tick fired later
                // is also dropped by the AutomaticDemoMode check in its handler.
                _timer.Stop();
                _timerRuns = false;
                CurrentValue = _actRealMaterialSliderValue;
                WorkFlowService.SetPropertyValue(WorkflowBaseVars.LockMaterial, _actLockMaterialStatus);
                WorkFlowService.SetPropertyValue(WorkflowBaseVars.CurrentValue, _actRealMaterialSliderValue);
                this.DemoMode = false;
            }

            SetPageHeader();
        }

        // SimulateSaw Control

        private void AutomaticDemoTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // A tick is skipped while the slider or saw carriage is moving, while the restart
            // delay timer is running, or once automatic demo is off, so simulation steps never
            // overlap.
            if (OnMovingSlider || OnMovingSawCarriageWagon || _restartDelayTimerRuns || !AutomaticDemoMode)
                return;
            // Event wird in diesem eigenen Thread ausgeführt, damit timer.stop() in sich selbst gefahrlos funktioniert
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(SimulateSawBlade), null);
        }

        /// <summary>
        /// Manual demo can be switched on only while FileOk is true.
        /// </summary>
        private bool OnCanExecuteCommandDemo()
        {
            return FileOk;
        }

        /// <summary>
        /// Ignored while the slider is moving. Switching demo on saves the saw carriage axis, the
        /// lock state and the slider value, locks the material and moves the slider to the
        /// simulated cutting measure. Switching it off restores these in the workflow and also ends
        /// automatic demo.
        /// </summary>
        private void OnCommandDemo()
        {
            if (OnMovingSlider)
                return;

            if (this.DemoMode)
            {
                _actRealSawCarriageWagonValue = (double)WorkFlowService.GetPropertyValue( WorkflowBaseVars.SawCarriageAxis);
                _actLockMaterialStatus = (bool )WorkFlowService.GetPropertyValue( WorkflowBaseVars.LockMaterial);
                // don't allow manual move motor in demomode

                WorkFlowService.SetPropertyValue( WorkflowBaseVars.LockMaterial, true);
                // With no plans loaded, a fixed fallback measure is used instead of the plan's
                // simulated cutting measure.
                double simValue = Plaene != null ? Plaene.SimulatedCuttingMeasure(_currentPlanIndex) : 1146.3;
                WorkFlowService.TimerMoveSlider(simValue);

                // save actual values
                _actRealMaterialSliderValue = CurrentValue;
            }
            else
            {
                // Restores the carriage axis and lock state saved when demo mode was switched on.
                // If demo was never switched on in this session, the fields still hold their
                // defaults.
                WorkFlowService.SetPropertyValue( WorkflowBaseVars.SawCarriageAxis, _actRealSawCarriageWagonValue);
                CurrentValue = _actRealMaterialSliderValue;
                WorkFlowService.SetPropertyValue( WorkflowBaseVars.LockMaterial, _actLockMaterialStatus);
                WorkFlowService.SetPropertyValue( WorkflowBaseVars.CurrentValue, _actRealMaterialSliderValue);

                // Leaving manual demo also clears AutomaticDemoMode and stops the timer, so no
                // automatic step runs after demo ends.
                AutomaticDemoMode = false;
                _timer.Stop();
            }
            SetPageHeader();
        }

        /// <summary>
        /// The command that switches demo off uses the same FileOk condition as the one that
        /// switches it on.
        /// </summary>
        private bool OnCanExecuteCommandDemoOff()
        {
            return FileOk;
        }

        #endregion TopbarActionRegion


        #region timer Control

        /// <summary>
        /// Timer ticks arrive on a thread-pool thread. BeginInvoke queues OnSimulateCutCommand on
        /// the UI thread without waiting, so the tick handler returns at once.
        /// </summary>
        private void TimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // Event wird in diesem eigenen Thread ausgeführt, damit timer.stop() in sich selbst gefahrlos funktioniert
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(OnSimulateCutCommand), null);
        }

        #endregion

        #region GraphicalDraw Control

        /// <summary>
        /// Gives every clamp drawing the same animated height, _clampLength. A clamp shows the
        /// clamps border colour while _lockMaterialActive is set and dark red otherwise, so clamp
        /// colour tracks the material lock.
        /// </summary>
        private void MoveClamps()
        {
            int hActual = _clampLength;
            foreach (var item in _dpvmClamps)
            {
                item.HeightAnimate = hActual;
                item.BackgroundAnimate = _lockMaterialActive
                    ? Clr.ClampsBorderClr
                    : System.Windows.Media.Colors.DarkRed;
            }
        }

        /// <summary>
        /// Rebuilds the slider rectangle and its clamp drawings from CurrentValue, using a scale of
        /// 0.1 drawing units per value unit. Only the slider and clamp lists are cleared here;
        /// _dpvmDetail is cleared by DrawTable.
        /// </summary>
        private void DrawMaterialSlider()
        {
            _dpvmMaterialSlider.Clear();

            // draw material rectangle as slider
            DrawingPropertiesViewModel dpvmActSlider = CreateDrawing(
                TableZeroX + 10,
                TableZeroY + (TableLengthY - 40 - CurrentValue * 0.1),
                TableLengthX - 10,
                (TableLengthY - (TableLengthY - 40)),
                new System.Windows.Media.SolidColorBrush(Clr.MatSliderBgClr),
                System.Windows.Media.Colors.Black,
                1);
            // The slider is 40 units high whatever CurrentValue is. For example, with TableLengthY
            // 300 and CurrentValue 1000, its top is TableZeroY + 300 - 40 - 100 = TableZeroY +
            // 160.
            _dpvmMaterialSlider.Add(dpvmActSlider);
            _dpvmDetail.Add(dpvmActSlider);

            // The clamp list is emptied before refilling, so MoveClamps only touches the clamps of
            // this slider.
            _dpvmClamps.Clear();

            // draw 4 clamps on the material slider
            _clampY = TableZeroY + TableLengthY - 10 - CurrentValue * 0.1;
            // _clampY is 30 units below the slider's top edge, and it moves with CurrentValue in
            // the same way.
            double h = _clampLength;
            Func<int, int> calcClampFunc = CalcClamp;
            // Each configured clamp position is mapped to a drawing x by CalcClamp, and results of
            // 0 or less are dropped. The clamps are drawn 3 units right of that x, with width and
            // height scaled by 0.1.
            var query = from c in _clamp select calcClampFunc(c) into x where x > 0 select x;
            // ToList builds all clamp drawings first. ForEach then marks each one as not
            // selectable, gives it a 1.5 animation time and adds it to the detail, slider and
            // clamp lists.
            query.Select(item => CreateDrawing(item + 3, _clampY, _clampWidth * 0.1, h * 0.1,
                                            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkRed),
                                            System.Windows.Media.Colors.DarkRed, 0)).ToList().ForEach(dvm =>
                                                {
                                                    dvm.IsSelectable = false;
                                                    dvm.AnimationTime = 1.5d;
                                                    _dpvmDetail.Add(dvm);
                                                    _dpvmMaterialSlider.Add(dvm);
                                                    _dpvmClamps.Add(dvm);
                                                });

            // Sets the final height and colour through the animated properties, after the clamps
            // have been created with their scaled height.
            MoveClamps();
        }

        /// <summary>
        /// Scales a clamp position along the table by TableLengthX / _cuttingLengthMax. Only a
        /// positive result is shifted by TableZeroX, so a clamp at 0 stays 0 and is dropped by
        /// DrawMaterialSlider. Example: TableLengthX 500, _cuttingLengthMax 5000 and clamp 1200
        /// give 120, and with TableZeroX 50 the result is 170.
        /// </summary>
        private int CalcClamp(int clamp)
        {
            // The double cast keeps the division from becoming integer division, which would round
            // the factor down to 0 when the table is shorter than the cutting length.
            var factor = (double)TableLengthX / _cuttingLengthMax;
            double tableZeroX = TableZeroX;
            double pos = factor * clamp;
            if (pos > 0)
                pos += tableZeroX;
            // The cast truncates toward zero, so fractional drawing positions lose their decimals.
            return (int)pos;
        }

        /// <summary>
        /// Clears the detail and machine collections and refills them with fixed table shapes
        /// placed from TableZeroX, TableZeroY, TableLengthX and TableLengthY. Table items enabled
        /// in the table configuration are then added on top. Every other drawing list added to
        /// _dpvmDetail has to be rebuilt after this call.
        /// </summary>
        private void DrawTable()
        {
            #region detail


            _dpvmDetail.Clear();
            _dpvmMachine.Clear();

            // draw stepsks
            DrawingPropertiesViewModel dpvmOben;
            // Places a shape every 40 units from x = 40, stopping at the table width or after 12
            // shapes, whichever comes first. Example: TableLengthX 300 gives 7 shapes (40 to 280),
            // and TableLengthX 1000 gives 12 (40 to 480).
            for (int i = 40, j = 0; i < TableLengthX && j < 12; i = i + 40, j++)
            {
                dpvmOben = CreateDrawing(
                    TableZeroX + i,
                    TableZeroY - 5,
                    15,
                    TableLengthY - 25,
                    new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                    System.Windows.Media.Colors.White,
                    5);
                _dpvmDetail.Add(dpvmOben);
                _dpvmMachine.Add(dpvmOben);
                _detaildrawCounter++;
            }

            // draw table clamps underside, situated in central (90mm) part
            dpvmOben = CreateDrawing(
                               TableZeroX,
                               TableZeroY + (TableLengthY - 30),
                               TableLengthX,
                               5,
                               new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                               System.Windows.Media.Colors.White,
                               0);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // Uses the same 40-unit spacing and 12-shape limit as the first loop, drawing narrower
            // dim-gray bars 5 units further right.
            for (int i = 40, j = 0; i < TableLengthX && j < 12; i = i + 40, j++)
            {
                dpvmOben = CreateDrawing(
                    TableZeroX + i + 5,
                    TableZeroY,
                    5,
                    TableLengthY - 25,
                    new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DimGray),
                    System.Windows.Media.Colors.DimGray,
                    0);
                _dpvmDetail.Add(dpvmOben);
                _dpvmMachine.Add(dpvmOben);
                _detaildrawCounter++;
            }

            // draw table base plate, situated in central (90mm) part
            dpvmOben = CreateDrawing(
                TableZeroX - 20,
                TableZeroY + TableLengthY + 25,
                TableLengthX + 50,
                250,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side frame left
            dpvmOben = CreateDrawing(
                TableZeroX - 5,
                TableZeroY - 5,
                20,
                TableLengthY + 160,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);

            // draw table side wheelhub left
            dpvmOben = CreateDrawing(
                TableZeroX - 110,
                TableZeroY + (TableLengthY - 55),
                110,
                100,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side frame right
            dpvmOben = CreateDrawing(
                TableZeroX + TableLengthX - 5,
                TableZeroY - 5,
                20,
                TableLengthY,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);

            // draw table side left
            dpvmOben = CreateDrawing(
                TableZeroX,
                TableZeroY,
                10,
                TableLengthY + 150,
                new System.Windows.Media.SolidColorBrush(Clr.TableSideBgClr),
                System.Windows.Media.Colors.Black,
                1);
            _dpvmMachine.Add(dpvmOben);
            _dpvmDetail.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side wheelhub right
            dpvmOben = CreateDrawing(
                TableZeroX + TableLengthX + 9,
                TableZeroY + (TableLengthY - 55),
                110,
                100,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side right
            dpvmOben = CreateDrawing(
                TableZeroX + TableLengthX,
                TableZeroY,
                10,
                TableLengthY + 25,
                new System.Windows.Media.SolidColorBrush(Clr.TableSideBgClr),
                System.Windows.Media.Colors.Black,
                1);
            _dpvmMachine.Add(dpvmOben);
            _dpvmDetail.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side wheelhub left
            dpvmOben = CreateDrawing(
                TableZeroX - 104,
                TableZeroY + (TableLengthY - 50),
                105,
                90,
                new System.Windows.Media.SolidColorBrush(Clr.TableSideBgClr),
                System.Windows.Media.Colors.Black,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table side wheelhub right
            dpvmOben = CreateDrawing(
                TableZeroX + TableLengthX + 9,
                TableZeroY + (TableLengthY - 50),
                105,
                90,
                new System.Windows.Media.SolidColorBrush(Clr.TableSideBgClr),
                System.Windows.Media.Colors.Black,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table central
            dpvmOben = CreateDrawing(
                TableZeroX + 10,
                TableZeroY + (TableLengthY - 25),
                TableLengthX - 10,
                50,
                new System.Windows.Media.SolidColorBrush(Clr.TableCentralBgClr),
                System.Windows.Media.Colors.Black,
                1);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;

            // draw table central underside
            dpvmOben = CreateDrawing(
                TableZeroX + 11,
                TableZeroY + TableLengthY + 25,
                TableLengthX - 11,
                250,
                new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White),
                System.Windows.Media.Colors.White,
                0);
            _dpvmDetail.Add(dpvmOben);
            _dpvmMachine.Add(dpvmOben);
            _detaildrawCounter++;
            #endregion

            // Table items use the same 0.1 scale as the slider. For example, Position 1500 and
            // Width 400 draw a 40-unit-wide bar at TableZeroX + 150. A null configuration or item
            // list adds no bars, and disabled items are skipped.
            var machineConfig = SendNotificationMessageAction<TableConfigs>("GetTableData");
            if (machineConfig != null && machineConfig.TableItems != null)
            {
                foreach (var tableItem in machineConfig.TableItems)
                {
                    if (tableItem.Enable)
                    {
                        dpvmOben = CreateDrawing(
                        TableZeroX + (tableItem.Position / 10d),
                        TableZeroY + TableLengthY + 25,
                        (tableItem.Width / 10d),
                        180, _hovercraftBrush, Clr.TableHovercraftBorderClr, 0);
                        _dpvmMachine.Add(dpvmOben);
                        _dpvmDetail.Add(dpvmOben);
                        _detaildrawCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a grey board with a white text background, as a text element for the second plan
        /// and as a rectangle for the first. The drawing is added to _dpvmDetail and to the list of
        /// the matching plan.
        /// </summary>
        void CreateDetailBoardDpvm(double width, double height, double x0, double y0, Guid g,  bool secondPlan = false)
        {
            DrawingPropertiesViewModel dpvm;
            if (secondPlan)
                dpvm = CreateTextElement(width, height, x0, y0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray),
                    "Board", "Platte", "detail", g);
            else
                dpvm = CreateRectangleElement(width, height, x0, y0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray),
                    "Board", "Platte", "detail", g);
            dpvm.TextBackground = new System.Windows.Media.SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
            // A one-way binding to this view model's ShowSizer keeps the board's sizer visibility
            // in step without redrawing.
            var showSizer = new System.Windows.Data.Binding
            {
                Mode = System.Windows.Data.BindingMode.OneWay,
                Source = this,
                Path = new System.Windows.PropertyPath(nameof(ShowSizer))
            };
            System.Windows.Data.BindingOperations.SetBinding(dpvm, DrawingPropertiesViewModel.ShowSizerProperty, showSizer);

            _dpvmDetail.Add(dpvm);
            if (secondPlan)
                _dpvmSecondDetailPlan.Add(dpvm);
            else
                _dpvmFirstDetailPlan.Add(dpvm);
        }

        /// <summary>
        /// Draws the two trim strips of a board. The crosswise strip spans the full board length
        /// with height trimCrosswise, and the lengthwise strip spans the full board width with
        /// width trimAlong. A strip whose size is 0 or less is created but never added.
        /// </summary>
        void CreateDetailTrimMeasureDpvm(double boardlength, double boardwidth, double trimAlong, double trimCrosswise, double x0, double y0, bool secondPlan = false)
        {
            DrawingPropertiesViewModel dpvm;
            // The crosswise strip goes at the top edge y0 only when the remaining piece goes back
            // and robot feed status is off. Otherwise it goes at the bottom: with boardwidth 2070
            // and trimCrosswise 10 it starts at y0 + 2060.
            if (SendNotificationMessageAction<bool>("GetCutPlansRemainingPieceBack") && !RobotFeedStatusEnable)
            {
                dpvm = CreateTextElement(boardlength, trimCrosswise, x0, y0, ColorsDefinition.Instance.EmeraldBrush,
                    "", "Besäumfläche", "detail", Guid.NewGuid());
            }
            else
            {
                dpvm = CreateTextElement(boardlength, trimCrosswise, x0, y0 + boardwidth - trimCrosswise,
                    ColorsDefinition.Instance.EmeraldBrush,
                    "", "Besäumfläche", "detail", Guid.NewGuid());
            }
            dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
            if (trimCrosswise > 0)
            {
                _dpvmDetail.Add(dpvm);
                if (secondPlan)
                    _dpvmSecondDetailPlan.Add(dpvm);
                else
                    _dpvmFirstDetailPlan.Add(dpvm);
            }

            // The lengthwise strip always starts at the board origin.
            dpvm = CreateTextElement(trimAlong, boardwidth, x0, y0, ColorsDefinition.Instance.EmeraldBrush,
                    "", "Besäumfläche", "detail", Guid.NewGuid());
            dpvm.Stroke = ColorsDefinition.Instance.EmeraldBrush;
            if (trimAlong > 0)
            {
                _dpvmDetail.Add(dpvm);
                if (secondPlan)
                    _dpvmSecondDetailPlan.Add(dpvm);
                else
                    _dpvmFirstDetailPlan.Add(dpvm);
            }
        }

        /// <summary>
        /// Draws one part at its plan position offset by x0 and y0, named by its Bezeichnung and
        /// keyed by its first guid. The result is always added to _dpvmFirstDetailPlan, never to
        /// the second plan.
        /// </summary>
        void CreateDetailComponent(IRechteck r, double x0, double y0, double trimmeasurex = 0, double trimmeasurey = 0)
        {
            double x1 = r.X + x0;
            double y1 = r.Y + y0;
            double l = r.Laenge;
            double w = r.Breite;
            DrawingPropertiesViewModel dpvm;

            // Parts of type MA319, MA419, MA619 or MA419Q use the RestElement brushes.
            // Abgearbeitet alone chooses between the finished and on-machine brush, and texture is
            // ignored.
            if ((r is MA319 || r is MA419 || r is MA619 || r is MA419Q) && r.Abgearbeitet)
            {
                dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.RestElementFinishedBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else if (r is MA319 || r is MA419 || r is MA619 || r is MA419Q)
            {
                dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.RestElementOnMachineBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }
            else
            {
                // Other parts are checked in order: finished without texture, without texture,
                // finished horizontal grain, finished vertical grain, and horizontal grain. The
                // last branch takes every case left over, including vertical grain not yet
                // finished.
                if (r.Abgearbeitet && r.Texture == TextureType.NoTexture)
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementFinishedBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                else if (r.Texture == TextureType.NoTexture)
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementOnMachineBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                else if (r.Abgearbeitet && r.Texture == TextureType.HorizontalGrain)
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementHorizontalGrainFinishedBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                else if (r.Abgearbeitet && r.Texture == TextureType.VerticalGrain)
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementVerticalGrainFinishedBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                else if(r.Texture == TextureType.HorizontalGrain)
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementHorizontalGrainOnMachineBrush, "", r.Bezeichnung, "detail", r.guid[0]);
                else
                    dpvm = CreateTextElement(l, w, x1, y1, _backgroundColors.ElementVerticalGrainOnMachineBrush, "", r.Bezeichnung, "detail", r.guid[0]);
            }

            _dpvmDetail.Add(dpvm);
            _dpvmFirstDetailPlan.Add(dpvm);
        }
        #endregion GraphicalDraw Control
    }
}
