/*
 * Checks the plan process model. The tests cover remaining quantities after a finished pass, the
 * line order of a saved head plan, cross-saw values in a saved plan file, positions of optimizer
 * rectangles in a strip, and turning a strip into a plan. Tests that need machine data answer the
 * model's Messenger requests with a handler registered under a private token. That handler is
 * unregistered in finally, because Messenger.Default is shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.Shared.WPF.Lib.Configs;
using Xunit;

namespace Soldetia.Tests.Model
{
    public class PlanModelTests
    {
        /// <summary>
        /// Builds a main-plan part with a single id and count in its IdList, plus one fresh guid.
        /// </summary>
        private static MA311 Piece(double laenge, double breite, int id, int count) =>
            new MA311 { Bezeichnung = "A", Laenge = laenge, Breite = breite, Texture = (TextureType)1, IdList = new Dict { { id, count } }, guid = new List<Guid> { Guid.NewGuid() } };

        [Fact]
        public void FinishedPassTakesTheStackOffTheRemainingQuantity()
        {
            var plaene = new Plaene();
            plaene.AddPlan(new HauptPlan { Plattendaten = new MA200 { Reststueck = 5, Stapel = 2 } });
            plaene.AddPlan(new HauptPlan { Plattendaten = new MA200 { Reststueck = 3, Stapel = 0 } });

            // A finished pass takes Stapel off Reststueck, and a Stapel of 0 still takes one: 5 -
            // 2 = 3 and 3 - 1 = 2.
            plaene.PlanList[0].PlanFinished();
            plaene.PlanList[1].PlanFinished();

            Assert.Equal(3, plaene.PlanList[0].Plattendaten.Reststueck);
            Assert.Equal(2, plaene.PlanList[1].Plattendaten.Reststueck);
            // 5 is the sum of the remaining 3 and 2.
            Assert.Equal(5, plaene.GetCountOfPlates(0, true, 0));
        }

        [Fact]
        public void HeadPlanIsSavedInTheOrderTheParserReadsIt()
        {
            var plan = new KopfPlan { Plattendaten = new MA200 { Materialart = "Span", Laenge = 2800, Breite = 2070 }, Trennschnitt = new MA700(1200.5) };
            plan.Querkopf = new Querkopf();
            var head = new QuerkopfStreifen(new MA400(600, 0));
            head.AddBauteil(new MA411 { Bezeichnung = "Q", Laenge = 500, Breite = 600, IdList = new Dict { { 7, 2 } } });
            plan.Querkopf.AddStreifen(head);
            var strip = new HauptplanStreifen(new MA300(800, 0));
            strip.AddBauteil(Piece(1000, 800, 3, 1));
            strip.AddBauteil(new MA319 { Bezeichnung = "Rest", Laenge = 200, Breite = 800, IdList = new Dict() });
            plan.Hauptplan.AddStreifen(strip);

            // Skip(1) drops the MA200 plate line, which is checked separately below with
            // StartsWith because its trailing fields are not fixed by this test.
            var lines = plan.Save(";").Skip(1).ToList();

            // The expected order is the cut line, then the head strip with its part, then the main
            // strip with its parts. The head part writes Breite 600 before Laenge 500, while the
            // main part writes Laenge 1000 first, then texture 1, id 3 and count 1. The MA319
            // remnant line has no id fields.
            Assert.Equal(new[] { "MA700;1200.5", "MA400;600;0", "MA411;Q;600;500;0;7;2", "MA300;800;0", "MA311;A;1000;800;1;3;1", "MA319;Rest;200;800" }, lines);
            Assert.StartsWith("MA200;Span;0;;;2800;2070;", plan.Save(";")[0]);
            // 3 matches the counts in the parts' IdLists: 2 for Q and 1 for A.
            Assert.Equal(3, plan.BauteilAnzahl);
        }

        [Fact]
        public void SavedPlanFileKeepsTheCrossSawValuesWhenTheMachineHasASawAxis()
        {
            // Answered as the machine configuration's view model answers it.
            var axes = new SawAxisConfigs();
            // Enabling Items[1] is how the answer to the GetSawAxisData request reports a saw
            // axis.
            axes.Items[1].Enable = true;
            object token = new object();
            Messenger.Default.Register<NotificationMessageAction<SawAxisConfigs>>(token, m => { if (m.Notification == "GetSawAxisData") m.Execute(axes); }, true);
            var file = Path.Combine(Path.GetTempPath(), "plan-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                var plaene = new Plaene { Info = new MA000 { FilePath = file }, CrossSawAxisValues = new MA100(500, 0, 0, true, false, false) };
                plaene.AddPlan(new HauptPlan { Plattendaten = new MA200 { Reststueck = 1 } });

                plaene.Save(";", file);

                // MA100(500, 0, 0, true, false, false) is written as each value followed by its
                // flag: 500;True, then 0;False, then 0;False.
                Assert.Contains("MA100;500;True;0;False;0;False", File.ReadAllLines(file));
            }
            finally
            {
                Messenger.Default.Unregister(token);
                File.Delete(file);
            }
        }

        [Fact]
        public void OptimizerRectsFillTheStripAsFullPiecesGroupsAndRemnants()
        {
            object token = new object();
            // Every spacing below includes this blade width of 4.
            Messenger.Default.Register<NotificationMessageAction<double>>(token, m => { if (m.Notification == "GetSawbladeWidth") m.Execute(4); }, true);
            try
            {
                var strip = new HauptplanStreifen(new MA300(1000, 0));
                strip.AddOptimizationRect(500, 1000, 1, "A", Guid.NewGuid());
                for (int i = 0; i < 4; i++)
                    strip.AddOptimizationRect(400, 300, 2, "B", Guid.NewGuid());
                strip.AddOptimizationRect(200, 1000, 3, "rest", Guid.NewGuid());

                // The 500 x 1000 piece fills the strip alone as MA311. The B pieces form a group
                // opened by MA321 with two MA331 stacked inside it. The fourth B opens a second
                // MA321 group, and the last piece is the MA319 remnant.
                Assert.Equal(new[] { "MA311", "MA321", "MA331", "MA331", "MA321", "MA319" }, strip.BauteilList.Select(r => r.GetType().Name));
                // 696 is the strip's 1000 less 300 and one blade width of 4.
                Assert.Equal(1000 - 300 - 4, strip.MaxWidth);

                double x = 0, y = 0, normx = 0, normy = 1000, altx = 0, innormx = 0;
                // CalculatePosition carries x, y and the other ref values from one rectangle to
                // the next, so the calls must run in list order.
                for (int j = 0; j < strip.BauteilList.Count; j++)
                    ((Rechteck)strip.BauteilList[j]).CalculatePosition(ref x, ref y, ref normx, ref normy, ref altx, ref innormx, null, strip.BauteilList, j, 4);
                // X advances by the piece size plus kerf: 500 + 4 = 504, then 504 + 400 + 4 = 908,
                // then 908 + 400 + 4 = 1312. Y counts down from 1000 - 300 = 700 in steps of 300 +
                // 4, giving 396 and 92. A fourth B would fall below zero, so it moves to X 908.
                Assert.Equal(new[] { 0.0, 504, 504, 504, 908, 1312 }, strip.BauteilList.Select(r => r.X));
                Assert.Equal(new[] { 0.0, 700, 396, 92, 700, 0 }, strip.BauteilList.Select(r => r.Y));
            }
            finally
            {
                Messenger.Default.Unregister(token);
            }
        }

        [Fact]
        public void StripTurnedIntoAPlanGetsOneStripPerCutOffPiece()
        {
            IStreifen source = new HauptplanStreifen(new MA300(800, 0));
            source.AddBauteil(new MA321 { Laenge = 1000, Breite = 500, IdList = new Dict { { 1, 1 } }, guid = new List<Guid> { Guid.NewGuid() } });
            source.AddBauteil(new MA331 { Laenge = 1000, Breite = 296, IdList = new Dict { { 1, 1 } }, guid = new List<Guid> { Guid.NewGuid() } });
            source.AddBauteil(new MA311 { Laenge = 300, Breite = 800, IdList = new Dict { { 2, 1 } }, guid = new List<Guid> { Guid.NewGuid() } });
            IPlan plan = new HauptPlan();
            int strnr = 0;
            // Convert can change the strip, the plan, the strip counter and the loop index through
            // ref, so Count is read again on every pass.
            for (int index = 0; index < source.BauteilList.Count; index++)
                ((Rechteck)source.BauteilList[index]).Convert(ref source, ref plan, ref strnr, ref index);

            Assert.Equal(2, strnr);
            // The MA321/MA331 group with id 1 becomes one strip as wide as its Laenge 1000, and
            // the single MA311 becomes a strip of width 300. strnr counts both strips.
            Assert.Equal(new[] { 1000.0, 300.0 }, plan.StreifenList.Select(s => s.Streifendaten.Streifenbreite));
            // Inside the new strip, the group's Breite values 500 and 296 become the lengths of
            // plain MA311 parts, and their id 1 adds up to a count of 2.
            Assert.Equal(new[] { 500.0, 296.0 }, plan.StreifenList[0].BauteilList.Select(r => r.Laenge));
            Assert.All(plan.StreifenList[0].BauteilList, r => Assert.IsType<MA311>(r));
            Assert.Equal(2, plan.StreifenList[0].IdList[1]);
        }
    }
}
