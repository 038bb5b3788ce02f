/*
 * Reads and writes warehouse files through one shared FileHelpers MultiRecordEngine that tells
 * WarehouseFile records from WarehouseBase records line by line. Handlers set up in the
 * constructor drop lines matching no filter text and remember the last WarehouseFile record read.
 * Delimiter, filter list, encoding and saved errors stay on the instance and engine, so settings
 * affect every later call and GetErrors or HasErrors report on the most recent read or write.
 */
using Soldetia.PC7000.Service.Components;
using Soldetia.PC7000.Service.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.Ude;
using Soldetia.Shared.UIService.Interface;
using FileHelpers;
using FileHelpers.Events;
using FileHelpers.Options;
using DelimitedRecordAttribute = FileHelpers.DelimitedRecordAttribute;

namespace Soldetia.PC7000.Service
{
    [Export(typeof(IFileWarehouseService))]
    public class FileWarehouseService : IFileWarehouseService
    {
        private readonly Type[] _recordTypes = { typeof(WarehouseBase), typeof(WarehouseFile) };
        private readonly MultiRecordEngine _engine;
        private object[] _data;
        private WarehouseFile _header;
        /// <summary>
        /// Kept in step with the engine's delimiter so CustomSelector can test lines against it.
        /// </summary>
        private string _delimiter = ";";
        private readonly List<string> _filterList = new List<string>();


        public FileWarehouseService()
        {
            _engine = new MultiRecordEngine(_recordTypes);
            _engine.BeforeReadRecord += OnBeforeReadRecord;
            _engine.AfterReadRecord += OnAfterReadRecord;
        }

        public WarehouseFile Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Picks an encoding from the first four bytes, testing byte-order marks in order with the
        /// first match winning; a file shorter than four bytes leaves the rest zero, and anything
        /// unmatched falls back to Encoding.Default.
        /// </summary>
        public static Encoding GetEncoding(string filename)
        {
            byte[] bom = new byte[4];
            using (System.IO.FileStream file = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }

            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode;//UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
            return Encoding.Default;
        }

        void OnBeforeReadRecord(EngineBase engine, BeforeReadEventArgs<object> e)
        {
            if (e == null)
                return;

            // With a non-empty filter list, a line is kept only if it contains at least one filter
            // string as an ordinal substring; e.g. with filter PL, X;PL01 is read and X;BR02
            // skipped. An empty list keeps every line.
            if (_filterList.Count > 0 && !_filterList.Any(e.RecordLine.Contains))
                e.SkipThisRecord = true;
        }

        void OnAfterReadRecord(EngineBase engine, AfterReadEventArgs<object> e)
        {
            if (e == null) return;

            // Each WarehouseFile record read replaces _header, so the last one wins; it is not
            // reset between reads, so a file without one leaves the previous header in place.
            var header = e.Record as WarehouseFile;
            if (header != null)
                _header = header;
        }

        /// <summary>
        /// Returns every parsed record, WarehouseFile and WarehouseBase items mixed, after
        /// detecting the file's encoding; parse errors are saved rather than thrown, with the error
        /// limit set to 15.
        /// </summary>
        public object[] ReadData(string fileName, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            _engine.Encoding = UDetect.DetectTextFileEncoding(fileName);
            _data = _engine.ReadFile(fileName);

            // The error dialog needs both saved errors and showErrorDialog, and is skipped when no
            // dialog service is registered.
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                IExceptionDialogService dlg = Shared.Common.Composition.ApplicationServices.GetService<IExceptionDialogService>();
                if (dlg != null)
                {
                    var sb = GetErrors();
                    var message = string.Format(Shared.WPF.Localization.Phrase2String.GetString("FileReadError"), fileName);

                    dlg.ShowDialog(Shared.WPF.Localization.Phrase2String.GetString("TitleError"), message, sb.ToString());
                }
            }
            _engine.Close();
            return _data;
        }

        /// <summary>
        /// Writes with the encoding and options the engine already has, which may be those set by
        /// an earlier ReadData or SetFileSeparator; errors are handled as in ReadData.
        /// </summary>
        public void WriteData(string fileName, object[] data, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            _engine.WriteFile(fileName, data);
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                IExceptionDialogService dlg = Shared.Common.Composition.ApplicationServices.GetService<IExceptionDialogService>();
                if (dlg != null)
                {
                    var sb = GetErrors();
                    var message = string.Format(Shared.WPF.Localization.Phrase2String.GetString("FileWriteError"), fileName);

                    dlg.ShowDialog(Shared.WPF.Localization.Phrase2String.GetString("TitleError"), message, sb.ToString());
                }
            }
        }

        /// <summary>
        /// Same steps as the array overload, for a typed collection of WarehouseBase records.
        /// </summary>
        public void WriteData(string fileName, ICollection<WarehouseBase> data, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            _engine.WriteFile(fileName, data);
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                IExceptionDialogService dlg = Shared.Common.Composition.ApplicationServices.GetService<IExceptionDialogService>();
                if (dlg != null)
                {
                    var sb = GetErrors();
                    var message = string.Format(Shared.WPF.Localization.Phrase2String.GetString("FileWriteError"), fileName);

                    dlg.ShowDialog(Shared.WPF.Localization.Phrase2String.GetString("TitleError"), message, sb.ToString());
                }
            }
        }

        /// <summary>
        /// Reads with the error dialog enabled and keeps only WarehouseBase records, so
        /// WarehouseFile records are dropped.
        /// </summary>
        public ICollection<WarehouseBase> ReadComponentData(string fileName)
        {
            ICollection<WarehouseBase> col = new Collection<WarehouseBase>();

            var data = ReadData(fileName);
            foreach (var item in data)
            {
                var info = item as WarehouseBase;
                if (info != null)
                    col.Add(info);
            }
            return col;
        }

        /// <summary>
        /// Formats each saved engine error as its record text and exception message, one per line,
        /// for whichever read or write ran last.
        /// </summary>
        public StringBuilder GetErrors()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ErrorInfo error in _engine.ErrorManager.Errors)
            {
                sb.AppendFormat("{0}, {1}", error.RecordString, error.ExceptionInfo.Message);
                sb.AppendLine();
            }
            return sb;
        }

        public bool HasErrors()
        {
            return _engine.ErrorManager.HasErrors;
        }

        /// <summary>
        /// Replaces the filter list; null or empty input clears it, which turns filtering off.
        /// </summary>
        public void AddFilterListOfTypes(string[] filterTypes)
        {
            if (filterTypes.IsNullOrEmpty())
            {
                _filterList.Clear();
                return;
            }

            _filterList.Clear();
            _filterList.AddRange(filterTypes);
        }

        /// <summary>
        /// Null or empty separators are ignored; otherwise the new delimiter goes to CustomSelector
        /// and to the engine's options and each delimited record type's options.
        /// </summary>
        public void SetFileSeparator(string separator)
        {
            if (separator.IsNullOrEmpty()) return;
            _delimiter = separator;
            DelimitedRecordOptions ro = _engine.Options as DelimitedRecordOptions;
            if (ro != null)
                ro.Delimiter = separator;

            RecordOptions[] options = _engine.MultiRecordOptions();

            if (options != null)
            {
                foreach (RecordOptions option in options)
                {
                    var dro = option as DelimitedRecordOptions;
                    if (dro != null)
                        dro.Delimiter = separator;
                }
            }
        }

        /// <summary>
        /// An empty line yields null; a line containing the current delimiter is read as
        /// WarehouseFile, any other line as WarehouseBase. With ";", the line A1;Shelf selects
        /// WarehouseFile.
        /// </summary>
        public Type CustomSelector(MultiRecordEngine engine, string recordLine)
        {
            if (recordLine.Length == 0)
                return null;

            if (recordLine.Contains(_delimiter))
                return typeof(WarehouseFile);

            return typeof(WarehouseBase);
        }
    }
}
