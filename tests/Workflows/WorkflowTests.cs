using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BR.AN.PviServices;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.BusinessLogic.WorkFlow;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.Driver.PviCommunication;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.UIConfiguration;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Workflows
{
    /// <summary>
    /// The cutting workflows over the driver as the program joins them: the driver composed by MEF and
    /// connected with the connection settings to the PVI stand-in's PLC, each workflow run the way
    /// WorkFlowService runs a command (Start, Do, End, then disposed). The PLC records every command
    /// written to it ("page:command values", trailing zero values left out) and reports a finished cut
    /// after each command that starts one.
    /// WorkFlowService itself cannot run here: it posts every view model update from its workflow
    /// thread and the PVI events through the UI dispatcher (Dispatcher.BeginInvoke), which Mono's
    /// WindowsBase does not implement. The workflows run on the thread that owns the dispatcher, and
    /// the test takes each item they show on the page ("NotifyUiWorkflow") the way a page does.
    /// </summary>
    [Collection("ApplicationServices")]
    public class WorkflowTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private static readonly Regex CommandSlot = new Regex(@"^(PCzurSPS\.Befehl\[\d+\])\.was$");

        private readonly ICommunicationService _driver;
        private readonly List<string> _commands = new List<string>();
        private readonly List<CutMode> _shown = new List<CutMode>();
        private uint[] _cutStarts = new uint[0];

        public WorkflowTests()
        {
            PlcImage.Reset();
            // As in the driver tests: the PLC answers the connect later than the driver subscribes.
            PlcImage.EventDelay = TimeSpan.FromMilliseconds(500);
            var container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(CommunicationService).Assembly),
                new AssemblyCatalog(typeof(HWConfigurationService).Assembly)));
            ApplicationServices.Initialize(container);
            _driver = container.GetExportedValue<ICommunicationService>();

            // This machine's PLC (the stand-in) on the port of the connection settings.
            var settings = new ConnectionSettings { IPAddress = "127.0.0.1" };
            using (var connected = new ManualResetEventSlim())
            {
                _driver.ConnectionEvent += (s, e) =>
                {
                    if (DataEventArgs<bool>.GetData(e))
                        connected.Set();
                };
                _driver.ConnectService((short)settings.Port, settings.IPAddress, settings.WaitPingTime, settings.ReadRefreshTime,
                    settings.EventNotification, settings.WriteRefreshTime, settings.CheckValueWritten, settings.WriteCommandBlock,
                    "", settings.WaitTimeout);
                Assert.True(connected.Wait(Wait), "the driver did not connect");
            }
            PlcImage.EventDelay = TimeSpan.FromMilliseconds(20);
            PlcImage.Write(Plc(PviBaseVars.CurrentValue), 2000.0);
            PlcImage.Written += OnPlcWritten;
            Messenger.Default.Register<NotificationMessage<BaseItem>>(this, OnShown);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
            PlcImage.Written -= OnPlcWritten;
            _driver.DisconnectService();
            PlcImage.Reset();
        }

        private static string Plc(PviBaseDefinition variable)
        {
            return "SPSzumPC." + variable;
        }

        /// <summary>
        /// Runs the command; the PLC finishes a cut after each of the commands in cutStarts (0: at
        /// once) and clears its flags when the start is acknowledged (17).
        /// </summary>
        private string[] Run(Func<ICommunicationService, BaseWorkflow> create, BaseWorkflowCommand command, params uint[] cutStarts)
        {
            // Lets the PLC's current value reach the driver first.
            Thread.Sleep(100);
            lock (_commands)
            {
                _commands.Clear();
                _cutStarts = cutStarts;
            }
            _shown.Clear();
            Exception failure = null;
            var ui = new Thread(() =>
            {
                try
                {
                    DispatcherHelper.Reset();
                    DispatcherHelper.Initialize();
                    using (var workflow = create(_driver))
                    {
                        if (cutStarts.Contains(0u))
                            ReportCut(true);
                        workflow.Start(command);
                        workflow.Do();
                        workflow.End();
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }) { IsBackground = true, Name = "UI" };
            ui.Start();
            Assert.True(ui.Join(Wait), "the workflow did not end");
            Assert.Null(failure);
            lock (_commands)
            {
                return _commands.ToArray();
            }
        }

        /// <summary>
        /// What the page sees of an item, then the signal that lets the workflow go on.
        /// </summary>
        private void OnShown(NotificationMessage<BaseItem> msg)
        {
            _shown.Add(msg.Content.CutMode);
            msg.Content.Sync?.Set();
        }

        private static void ReportCut(bool finished)
        {
            PlcImage.Write(Plc(PviBaseVars.CuttingFinished), finished);
            PlcImage.Write(Plc(PviBaseVars.StartCutting), finished);
        }

        private void OnPlcWritten(IList<string> paths)
        {
            foreach (var slot in paths.Select(p => CommandSlot.Match(p)).Where(m => m.Success).Select(m => m.Groups[1].Value))
            {
                var command = (uint)PlcImage.Read(slot + ".was");
                var values = Enumerable.Range(0, 6).Select(i => (double)PlcImage.Read(slot + ".Sollwert[" + i + "]")).ToList();
                while (values.Count > 0 && values[values.Count - 1] == 0)
                    values.RemoveAt(values.Count - 1);
                bool cutStart;
                lock (_commands)
                {
                    _commands.Add(string.Join(" ", new[] { PlcImage.Read(slot + ".SeiteNr") + ":" + command }
                        .Concat(values.Select(v => v.ToString(CultureInfo.InvariantCulture)))));
                    cutStart = _cutStarts.Contains(command);
                }
                if (command == 17 || cutStart)
                    ReportCut(cutStart);
            }
        }

        [Fact]
        public void SingleCutMovesToTheLeftOverMeasure()
        {
            var commands = Run(d => new SingleCutWorkflow(d), new SingleCutWorkflowCommand(false, 1200, 800, 4, 0, false, 0, 300, WorkflowBaseVars.StartCutting));

            Assert.Equal(new[] { "3:17 -1", "3:101 1200" }, commands);
        }

        [Fact]
        public void MiterCutAcknowledgesTheFinishedCut()
        {
            var commands = Run(d => new MiterCutWorkflow(d), new MiterCutWorkflowCommand(true, 0, 450, 4, 0, false, 0, 300, WorkflowBaseVars.CuttingActive), 0);

            Assert.Equal(new[] { "8:22 1", "8:17 -1" }, commands);
        }

        [Fact]
        public void FormatCutsEachLengthFromThePreviousCut()
        {
            var items = new Items { new CutItem(300, null), new CutItem(500, null) };

            var commands = Run(d => new FormatCuttingWorkflow(d), new FormatCuttingWorkflowCommand(0, items, 4, 0, false, 0, 300, WorkflowBaseVars.StartCutting), 103);

            Assert.Equal(new[]
            {
                "5:17 -1",
                "5:50 4", "5:103 1696", "5:201 -1", "5:17 -1",
                "5:50 4", "5:103 1192", "5:201 -1", "5:17 -1",
                "5:3 -1"
            }, commands);
            // The format page counts each cut that it is told of under these names.
            Assert.Equal(2, _shown.Count(m => m == CutMode.RemainderMeasureCut || m == CutMode.RemainderCut));
        }

        [Fact]
        public void StripCutsFromTheAbsoluteMeasure()
        {
            var items = new Items { new AbsoluteItem(1500, null), new CutItem(300, null) };

            var commands = Run(d => new StripeCuttingWorkflow(d), new StripeCuttingWorkflowCommand(0, items, 4, 0, false, 0, 300, WorkflowBaseVars.StartCutting), 102);

            Assert.Equal(new[]
            {
                "4:17 -1",
                "4:102 1500 1", "4:201 -1", "4:17 -1",
                "4:102 1196", "4:201 -1", "4:17 -1",
                "4:103 -1"
            }, commands);
            // The strip page counts a strip cut and turns it green on Cutting.
            Assert.Equal(2, _shown.Count(m => m == CutMode.Cutting));
        }

        [Fact]
        public void AWorkflowTakesTheCutHeightResolutionTheMachineReports()
        {
            // The machine holds the resolution as a Double; each change reaches the running workflow.
            PlcImage.Write(Plc(PviBaseVars.DigitsPerResolution), 12.5);

            using (new RabbetCuttingWorkflow(_driver))
            {
                Assert.Null(Record.Exception(() => _driver.ReadAndUpdateObservers(new[] { PviBaseVars.DigitsPerResolution }, true)));
            }
        }

        [Fact]
        public void TheAxisPositionOfTheMaterialSliderKeepsToItsOwnProperty()
        {
            var viewModel = new WorkFlowViewModel();
            viewModel.SetPropertyValue(WorkflowBaseVars.CurrentValue, 1200.0);

            viewModel.SetPropertyValue(WorkflowBaseVars.AcoposCurrentValue, 1250.5);

            Assert.Equal(1200.0, viewModel.CurrentValue);
            Assert.Equal(1250.5, viewModel.GetPropertyValue(WorkflowBaseVars.AcoposCurrentValue));
        }

        [Fact]
        public void EachEngineRunAddsOnlyItsOwnTimeToMaintenanceAndWorkingHours()
        {
            var maintenance = new MaintenanceDataCollection();
            maintenance.Init();
            var statistics = new StatisticDataCollection();
            statistics.Init();
            // The maintenance and statistic view models answer the service with the stored collections.
            Messenger.Default.Register<NotificationMessageAction<MaintenanceDataCollection>>(this, m => m.Execute(maintenance), true);
            Messenger.Default.Register<NotificationMessageAction<StatisticDataCollection>>(this, m => m.Execute(statistics), true);
            var service = new WorkFlowService(null, null);

            for (var run = 0; run < 2; run++)
            {
                service.EngineHour = true;
                Thread.Sleep(1200);
                service.EngineHour = false;
            }

            Assert.Equal(2, maintenance.GetData(MaintenancePropertyName.CleanMachineBody).NextMaintenance);
            Assert.Equal(2000, statistics.GetData(StatisticPropertyName.WorkingHours).ActualMeasure);
        }

        [Fact]
        public void RabbetStepsBackByTheBladeWidthLessTheOverlap()
        {
            var items = new Items { new RabbetItem(7, 5, null) };

            var commands = Run(d => new RabbetCuttingWorkflow(d), new RabbetCuttingWorkflowCommand(0, items, 4, 0, false, 0, 300, 1, WorkflowBaseVars.StartCutting, 0, 562, 750), 104);

            Assert.Equal(new[]
            {
                "6:17 -1",
                "6:50 4", "6:104 1996 -1 5", "6:201 -1", "6:17 -1", "6:202",
                "6:50 4", "6:104 1993 -1 5", "6:201 -1", "6:17 -1", "6:202",
                "6:3 -1"
            }, commands);
        }

        [Fact]
        public void RabbetMarksTheLastItemFinishedAndPutsTheFirstBackToWaiting()
        {
            var items = new Items { new RabbetItem(7, 5, null), new RabbetItem(9, 5, null) };

            Run(d => new RabbetCuttingWorkflow(d), new RabbetCuttingWorkflowCommand(0, items, 4, 0, false, 0, 300, 1, WorkflowBaseVars.StartCutting, 0, 562, 750), 104);

            Assert.Equal(new[] { CutMode.IdleWaiting, CutMode.FinishedCut }, items.Select(i => i.CutMode).ToArray());
        }

        [Fact]
        public void CutoutsSendTheCutoutsAndTheSawbladeDiameter()
        {
            var first = new CutoutItem(800, 100, 300, CutoutMode.BeginOfPlate, null);
            var last = new CutoutItem(800, 500, 700, CutoutMode.EndOfPlate, null);

            var commands = Run(d => new CutoutsCuttingWorkflow(d), new CutoutsCuttingWorkflowCommand(0, new Items { first, last }, 4, 0, false, 0, 300, 0, WorkflowBaseVars.StartCutting, null, last),
                (uint)PLCCommands.Cutout);

            Assert.Equal(new[]
            {
                "9:17 -1",
                "9:101 0 1 800 100 300", "9:104 300", "9:201 -1", "9:17 -1",
                "9:101 1 2 800 500 700"
            }, commands);
            // The cut-outs page shows the cut-out being cut (LengthAxis), then counts it.
            Assert.Equal(new[] { CutMode.LengthAxis, CutMode.CutoutsNumberCountChange, CutMode.LastCut }, _shown.ToArray());
        }

        [Fact]
        public void PlanProcessSendsThePlateThenCutsAndEnds()
        {
            var items = new Items { new CutItem(500, null) { ContainsGoodPart = true } };

            var commands = Run(d => new PlanProcessCuttingWorkflow(d), new PlanProcessCuttingWorkflowCommand(0, items, 4, 0, false, 0, 300, WorkflowBaseVars.StartCutting,
                2070, 2800, 3000, EndType.Atmo), 101);

            Assert.Equal(new[]
            {
                "16:1", "16:208", "16:126 2800", "16:137 2800 2070", "16:119 1", "16:17 -1",
                "16:171", "16:101 1496 0 0 1", "16:125", "16:201 -1", "16:125 1", "16:17 -1", "16:125 -1",
                "16:3 1"
            }, commands);
        }
    }
}
