/*
 * Covers the cut-out page: the .cto file round trip through its handler, conversion of a cut-out
 * into Y and X cut commands, and reordering and renumbering in ItemInfoCollection. File tests
 * write into a per-test temporary folder that Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel;
using Soldetia.Shared.Common;
using Xunit;
using Assert = Xunit.Assert;

namespace Soldetia.Tests.Pages
{
    public class CuttingProgramsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cuttingprograms-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void CutoutsListSavedByThePageLoadsBack()
        {
            var saved = new CutoutsInfoFile();
            saved.FileContent.Length = 1000;
            saved.FileContent.Width = 600;
            saved.FileContent.ItemInfoCollection.Add(new ItemInfo(ItemInfoType.Position, 100, 150, 200, 250));
            saved.FileContent.ItemInfoCollection.Add(new ItemInfo(ItemInfoType.TopLeft, 0, 0, 80, 90));
            var fileName = Path.Combine(_folder, "panel.cto");
            new CutoutsInfoFileHandler { FileInfo = new FileInfo(fileName) }.Save(saved);

            // A new handler reads the file, so the values must come from disk.
            var loaded = new CutoutsInfoFileHandler { FileInfo = new FileInfo(fileName) }.Load().FileContent;

            Assert.Equal(1000, loaded.Length);
            Assert.Equal(600, loaded.Width);
            Assert.Equal(new[] { ItemInfoType.Position, ItemInfoType.TopLeft }, loaded.ItemInfoCollection.Select(i => i.ItemInfoType).ToArray());
            var first = loaded.ItemInfoCollection[0];
            // The values keep the constructor's order: XPos 100, YPos 150, Length 200, Width 250.
            Assert.Equal(new[] { 100.0, 150.0, 200.0, 250.0 }, new[] { first.XPos, first.YPos, first.Length, first.Width });
        }

        [Fact]
        public void CutoutCutsRunBetweenTheBladeCentresAndSkipThePanelBorder()
        {
            // Panel 1000 x 600, blade 100 (width 4), cut-out at X 0 (the border), Y 100, 200 x 200.
            var items = new ItemInfoCollection { new ItemInfo(ItemInfoType.Position, 0, 100, 200, 200) };

            // The result holds the Y cuts in commands[0] and the X cuts in commands[1], both cast
            // to CutoutItem.
            var commands = items.ConvertTo(1000, 600, 100, 4, 0, false);
            var yCuts = commands[0].Cast<CutoutItem>().ToList();
            // Only the first two Y cuts are checked, and they are sorted by length so the order in
            // which they are emitted does not matter.
            var xCuts = commands[1].Cast<CutoutItem>().ToList();

            // Y: both edges (100 and 300 - blade width), each from 50 to 150.
            Assert.Equal(new[] { 100.0, 296.0 }, yCuts.Take(2).Select(c => c.Length).OrderBy(l => l));
            Assert.All(yCuts.Take(2), c => Assert.Equal((50.0, 150.0), (c.Up, c.Down)));
            // X: only the far edge (the near one lies on the border), mirrored against the length.
            Assert.Equal(196.0, xCuts[0].Length);
            Assert.Equal((750.0, 850.0), (xCuts[0].Up, xCuts[0].Down));
        }

        [Fact]
        public void MovingACutoutUpRenumbersTheList()
        {
            var items = new ItemInfoCollection();
            // The second argument is a correction: -2 for the first item and 0 for the second.
            items.AddNewItem(100, -2);
            items.AddNewItem(100, 0);
            var second = items[1];

            // Up swaps the item with its predecessor and renumbers Ids from 1 in the new order.
            items.Up(second);

            Assert.Same(second, items[0]);
            Assert.Equal(new[] { 1, 2 }, items.Select(i => i.Id));
            // A negative correction widens the new cut-out on both sides.
            Assert.Equal(104, items[1].Length);
        }

        [Fact]
        public void MovingDownWithNoCutoutSelectedLeavesTheList()
        {
            var items = new ItemInfoCollection();
            items.AddNewItem(100, 0);
            items.AddNewItem(100, 0);
            var first = items[0];

            // With a null selection, the same first item stays at index 0.
            items.Down(null);

            Assert.Same(first, items[0]);
        }
    }
}
