namespace Soldetia.PC7000.Service.Interface
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Neodynamic.SDK.Printing;

    using Shared.WPF.Lib.Controls.Notifications;

    /// <summary>
    /// Label printing: to a print info file, to a printer, or to the label program over IPC.
    /// </summary>
    public interface IPrintDataService
    {
        void PrintToFile(IEnumerable<ComponentInfo> elements, string filePathName, bool test, string programTyp, string programTypFileName = null);
        void PrintLabel(ThermalLabel label, PrinterSettings printerSettings, int copies, PrintOrientation printOrientation);
        void PrintToSydevan(IEnumerable<ComponentInfo> elements, bool rotate, int copies,
            string labelReportName, string labelReportRemainderName, bool test, INotificationManager notificationManager = null, int delay = 3);
        Collection<string> GetDataBindingInfo();
    }
}
