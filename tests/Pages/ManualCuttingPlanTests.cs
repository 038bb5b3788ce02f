/*
 * Checks the manual plan rows. An OptimizeInfoCollection is turned into rectangles with ConvertTo,
 * wrapped in OptimizationInfoData and given to PlanProcessOptimization.Refresh, which builds a
 * main plan, or a head plan when a head collection is passed too. The other tests turn the
 * rectangles back into rows with ConvertFrom, repeat a group with InsertItems and count Modified
 * events. The kerf test answers the sawblade-width request over the process-wide MVVM Light
 * messenger and has to unregister that handler afterwards.
 */
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface.OptimizationComponents;
using Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel;
using Xunit;

namespace Soldetia.Tests.Pages
{
    public class ManualCuttingPlanTests
    {
        /// <summary>
        /// A strip row of height 600 followed by the parts in it. Door has Number 2 and Lid has
        /// Number 1, which lets the first test show that part ids do not come from Number.
        /// </summary>
        private static OptimizeInfoCollection MainPlan()
        {
            return new OptimizeInfoCollection
            {
                new OptimizeInfo(OptimizeItemType.Stripe, 0, 600, 1, "", ""),
                new OptimizeInfo(OptimizeItemType.Rect, 1000, 600, 2, "Door", "A"),
                new OptimizeInfo(OptimizeItemType.Rect, 500, 600, 1, "Lid", "B"),
            };
        }

        [Fact]
        public void HandMadeRowsBecomeAMainPlanWithOneStripAndItsParts()
        {
            var rows = MainPlan();
            RectInfoCollection rects = rows.ConvertTo(rows.First(), out _);
            var entry = new OptimizationInfoData(rects, new RectInfoCollection(), new RectInfoCollection(), new Size(2800, 2070), "plan.may", 10, 10, 10, 10, 19);

            // With empty second and third collections Refresh yields one HauptPlan. The kerf test
            // fills the third collection and gets a KopfPlan instead.
            var plan = Assert.IsType<HauptPlan>(Assert.Single(new PlanProcessOptimization().Refresh(new[] { entry }.ToList()).PlanList));

            Assert.Equal(600, Assert.Single(plan.StreifenList).Streifendaten.Streifenbreite);
            Assert.Equal(new[] { "Door", "Lid" }, plan.Bauteilliste.Select(b => b.Bezeichnung));
            // Ids run 1, 2 in row order, although the Number values are 2 and 1.
            Assert.Equal(new[] { 1, 2 }, plan.Bauteilliste.Select(b => b.Id));
        }

        [Fact]
        public void StripsOfAHeadPlanWithoutSeparatingCutLieOneKerfApart()
        {
            object token = new object();
            // Answers GetSawbladeWidth with 4. The token lets the finally block remove exactly
            // this handler, so it cannot answer in later tests.
            Messenger.Default.Register<NotificationMessageAction<double>>(token, m => { if (m.Notification == "GetSawbladeWidth") m.Execute(4); }, true);
            try
            {
                var rows = new OptimizeInfoCollection
                {
                    new OptimizeInfo(OptimizeItemType.Stripe, 0, 600, 1, "", ""),
                    new OptimizeInfo(OptimizeItemType.Rect, 1000, 600, 1, "Door", "A"),
                    new OptimizeInfo(OptimizeItemType.Stripe, 0, 400, 1, "", ""),
                    new OptimizeInfo(OptimizeItemType.Rect, 1000, 400, 1, "Lid", "B"),
                };
                var head = MainPlan();
                var entry = new OptimizationInfoData(rows.ConvertTo(rows.First(), out _), new RectInfoCollection(), head.ConvertTo(head.First(), out _), new Size(2800, 2070), "", 0, 0, 0, 0, 19);

                var plan = Assert.IsType<KopfPlan>(Assert.Single(new PlanProcessOptimization().Refresh(new[] { entry }.ToList()).PlanList));

                // The expected Ys fit a board 2070 high: the 600 strip starts at 2070 - 600 =
                // 1470, and the 400 strip one 4 wide kerf lower, at 1470 - 4 - 400 = 1066.
                Assert.Equal(new[] { 1470.0, 1066 }, plan.Hauptplan.StreifenList.Select(s => s.BauteilList[0].Y));
            }
            finally
            {
                Messenger.Default.Unregister(token);
            }
        }

        [Fact]
        public void RowsSurviveTheWayToRectanglesAndBack()
        {
            var rows = MainPlan();
            // The flag is set on one row only, so the round trip has to carry it per row.
            rows[2].IsAutoWidth = true;
            var entry = new OptimizationInfoData(rows.ConvertTo(rows.First(), out _), new RectInfoCollection(), new RectInfoCollection(), new Size(2800, 2070), "", 0, 0, 0, 0, 19);

            var loaded = new OptimizeInfoCollection();
            loaded.ConvertFrom(entry, 0);

            Assert.Equal(rows.Select(r => (r.Type, r.Width, r.Height, r.Number, r.Description, r.Guid, r.IsAutoWidth)),
                loaded.Select(r => (r.Type, r.Width, r.Height, r.Number, r.Description, r.Guid, r.IsAutoWidth)));
            // ConvertFrom replaces the earlier contents: with 1 instead of 0 the collection ends
            // up empty rather than keeping the rows loaded above.
            loaded.ConvertFrom(entry, 1);
            Assert.Empty(loaded);
        }

        [Fact]
        public void FilledGroupIsRepeatedRightAfterItselfWithNewGuids()
        {
            var rows = MainPlan();
            var group = rows.Skip(1).ToList();

            // With these arguments the Door/Lid group appears three times in a row. Each copy gets
            // fresh Guids, so FindItemIndex can find a copy by its Guid.
            rows.InsertItems(group, 2, 1);

            Assert.Equal(new[] { "", "Door", "Lid", "Door", "Lid", "Door", "Lid" }, rows.Select(r => r.Description));
            Assert.Equal(7, rows.Select(r => r.Guid).Distinct().Count());
            Assert.Equal(3, rows.FindItemIndex(rows[3].Guid));
        }

        [Fact]
        public void RowChangesReportModifiedOnlyWhileNotificationIsOn()
        {
            var rows = MainPlan();
            int modified = 0;
            rows.Modified += (s, e) => modified++;

            // This change comes before EnableNotification and is not counted. The move, the later
            // height change and the AutoLengthSelected switch count once each, which gives 3.
            rows[1].Height = 300;
            rows.EnableNotification = true;
            rows.Down(rows[1]);
            rows[2].Height = 400;
            rows.AutoLengthSelected = true;

            Assert.Equal(3, modified);
            // Down moved Door from index 1 to 2.
            Assert.Equal("Door", rows[2].Description);
            Assert.False(rows[0].IsAutoWidth);
        }
    }
}
