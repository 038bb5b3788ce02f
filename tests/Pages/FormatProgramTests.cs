/*
 * Saves a format through FormatInfoFileHandler into a per-test temporary folder and reads it back
 * with a second handler, then checks that FormatInfo orders by length before width.
 */
using System;
using System.IO;
using Soldetia.PC7000.WPF.FormatProgPage.ViewModel;
using Xunit;

namespace Soldetia.Tests.Pages
{
    public class FormatProgramTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "formatprogram-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void FormatFileSavedByThePageLoadsBack()
        {
            var saved = new FormatInfoFile();
            var info = saved.FileContent;
            info.Description = "Door";
            info.Length = 720;
            info.Width = 396;
            info.CutLength = 718;
            info.LengthCountValue = 3;
            info.WidthCorrectValue = -1.5;
            info.FormatLengthCorrectValue = 2;
            info.Printer = true;
            var fileName = Path.Combine(_folder, "door.fmt");
            new FormatInfoFileHandler { FileInfo = new FileInfo(fileName) }.Save(saved);

            var loaded = new FormatInfoFileHandler { FileInfo = new FileInfo(fileName) }.Load();

            // IsDefault being false shows the content was read from the file and not filled with
            // defaults.
            Assert.False(loaded.IsDefault);
            var back = loaded.FileContent;
            Assert.Equal("Door", back.Description);
            // The negative -1.5 must come back with its sign, next to the sizes and the length
            // correction of 2.
            Assert.Equal(new[] { 720.0, 396.0, 718.0, -1.5, 2.0 }, new[] { back.Length, back.Width, back.CutLength, back.WidthCorrectValue, back.FormatLengthCorrectValue });
            // Unset count keeps its start value of 1.
            Assert.Equal((3, 1), (back.LengthCountValue, back.WidthCountValue));
            Assert.True(back.Printer);
        }

        [Fact]
        public void FormatsAreOrderedByLengthThenWidth()
        {
            // Length decides first. With equal width 3, length 1 comes before 2. Width 3 comes
            // before 4 only at equal length 2. (1, 4) still comes before (2, 3) even though its
            // width is larger.
            Assert.True(new FormatInfo(1, 3).CompareTo(new FormatInfo(2, 3)) < 0);
            Assert.True(new FormatInfo(2, 3).CompareTo(new FormatInfo(2, 4)) < 0);
            Assert.True(new FormatInfo(1, 4).CompareTo(new FormatInfo(2, 3)) < 0);
        }
    }
}
