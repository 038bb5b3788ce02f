/*
 * Covers the rabbet (nut) and strip lists and the Triangle helper for miter cuts. For the lists
 * the tests check file round trips through their handlers, conversion to workflow items and
 * leftover calculation. File tests write into a per-test temporary folder that Dispose deletes
 * recursively.
 */
using System;
using System.IO;
using System.Linq;

using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.WPF.NutProgPage.ViewModel;
using Soldetia.PC7000.WPF.StripProgPage.ViewModel;
using Triangle = Soldetia.Shared.Common.Triangle;
using Xunit;

namespace Soldetia.Tests.Pages
{
    public class NutStripMiterTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "nutstrip-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void NutListIsSavedAndLoadedThroughItsFileHandler()
        {
            var path = Path.Combine(_folder, "list.nut");
            var file = new NutInfoFile();
            file.FileContent.ElementLength = 1200;
            file.FileContent.ElementDepth = 19;
            file.FileContent.NutInfoCollection.Add(new NutInfo(ItemRabbetType.Absolute, 1200, 0, true));
            file.FileContent.NutInfoCollection.Add(new NutInfo(ItemRabbetType.Rabbet, 12, 8, false));
            new NutInfoFileHandler { FileInfo = new FileInfo(path) }.Save(file);

            // A new handler reads the file, so the values must come from disk.
            var loaded = new NutInfoFileHandler { FileInfo = new FileInfo(path) }.Load();

            Assert.False(loaded.IsDefault);
            Assert.Equal(1200, loaded.FileContent.ElementLength);
            Assert.Equal(19, loaded.FileContent.ElementDepth);
            var rabbet = loaded.FileContent.NutInfoCollection[1];
            // The second entry's type, length 12, depth 8 and disabled flag come back unchanged.
            Assert.Equal(new object[] { ItemRabbetType.Rabbet, 12.0, 8.0, false }, new object[] { rabbet.Type, rabbet.Length, rabbet.Depth, rabbet.IsEnable });
        }

        [Fact]
        public void StripListIsSavedAndLoadedThroughItsFileHandler()
        {
            var path = Path.Combine(_folder, "list.lst");
            var file = new StripInfoFile();
            file.FileContent.TrimMeasureValue = 10;
            file.FileContent.TrimMeasureBackValue = 5;
            file.FileContent.Distance = 4.4;
            file.FileContent.StripInfoCollection.Add(new StripInfo(ItemStripType.AutoMeasure, 0, 1, true));
            file.FileContent.StripInfoCollection.Add(new StripInfo(ItemStripType.Cut, 300, 3, true));
            new StripInfoFileHandler { FileInfo = new FileInfo(path) }.Save(file);

            var loaded = new StripInfoFileHandler { FileInfo = new FileInfo(path) }.Load();

            // 4.4 is compared exactly, so the saved Distance must not lose precision.
            Assert.Equal(new[] { 10, 5, 4.4 }, new[] { loaded.FileContent.TrimMeasureValue, loaded.FileContent.TrimMeasureBackValue, loaded.FileContent.Distance });
            var cut = loaded.FileContent.StripInfoCollection[1];
            Assert.Equal(new object[] { ItemStripType.Cut, 300.0, 3 }, new object[] { cut.Type, cut.Length, cut.Count });
        }

        [Fact]
        public void NutBoardBecomesTheRabbetWorkflowItemsFromItsRootOn()
        {
            var list = new NutInfoCollection { Distance = 4 };
            list.Add(new NutInfo(ItemRabbetType.Absolute, 500, 0, true));
            var root = new NutInfo(ItemRabbetType.Absolute, 1000, 0, true);
            list.Add(root);
            list.Add(new NutInfo(ItemRabbetType.Distance, 100, 0, true));
            list.Add(new NutInfo(ItemRabbetType.Cut, 50, 0, false));
            list.Add(new NutInfo(ItemRabbetType.Rabbet, 20, 6, true));
            list.Add(new NutInfo(ItemRabbetType.Cut, 300, 0, true));

            // start is the root's index among the returned items, 1 here.
            var items = list.ConvertTo(root, out var start);

            Assert.Equal(1, start);
            // The disabled Cut at list[3] produces no item, so the enabled Rabbet lands at
            // items[3] and keeps its depth 6 and its source row as Tag. The Absolute 500 before
            // the root is converted as well.
            Assert.Equal(new[] { typeof(AbsoluteItem), typeof(AbsoluteItem), typeof(DistanceItem), typeof(RabbetItem), typeof(CutItem) }, items.Select(i => i.GetType()));
            Assert.Equal(6, ((RabbetItem)items[3]).Depth);
            Assert.Same(list[4], items[3].Tag);
            // 1000 - 100 - 20 - (300 + kerf 4); the disabled cut takes nothing.
            Assert.Equal(576, list.CalculateLeftOver(root));
            // Passing only the last cut together with the root gives one leftover.
            Assert.Equal(1, list.CalculateCountOfLeftOvers(new[] { list[5] }, root));
        }

        [Fact]
        public void StripCutsRepeatByCountAndCalculatedBoardsFollowTheirStrips()
        {
            var list = new StripInfoCollection();
            var root = new StripInfo(ItemStripType.AbsoluteCalculation, 0, 1, true);
            list.Add(root);
            list.Add(new StripInfo(ItemStripType.Cut, 300, 2, true));
            list.Add(new StripInfo(ItemStripType.Cut, 100, 5, false));

            // Following the comment below, these are kerf 4, trim 10 and back trim 5.
            // Recalculation writes the AbsoluteCalculation root's Length.
            list.RecalculateItems(4, 10, 5, -1);
            var items = list.ConvertTo(root, out var start);

            // trim 10 + 2 x (300 + 4) + back trim 5
            Assert.Equal(623, root.Length);
            // 15 is the two trims 10 + 5, which is what remains of 623 after the cuts of 2 x 304.
            Assert.Equal(15, list.CalculateLeftOver(root, false));
            Assert.Equal(0, start);
            // The enabled cut with Count 2 yields two CutItems, and the disabled one yields none.
            Assert.Equal(new[] { typeof(AbsoluteCalculationItem), typeof(CutItem), typeof(CutItem) }, items.Select(i => i.GetType()));
        }

        [Fact]
        public void MiterCutValuesFollowFromTheOtherTwo()
        {
            var triangle = new Triangle();

            // BetaFromA_B(√3, 1) gives 30 degrees. H is read after that call and holds √3/2, which
            // is √3 · 1 / 2.
            Assert.Equal(30.0, triangle.BetaFromA_B(Math.Sqrt(3), 1), 9);
            Assert.Equal(Math.Sqrt(3) / 2, triangle.H, 9);
            // At 45 degrees A equals B, both 100. At 60 degrees B is A · √3.
            Assert.Equal(100.0, triangle.AFromB_Beta(100, 45), 9);
            Assert.Equal(Math.Sqrt(3), triangle.BFromA_Beta(1, 60), 9);
        }
    }
}
