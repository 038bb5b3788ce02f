/*
 * Describes the printer info file by fixing its file name and its type label.
 */
using Soldetia.Shared.Common.IO;

namespace Soldetia.PC7000.WPF.Dialogs.Component;

public class PrinterInfoFile : FileBase<PrinterInfoComponent>
{
    public PrinterInfoFile()
    {
        FileName = "Printerinfo.mpf";
        FileType = "PrinterInfoFile";
    }
}
