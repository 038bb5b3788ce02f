/*
 * Round-trips one element through the .mpf printer file. A PrinterInfoFile is built from the
 * element and saved through a handler bound to a path in a per-test temporary folder. A second
 * handler on the same path then checks that the file exists and loads it, so nothing kept in the
 * first handler can make the test pass. Dispose deletes the folder recursively.
 */
using System;
using System.IO;
using System.Linq;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.Dialogs.Component;
using Xunit;

namespace Soldetia.Tests.Dialogs
{
    public class PrinterInfoFileTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "printerinfo-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void PrinterFileSavedByThePrintDialogLoadsItsElementsBack()
        {
            // As the print dialog saves and loads an .mpf file the operator picked.
            var element = new ComponentInfo(2800, 600) { MaterialCode = "W980", Thickness = 19, Description = "Side", Text0 = "left" };
            var saved = new PrinterInfoFile();
            // CopyFrom fills the file's content from the collection. The constructor's 2800 and
            // 600 are expected back as Length and Width.
            saved.FileContent.CopyFrom(new ElementCollection { element });
            var fileName = Path.Combine(_folder, "labels.mpf");
            new PrinterInfoFileHandler { FileInfo = new FileInfo(fileName) }.Save(saved);

            var handler = new PrinterInfoFileHandler { FileInfo = new FileInfo(fileName) };
            Assert.True(handler.FileExists());
            var loaded = handler.Load().FileContent.Single();

            Assert.Equal(("W980", 19.0, 600.0, 2800.0, "Side", "left"),
                (loaded.MaterialCode, loaded.Thickness, loaded.Width, loaded.Length, loaded.Description, loaded.Text0));
        }
    }
}
