/*
 * Stores a thermal label as its XML template in the printer folder, in place of the generic
 * FileHandler load and save steps. Loading parses the file text into a new LabelPrintInfoFile, and
 * saving writes the label's template back to the same path.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Interfaces.Logging;
using Neodynamic.SDK.Printing;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.Properties;

using System;
using System.IO;
using System.Text;
namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class LabelPrintFileHandler : FileHandler<LabelPrintInfoFile, LabelPrintInfo>
    {
        public LabelPrintFileHandler()
        {
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), Resource.PrinterPath);
        }

        /// <summary>
        /// Load logic
        /// </summary>
        protected override LabelPrintInfoFile LoadInner()
        {
            var result = new LabelPrintInfoFile();
            // The file read sits outside the try, so its errors reach the caller; only template
            // parsing errors are caught.
            var str = File.ReadAllText(FileInfo.FullName);
            try
            {
                result.FileContent.ThermalLabel = ThermalLabel.CreateFromXmlTemplate(str);
            }
            catch (Exception ex)
            {
                // A parse error is logged, and the new result is still returned without the parsed
                // label.
                Loggers.GetLoggerFor(typeof (LabelPrintFileHandler)).Error.Write("Error" + ex);
            }
            return result;
        }

        /// <summary>
        /// Save logic
        /// </summary>
        protected override void SaveInner(LabelPrintInfoFile file)
        {
            File.WriteAllText(FileInfo.FullName, file.FileContent.ThermalLabel.GetXmlTemplate());
        }

    }
}
