/*
 * Points the generic file handler for printer info at a folder path built from three parts: the
 * configured manufacturer, the localized application name and the printer path resource.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.Dialogs.Component;

public class PrinterInfoFileHandler : FileHandler<PrinterInfoFile, PrinterInfoComponent>
{
    public PrinterInfoFileHandler()
    {
        ApplicationFolderName =
            $"{ConfigHelper.Instance.Manufacturer}\\{Phrase2String.GetString("AppName")}\\{Resource.PrinterPath}";
    }
}
