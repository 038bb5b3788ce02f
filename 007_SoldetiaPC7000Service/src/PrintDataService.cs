/*
 * Exported through MEF as IPrintDataService, this service sends part data out in three ways.
 * PrintToFile saves a print-info file but never overwrites one. PrintLabel clones a ThermalLabel
 * and prints the copy on a worker queued through the imported ThreadFactory. PrintToSydevan sends
 * one LABEL command per element over COIPC. Before a label prints, CheckBindableValues reshapes a
 * rectangle named "Bauteil" to the part's proportions and transliterates barcode data. Failures in
 * cloning and printing go to HandleException, which logs them as fatal and shows the exception
 * dialog when that service is registered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.ThreadFactory;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Controls.Notifications;
using Soldetia.Shared.WPF.Lib.IPC;
using Soldetia.Shared.WPF.Localization;
using Neodynamic.SDK.Printing;
using Soldetia.Shared.Common.Composition;

namespace Soldetia.PC7000.Service
{
    [Export(typeof(IPrintDataService))]
    public class PrintDataService : IPrintDataService
    {
        [Import]
        public IThreadFactory ThreadFactory { get; set; }

        /// <summary>
        /// Walks InnerException down to the innermost exception, keeping only its message, then
        /// appends that exception's ToString(). For example, an outer "A" wrapping "B" yields "B"
        /// followed by B's ToString(), so A's message is not kept.
        /// </summary>
        private static string CreateDetailedErrorMessage(Exception exception)
        {
            var detailedErrorMessage = exception.Message;
            while (exception.InnerException != null)
            {
                detailedErrorMessage = exception.InnerException.Message;
                exception = exception.InnerException;
            }
            detailedErrorMessage += exception.ToString();
            return detailedErrorMessage;
        }

        /// <summary>
        /// Called both on the calling thread and on the print worker. The fatal log entry is always
        /// written, but the dialog is skipped silently when no IExceptionDialogService is
        /// registered.
        /// </summary>
        private void HandleException(Exception e)
        {
            string message = CreateDetailedErrorMessage(e);
            Loggers.GetLogger("Unhandled exception logger").Fatal.Write(message, e);

            var exceptionDialog = Soldetia.Shared.Common.Composition.ApplicationServices.GetService<IExceptionDialogService>();
            exceptionDialog?.ShowDialog(Phrase2String.GetString("PrintJobError"), "Exception", e);
        }

        /// <summary>
        /// The existence check guards the whole method. An existing file is reported, with its path
        /// in the message, and is left untouched, and nothing is written. Only a new file receives
        /// the elements, the test flag and the program type data.
        /// </summary>
        public void PrintToFile(IEnumerable<ComponentInfo> elements, string filePathName, bool test, string programTyp, string programTypFileName)
        {
            PrintInfoFileHandler fileHandler = new PrintInfoFileHandler(filePathName);
            if (fileHandler.FileExists())
            {
                var exceptionDialog = Soldetia.Shared.Common.Composition.ApplicationServices.GetService<IExceptionDialogService>();

                if (exceptionDialog != null)
                {
                    // The content phrase goes through string.Format with no arguments, while the
                    // message phrase below gets the existing file's full path as its first
                    // argument.
                    string content = string.Format(Phrase2String.GetString("PrintToFileError"));
                    string message = string.Format(Phrase2String.GetString("PrintWriteToFileError"), fileHandler.FileInfo.FullName);
                    exceptionDialog.ShowDialog(Phrase2String.GetString("PrintJobError"), message, content);
                }
                return;
            }
            PrintInfoFile printInfoFile = new PrintInfoFile(elements, test, programTyp, programTypFileName);
            fileHandler.Save(printInfoFile);
        }
        /// <summary>
        /// Mutates the label before printing in two passes. First, a rectangle named "Bauteil" is
        /// squared and then narrowed along one side to follow the part's finished proportions. Then
        /// every data-bound barcode has its field values on the data source rewritten so that
        /// umlauts and ß become two ASCII letters.
        /// </summary>
        private void CheckBindableValues(ThermalLabel label)
        {
            //if there is a rectanle shape (=Platine) it should change its length and width accordong to the finished sizes of the part
            for (int i = 0; i < label.Items.Count; i++)
            {
                var shapeItem = label.Items[i] as RectangleShapeItem;
                // Only a RectangleShapeItem named exactly "Bauteil" is touched. After scaling, it
                // is replaced in Items by a new RectangleShapeItem built from just its X, Y, Width
                // and Height.
                if (shapeItem != null && shapeItem.Name.Equals("Bauteil"))
                {
                    // Any other data source type skips the scaling entirely, but the replacement
                    // of the item below still happens.
                    var componentInfoCollection = label.DataSource as ICollection<ComponentInfo>;
                    if (componentInfoCollection != null)
                    {
                        // Each item squares the shape from its current size, so with several items
                        // each later one starts from the previous result. Equal finished sizes, or
                        // a zero finished size, leave the shape only squared.
                        foreach (ComponentInfo info in componentInfoCollection)
                        {
                            // make square first copy the smaller of height or width
                            if (shapeItem.Width >= shapeItem.Height)
                                shapeItem.Width = shapeItem.Height;
                            else
                                shapeItem.Height = shapeItem.Width;
                            // check if datasource has values - if so scale the shape according to finished length and width
                            if ((info.FinishedLength != 0) && (info.FinishedWidth != 0))
                            {
                                //  depend of relation between finished length and finished width change the shape.
                                if (info.FinishedWidth > info.FinishedLength) // short and large board
                                {
                                    // Wider than long: the width shrinks by the first ratio that
                                    // matches. For example, with width 1200: length 250 (at most
                                    // 310) quarters it, 400 (at most 410) thirds it, 600 (below
                                    // 610) halves it, 700 (below 720) takes 60%, and 1150 (not
                                    // below 1140) leaves it square.
                                    if (info.FinishedLength <= (info.FinishedWidth / 4) + 10) //First Scale from ~90% to 70%
                                    {
                                        shapeItem.Width = Math.Round(shapeItem.Width / 4);
                                        // Only the quarter and third steps have this floor. For
                                        // example, a 16-wide square quarters to 4 and is raised to
                                        // 5.
                                        if (shapeItem.Width < 5)
                                            shapeItem.Width = 5;
                                    }
                                    else if (info.FinishedLength <= (info.FinishedWidth / 3) + 10) //2nd Scale from ~80% to 60%
                                    {
                                        shapeItem.Width = Math.Round(shapeItem.Width / 3);
                                        if (shapeItem.Width < 5)
                                            shapeItem.Width = 5;
                                    }
                                    else if (info.FinishedLength < (info.FinishedWidth / 2) + 10) // 3rd Scale from ~70% to 50%
                                        shapeItem.Width = Math.Round(shapeItem.Width / 2);
                                    else if (info.FinishedLength < Math.Round(info.FinishedWidth * 60) / 100) // a 4th Scale from 60%
                                        shapeItem.Width = Math.Round((shapeItem.Width * 60) / 100);
                                    else if (info.FinishedLength < Math.Round(info.FinishedWidth * 70) / 100) // a 5th Scale from 70%
                                        shapeItem.Width = Math.Round((shapeItem.Width * 70) / 100);
                                    else if (info.FinishedLength < Math.Round(info.FinishedWidth * 80) / 100) // a 6th Scale from 80%
                                        shapeItem.Width = Math.Round((shapeItem.Width * 80) / 100);
                                    else if (info.FinishedLength < Math.Round(info.FinishedWidth * 90) / 100) // a 7th Scale from 90%
                                        shapeItem.Width = Math.Round((shapeItem.Width * 90) / 100);
                                    else if (info.FinishedLength < Math.Round(info.FinishedWidth * 95) / 100) // a 8th Scale from 95%
                                        shapeItem.Width = Math.Round((shapeItem.Width * 95) / 100);
                                }
                                else if (info.FinishedWidth < info.FinishedLength) //long and small Board
                                {
                                    // Mirrors the wide branch on Height, except that the first two
                                    // tests are strict (<). A width exactly equal to a quarter or
                                    // a third of the length plus 10 therefore falls through to the
                                    // next step.
                                    if (info.FinishedWidth < (info.FinishedLength / 4) + 10) //First Scale from ~90% to 70%
                                    {
                                        shapeItem.Height = Math.Round(shapeItem.Height / 4);
                                        if (shapeItem.Height < 5)
                                            shapeItem.Height = 5;
                                    }
                                    else if (info.FinishedWidth < (info.FinishedLength / 3) + 10) //2nd Scale from ~80% to 60%
                                    {
                                        shapeItem.Height = Math.Round(shapeItem.Height / 3);
                                        if (shapeItem.Height < 5)
                                            shapeItem.Height = 5;
                                    }
                                    else if (info.FinishedWidth < (info.FinishedLength / 2) + 10) // 3rd Scale from ~70% to 50%
                                        shapeItem.Height = Math.Round(shapeItem.Height / 2);
                                    else if (info.FinishedWidth < Math.Round(info.FinishedLength * 60) / 100) // a 4th Scale from 60%
                                        shapeItem.Height = Math.Round((shapeItem.Height * 60) / 100);
                                    else if (info.FinishedWidth < Math.Round(info.FinishedLength * 70) / 100) // a 5th Scale from 70%
                                        shapeItem.Height = Math.Round((shapeItem.Height * 70) / 100);
                                    else if (info.FinishedWidth < Math.Round(info.FinishedLength * 80) / 100) // a 6th Scale from 80%
                                        shapeItem.Height = Math.Round((shapeItem.Height * 80) / 100);
                                    else if (info.FinishedWidth < Math.Round(info.FinishedLength * 90) / 100) // a 7th Scale from 90%
                                        shapeItem.Height = Math.Round((shapeItem.Height * 90) / 100);
                                    else if (info.FinishedWidth < Math.Round(info.FinishedLength * 95) / 100) // a 8th Scale from 95%
                                        shapeItem.Height = Math.Round((shapeItem.Height * 95) / 100);
                                }
                            }
                        }
                    }
                    //apply? fraglich ob dies nötig ist, ergibt sich ggf. aus dem Control der ThermalLabel-Instanz
                    label.Items[i] = new RectangleShapeItem(
                    shapeItem.X,
                    shapeItem.Y,
                    shapeItem.Width,
                    shapeItem.Height
                    );
                }
            }
            // A second pass, independent of the rectangle. Each barcode bound to a data field
            // rewrites that field on every ComponentInfo in the data source, so the data objects
            // change, not the barcode item.
            foreach (var item in label.Items)
            {
                var barcode = item as BarcodeItem;
                if (barcode != null && !barcode.DataField.IsNullOrEmpty())
                {
                    var componentInfoCollection = label.DataSource as ICollection<ComponentInfo>;
                    if (componentInfoCollection != null)
                    {
                        // Transliteration table, rebuilt for each bound barcode. Any character not
                        // listed is copied unchanged.
                        Dictionary<char, string> map = new Dictionary<char, string>
                        {
                            { 'ä', "ae" },
                            { 'ö', "oe" },
                            { 'ü', "ue" },
                            { 'Ä', "Ae" },
                            { 'Ö', "Oe" },
                            { 'Ü', "Ue" },
                            { 'ß', "ss" },
                        };
                        foreach (ComponentInfo info in componentInfoCollection)
                        {
                            // A property whose value is not a string reads as null here and is
                            // skipped.
                            var content = info.GetPropertyValue(barcode.DataField) as string;
                            // An empty string is replaced with a single space, while null is left
                            // as it is. Both cases skip the transliteration.
                            if (content.IsNullOrEmpty())
                            {
                                if (content != null)
                                    info.SetPropertyValue(barcode.DataField, " "); //leere Zeichenkette führt zu einem Labeldruckabbruch (Neodynamic-Fehler?) --> Ersatz mit Leerzeichen 
                                continue;
                            }
                            if (content != null)
                            {
                                // Builds the transliterated text one character at a time; for
                                // example, "Größe" becomes "Groesse".
                                var turnedToProperChars = content.Aggregate(new StringBuilder(), (sb, c) =>
                                {
                                    string s;
                                    if (map.TryGetValue(c, out s))
                                        return sb.Append(s);
                                    else
                                        return sb.Append(c);
                                }).ToString();
                                // Written back by property name, so the barcode binds to the ASCII
                                // form when the job prints.
                                info.SetPropertyValue(barcode.DataField, turnedToProperChars);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns as soon as the job is queued. Printing, its errors and their dialog all happen
        /// later on the worker thread.
        /// </summary>
        public void PrintLabel(ThermalLabel label, PrinterSettings printerSettings, int copies, PrintOrientation printOrientation)
        {
            ThermalLabel labelCopy = null;
            try
            {
                // The copy, not the caller's label, is what the worker adjusts and prints.
                labelCopy = label.Clone();
            }
            catch (Exception e)
            {
                // A failed clone is reported and leaves labelCopy null, which ends the method
                // below before anything is queued.
                HandleException(e);
            }
            // Runs whether or not cloning failed, so the caller's label is always left
            // unbound afterwards.
            label.DataSource = null; // unbind data
            if (labelCopy == null)
                return;
            // ThreadFactory must have been imported by MEF before this call. The lambda captures
            // labelCopy together with the printer settings, copies and orientation.
            ThreadFactory.QueueUserWorkItem(() =>
            {
                try
                {
                    // The job is disposed after Print returns or throws.
                    using (var job = new WindowsPrintJob(printerSettings))
                    {
                        job.Copies = copies;
                        job.PrintOrientation = printOrientation;
                        job.ThermalLabel = labelCopy;
                        // Runs on the job's label after it is assigned and before Print, so the
                        // reshaped rectangle and transliterated values are what gets printed.
                        CheckBindableValues(job.ThermalLabel);
                        job.Print();
                    }

                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            });
        }
        /// <summary>
        /// Sends synchronously on the calling thread, one element at a time. It stops at the first
        /// failed send, so later elements are not sent.
        /// </summary>
        public void PrintToSydevan(IEnumerable<ComponentInfo> elements, bool rotate, int copies, 
            string labelReportName, string labelReportRemainderName, bool test, INotificationManager notificationManager = null, int delay = 3)
        {
            foreach (var element in elements)
            {
                // A part counts as a remainder only when Description is "REST" in any letter case.
                // It is then sent with id -2 and the remainder report name.
                bool isRestTeil = !element.Description.IsNullOrEmpty() && element.Description.ToUpper().Equals("REST");
                // Fields are separated by " ; ". For example, PlanId 3, Id 17, rotate, 2 copies,
                // 500 by 300 and report L1 give "LABEL (3 ; 17! ; 2 ; 500 ; 300 ; L1)".
                string command = "LABEL ({0} ; {1}{2} ; {3} ; {4} ; {5} ; {6})".FormatWith(
                                element.PlanId,
                                isRestTeil ? -2 : element.Id,
                                rotate ? "!" : "",
                                copies,
                                element.Length,
                                element.Width,
                                isRestTeil ? labelReportRemainderName : labelReportName
                            );
                // When set, OpenSydevanFile is sent in front of the command, separated by "; ".
                if (!element.OpenSydevanFile.IsNullOrEmpty())
                    command = "{0}; {1}".FormatWith(element.OpenSydevanFile, command);
                
                // Send returns false on failure; the success branch only writes an info log.
                if (COIPC.Send(command, ""))
                {
                    string msg = "Command '{0}' is sent to COWIN".FormatWith(command);
                    Loggers.GetLoggerFor(typeof(PrintDataService)).Info.Write(msg, COIPC.LastErrorMessage);
                } else
                {
                    string msg = "Fehler beim Senden über IPC - Kommando: [{0}]".FormatWith(command);
                    Loggers.GetLoggerFor(typeof(PrintDataService)).Error.Write(msg, COIPC.LastErrorMessage);
                    // Without a notification manager the failure is only logged. With one, an
                    // error toast shows in "WindowArea" for delay seconds, 3 by default.
                    if (notificationManager != null)
                    {
                        var content = new NotificationContent
                        {
                            Title = Phrase2String.GetString("MailslotErrorTitle"),
                            Message = msg,
                            Type = NotificationType.Error
                        };
                        notificationManager.Show(content, "WindowArea", expirationTime: TimeSpan.FromSeconds(delay), onClick: () => Loggers.GetLoggerFor(typeof(PrintDataService)).Info.Write("OnClick Toaster Window"));
                    }
                    // Leaves the loop, so the pause below runs only after successful sends.
                    break;
                }
                // The pause blocks the caller, so for example 20 elements take at least 2 seconds.
                System.Threading.Thread.Sleep(100); //damit Cowin Zeit hat die Daten von IPC-Puffer in Datentabelle zu übernehmen
            }
        }

        /// <summary>
        /// Lists the field names a label can bind to; the Text entry expands to eleven names,
        /// suffixed 0 to 10 (ComponentInfo's Text0 to Text10).
        /// </summary>
        public Collection<string> GetDataBindingInfo()
        {
            var names = new Collection<string>();
            // Names come from the enum descriptions (Value), not the enum identifiers, in the
            // order EnumUtil returns them.
            foreach (var element in EnumUtil.GetAllDescriptions<Element>())
            {
                if (element.Key != Element.Text)
                    names.Add(element.Value);
                else
                {
                    for (int i = 0; i < 11; i++)
                        names.Add($"{element.Value}{i}");
                }
            }
            return names;
        }
    }
}
