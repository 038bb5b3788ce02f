// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): a print job. Instead of
// sending the label to a printer, Print writes what would be printed - printer, orientation,
// copies, label size and, per label, every item with the data-source values filled in - to a new
// text file "label-<time>-<id>.txt" in the folder named by the environment variable
// PC7000_PRINT_OUTPUT (default: the temp folder), so that a run can be checked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Neodynamic.SDK.Printing
{
    public class WindowsPrintJob : IDisposable
    {
        /// <summary>Environment variable naming the folder print output goes to.</summary>
        public const string OutputFolderVariable = "PC7000_PRINT_OUTPUT";

        private readonly PrinterSettings _printerSettings;

        public WindowsPrintJob(PrinterSettings printerSettings)
        {
            _printerSettings = printerSettings ?? throw new ArgumentNullException(nameof(printerSettings));
        }

        public int Copies { get; set; } = 1;

        public PrintOrientation PrintOrientation { get; set; }

        public ThermalLabel ThermalLabel { get; set; }

        public void Print()
        {
            if (ThermalLabel == null)
                throw new InvalidOperationException("The print job has no ThermalLabel.");

            var records = Records(ThermalLabel.DataSource);
            var text = new StringBuilder();
            text.AppendLine("Printer: " + _printerSettings.PrinterName);
            text.AppendLine($"ProgrammingLanguage: {_printerSettings.ProgrammingLanguage}  Dpi: {_printerSettings.Dpi.ToString(CultureInfo.InvariantCulture)}  Communication: {_printerSettings.Communication}");
            text.AppendLine("PrintOrientation: " + PrintOrientation);
            text.AppendLine("Copies: " + Copies);
            text.AppendLine("ThermalLabel: " + Describe(ThermalLabel));
            text.AppendLine("Labels: " + records.Count);
            for (int i = 0; i < records.Count; i++)
            {
                text.AppendLine($"Label {i + 1}");
                foreach (var item in ThermalLabel.Items)
                {
                    var printed = item.Clone();
                    var value = BoundValue(records[i], item.DataField);
                    if (value != null)
                        printed.SetBoundValue(value);
                    text.AppendLine("  " + printed.GetType().Name + " " + Describe(printed));
                }
            }

            var folder = Environment.GetEnvironmentVariable(OutputFolderVariable);
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            Directory.CreateDirectory(folder);
            var fileName = $"label-{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Guid.NewGuid():N}.txt";
            File.WriteAllText(Path.Combine(folder, fileName), text.ToString(), new UTF8Encoding(false));
        }

        public void Dispose()
        {
        }

        private static IList<object> Records(object dataSource)
        {
            if (dataSource == null)
                return new object[] { null };
            if (dataSource is IEnumerable records && !(dataSource is string))
                return records.Cast<object>().ToList();
            return new[] { dataSource };
        }

        /// <summary>The record's value of the field; null when nothing is bound or the record lacks the field.</summary>
        private static string BoundValue(object record, string dataField)
        {
            if (record == null || string.IsNullOrEmpty(dataField))
                return null;
            var property = TypeDescriptor.GetProperties(record).Find(dataField, false);
            if (property == null)
                return null;
            return Convert.ToString(property.GetValue(record), CultureInfo.InvariantCulture) ?? "";
        }

        private static string Describe(object obj)
        {
            return string.Join(" ", StoredProperties.Write(obj).Select(p => $"{p.Key}=\"{p.Value}\""));
        }
    }
}
