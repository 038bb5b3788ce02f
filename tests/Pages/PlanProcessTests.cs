/*
 * Checks the plan page's feed work items against a recording proxy for the workflow service and
 * against temporary folders. Plans builds plan lists from (rest, stack, place) tuples, and the
 * work items turn them into queued FeedParams. The tests drive the feed and cutting steps through
 * the Call methods in the order the page uses, then read what the proxy recorded. The controller
 * tests check how queued items start, how they are removed and how their stacks are reordered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.PlanProcessPage.ViewModel;
using Soldetia.Shared.Common;
using Xunit;
using Assert = Xunit.Assert;
using PlanBoard = Soldetia.PC7000.Model.PlanProcessModel.MA200;
using FileBoard = Soldetia.PC7000.Service.Components.MA200;

namespace Soldetia.Tests.Pages
{
    /// <summary>
    /// The plan processing page's feed work items: the plates they queue from plans and plan files,
    /// the one feed each feed cycle sends to the machine, and the plan file's way from the transfer
    /// folder to the working and finished folders.
    /// </summary>
    public class PlanProcessTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder name, so parallel tests never share plan files;
        /// only the file test actually creates it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "planprocess-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Most tests never create the folder, hence the existence check before the recursive
            // delete.
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The machine side of the work items: records each call to the workflow service.
        /// </summary>
        private sealed class Machine : RealProxy
        {
            public readonly List<string> Calls = new List<string>();
            public readonly List<FeedParam> Fed = new List<FeedParam>();

            public Machine() : base(typeof(IWorkFlowService)) { }

            public IWorkFlowService Service => (IWorkFlowService)GetTransparentProxy();

            /// <summary>
            /// Every interface call lands here. The method name is logged in call order, and
            /// FeedSetParams has its first argument copied into Fed, so tests can read which stacks
            /// went to the machine.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                if (call.MethodName == nameof(IWorkFlowService.FeedSetParams))
                    Fed.AddRange((FeedParams)call.Args[0]);
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                // A value-type result has to be an instance rather than null, so non-void value
                // returns get the type's default (false, 0). Void and reference returns get null.
                return new ReturnMessage(type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Every board has the same 2800 x 2070 size; only the rest count, stack height and place
        /// text vary per plan.
        /// </summary>
        private static Plaene Plans(params (int rest, int stack, string place)[] boards)
        {
            var plans = new Plaene();
            foreach (var b in boards)
                plans.AddPlan(new HauptPlan { Plattendaten = new PlanBoard { Reststueck = b.rest, Stapel = b.stack, Laenge = 2800, Breite = 2070, Bezeichnung1 = b.place } });
            return plans;
        }

        [Fact]
        public void RemainingBoardsOfThePlansAreQueuedStackByStack()
        {
            // Rest 0 on the second plan means it contributes no stacks, so the expected list holds
            // only the first and third plans.
            var plans = Plans((10, 4, "7"), (0, 4, "1"), (3, 4, "x"));

            // One board of the current plan's stack is already on the table.
            var all = new PlanWorkItem(plans, 0, true, 1, 2, false, null);
            var current = new PlanWorkItem(plans, 0, false, 0, 1, false, null);

            // With one board on the table, the first plan's 10 boards queue as 3, 4, 2 (9 in all)
            // instead of the 4, 4, 2 queued by the current-plan item. The third plan follows with
            // its 3 boards, and LeftOver falls to 0 on each plan's last stack.
            Assert.Equal(new[] { (3, 7, 2), (4, 2, 2), (2, 0, 2), (3, 0, 1) }, all.Params.Select(p => (p.StackCount, p.LeftOver, p.PlaceNr)));
            // Built with false, the item queues only the plan at index 0.
            Assert.Equal(new[] { 4, 4, 2 }, current.Params.Select(p => p.StackCount));
        }

        [Fact]
        public void MultiFeedQueuesOnlyTheBoardsThePlatesOnTheTableDoNotCover()
        {
            var plans = Plans((2, 4, ""));
            plans.Info = new MA000 { FileName = "job.may" };
            plans.PlanList[0].Techdaten = new MA220();

            // One of the two remaining boards already lies on the feed table.
            var item = new MultiFeedWorkItem(plans, 0, false, 1, null);

            // Rest 2 in a stack of 4 gives one stack of 2. The board already on the feed table
            // leaves a single stack of 1 with nothing left over.
            Assert.Equal((1, 0), item.Params.Select(p => (p.StackCount, p.LeftOver)).Single());
        }

        [Fact]
        public void FrontFeedIsFedAtPlaceZero()
        {
            var plans = Plans((10, 4, "2"));
            // The phase dialog writes the front feed as Einzug.
            var phase = plans.PlanList[0].Phasenparameter;
            // An enabled front feed in the phase parameters overrides the plan's place text "2",
            // so every queued stack goes to place 0.
            phase.Beschickungstyp.Value = (int)FeedTyp.Einzug;
            phase.Beschickungstyp.Enable = true;

            var item = new PlanWorkItem(plans, 0, false, 0, 2, false, null);

            Assert.All(item.Params, p => Assert.Equal(0, p.PlaceNr));
        }

        [Fact]
        public void EachFeedSendsTheNextStackAndACancelAbortsTheFeedButKeepsTheRest()
        {
            var machine = new Machine();
            // Rest 10 in stacks of 4 queues 4, 4, 2.
            var item = new PlanWorkItem(Plans((10, 4, "")), 0, false, 0, 1, false, machine.Service);

            // Wait, process and done make one complete feed; the second feed is cancelled after
            // processing and before it is done.
            item.CallWaitForFeed();
            item.CallProcessFeed();
            item.CallDoneFeed();
            item.CallWaitForFeed();
            item.CallProcessFeed();
            item.CancelFeed();

            // Each ProcessFeed sends one stack: LeftOver is 6 after the first and 2 after the
            // second.
            Assert.Equal(new[] { 6, 2 }, machine.Fed.Select(p => p.LeftOver));
            // The cancelled stack of 4 is not queued again; only the last stack of 2 stays.
            Assert.Equal(2, Assert.Single(item.Params).StackCount);
            Assert.Equal("VacuumFeedAbort", machine.Calls.Last());
            // After a cancel there is no feed in progress to finish, so DoneFeed throws.
            Assert.Throws<InvalidOperationException>(() => item.CallDoneFeed());
        }

        [Fact]
        public void TransferPlanFileGoesToWorkingWhenCuttingStartsAndToFinishedAfterItsLastPlan()
        {
            var transfer = Directory.CreateDirectory(Path.Combine(_dir, "transfer")).FullName;
            var working = Directory.CreateDirectory(Path.Combine(_dir, "working")).FullName;
            var finished = Directory.CreateDirectory(Path.Combine(_dir, "finished")).FullName;
            var file = Path.Combine(transfer, "job.may");
            File.WriteAllText(file, "plan");
            var machine = new Machine();
            // The string between the two boards is not a board row and produces no feed; only the
            // two FileBoard rows are sent.
            var rows = new object[] { new FileBoard { RemainingQuantity = 10, Stack = 4, Length = 2800, Width = 2070 }, "MA300",
                new FileBoard { RemainingQuantity = 5, Stack = 5, Length = 2800, Width = 2070 } };
            var item = new FileWorkItem(file, rows, 2, false, machine.Service, null, working, finished);

            item.CallWaitForFeed();
            item.CallProcessFeed();
            item.CallWaitForCutting();
            // Waiting for the cutting leaves the file in the transfer folder; it moves to working
            // only when the cutting is processed.
            Assert.True(File.Exists(file));
            item.CallProcessCutting();
            Assert.True(File.Exists(Path.Combine(working, "job.may")));
            item.CallDoneCutting();
            // The file stays in working after the first cutting because one board row is still
            // queued.
            Assert.True(File.Exists(Path.Combine(working, "job.may")));
            item.CallWaitForFeed();
            item.CallProcessFeed();
            item.CallWaitForCutting();
            item.CallProcessCutting();
            item.CallDoneCutting();

            // Each cycle sent one board row: its stack (4, then 5) and the count left over, all at
            // place 2.
            Assert.Equal(new[] { (4, 6, 2), (5, 0, 2) }, machine.Fed.Select(p => (p.StackCount, p.LeftOver, p.PlaceNr)));
            Assert.Equal(0, item.CountOfParams);
            Assert.False(File.Exists(file) || File.Exists(Path.Combine(working, "job.may")));
            // After the last cutting the file is in neither transfer nor working, and the copy in
            // finished keeps its content.
            Assert.Equal("plan", File.ReadAllText(Path.Combine(finished, "job.may")));
        }

        [Fact]
        public void AFeedQueuedBehindTheRunningOneStartsWhenThatEnds()
        {
            var controller = new VacuumFeedPlanController(null, null, false, false, 1) { WorkflowRunning = { Value = true } };
            controller.AddWorkItem(Plans((4, 4, "")), 0, false, 0);
            controller.AddWorkItem(Plans((5, 5, "")), 0, false, 0);
            controller.WaitForFeed(0);
            Assert.Equal(BaseWorkItem.State.Idle, controller.CurrentState(1));

            // Removing item 0 shifts the second item to index 0 and starts its feed wait.
            controller.RemoveWorkItem(0);

            Assert.Equal(BaseWorkItem.State.WaitForFeed, controller.CurrentState(0));
        }

        [Fact]
        public void UpAndDownMoveAQueuedFeedWithinItsPlanOnly()
        {
            var controller = new VacuumFeedPlanController(null, null, false, false, 1);
            controller.WorkItems.Add(new PlanWorkItem(Plans((10, 4, "")), 0, false, 0, 1, false, null));
            controller.WorkItems.Add(new PlanWorkItem(Plans((5, 5, "")), 0, false, 0, 1, false, null));

            // The flat queue across both items is 4, 4, 2 from the first plan and 5 from the
            // second. Moving index 2 up gives 4, 2, 4 and returns its new index 1. Moving the 4
            // now at index 2 down would cross into the second plan, so it stays and 2 is returned.
            // Index 3 is last, so it stays at 3.
            Assert.Equal(1, controller.MoveParam(2, -1));
            Assert.Equal(2, controller.MoveParam(2, 1));
            Assert.Equal(3, controller.MoveParam(3, 1));

            Assert.Equal(new[] { 4, 2, 4, 5 }, controller.Params.Select(p => p.StackCount));
        }
    }
}
