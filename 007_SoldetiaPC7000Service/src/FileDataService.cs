/*
 * Reads and writes delimited, multi-record text files through one shared FileHelpers
 * MultiRecordEngine, with CustomSelector picking each line's record type from its leading text.
 * During a read, the before-read handler drops lines that match no filter string, and the
 * after-read handler keeps the latest MA000 as _header, splits MA310 items on the current
 * delimiter and converts MA010/MA010X records when the header unit is "I". ReadData stores its
 * result in _data. WriteComponentData edits and rewrites that same array, so a read must come
 * first. SetFileSeparator should run before reading, because the selector and MA310 splitting both
 * use _delimiter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common;
using Soldetia.PC7000.Service.Interface;
using FileHelpers;
using FileHelpers.Events;
using FileHelpers.Options;
using Soldetia.PC7000.Service.Components;
using EnumerableExtensions = Soldetia.Shared.Common.Extensions.EnumerableExtensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.WPF.Localization;
using System;
using System.ComponentModel.Composition;
using Soldetia.Shared.Common.Ude;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Exported through MEF as IFileDataService, so consumers get this class by composition rather
    /// than by constructing it.
    /// </summary>
    [Export(typeof(IFileDataService))]
    public class FileDataService : IFileDataService
    {
        #region member
        /// <summary>
        /// One engine serves every read and write, so the selector, error settings and encoding set
        /// by one call stay in place for the next.
        /// </summary>
        private readonly MultiRecordEngine _engine;
        /// <summary>
        /// Holds the records from the latest ReadData call; WriteComponentData iterates it and
        /// throws if no read has happened yet.
        /// </summary>
        private object[] _data;
        /// <summary>
        /// Only overwritten when an MA000 record is read, so a file without one leaves the previous
        /// file's header in place.
        /// </summary>
        private MA000 _header;
        /// <summary>
        /// Empty means every line is read; otherwise a line is kept only if it contains at least
        /// one of these strings.
        /// </summary>
        private readonly List<string> _filterList = new List<string>();
        /// <summary>
        /// Every type CustomSelector can return appears here, including Interface.Base for
        /// unmatched lines, as the engine is built from this list.
        /// </summary>
        private readonly Type[] _recordTypes =
        {
            typeof(Interface.Base), typeof(MA000), typeof (MA010), typeof (MA010X), typeof (MA200), typeof (MA205), typeof (MA220), typeof (MA220X),
            typeof (MA250), typeof (MA300), typeof (MA310), typeof (MA319), typeof (MA320), typeof (MA325), typeof (MA330), typeof (MA332),
            typeof (MA340), typeof (MA350), typeof (MA360), typeof (MA400), typeof (MA410), typeof (MA419), typeof (MA420), typeof (MA430),
            typeof (MA440), typeof (MA450), typeof (MA460), typeof (MA600), typeof (MA605), typeof (MA610), typeof (MA619), typeof (MA620),
            typeof (MA630), typeof (MA640), typeof (MA650), typeof (MA660),typeof(MA700)
        };

        /// <summary>
        /// Used both to split MA220 lines in CustomSelector and to split MA310 items after reading;
        /// SetFileSeparator replaces it.
        /// </summary>
        private string _delimiter = "§§";
        #endregion

        public FileDataService()
        {
            // Handlers are attached once here; the engine is reused for the object's lifetime.
            _engine = new MultiRecordEngine(_recordTypes);
            _engine.BeforeReadRecord += OnBeforeReadRecord;
            _engine.AfterReadRecord += OnAfterReadRecord;
            _engine.BeforeWriteRecord += OnBeforeWriteRecord;
        }
        #region private

        /// <summary>
        /// Picks an encoding from the file's leading byte order mark and falls back to
        /// Encoding.Default when none matches.
        /// </summary>
        public static Encoding GetEncoding(string filename)
        {
            // A file shorter than 4 bytes leaves the unread trailing entries at zero.
            byte[] bom = new byte[4];
            using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }

            // ENCODING //
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            // The three bytes EF BB BF are the UTF-8 byte order mark.
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
            return Encoding.Default;
        }

        /// <summary>
        /// Before each record is written, an MA310 record runs ToValues; other record types pass
        /// through unchanged.
        /// </summary>
        private void OnBeforeWriteRecord(EngineBase engine, BeforeWriteEventArgs<object> e)
        {
            if (e != null)
            {
                MA310 ma310 = e.Record as MA310;
                if (ma310 != null) ma310.ToValues();
            }
        }

        /// <summary>
        /// Filtering tests the raw line text, so a filter string matching anywhere in the line
        /// keeps it, not only a match at the start.
        /// </summary>
        private void OnBeforeReadRecord(EngineBase engine, BeforeReadEventArgs<object> e)
        {
            if (e != null)
            {
                if (_filterList.Count > 0)
                {
                    // For example, with filters ["A", "B"], a line containing neither is skipped
                    // and a line containing "B" anywhere is kept.
                    if (!_filterList.Any(s => e.RecordLine.Contains(s))) e.SkipThisRecord = true;
                }
            }
        }

        /// <summary>
        /// Runs once per parsed record in file order. An MA010 or MA010X record is therefore
        /// converted only if its MA000 line came earlier.
        /// </summary>
        private void OnAfterReadRecord(EngineBase engine, AfterReadEventArgs<object> e)
        {
            if (e != null)
            {
                var header = e.Record as MA000;
                if (header != null) _header = header;

                var ma300 = e.Record as MA310;
                // The split uses the delimiter current at read time, so changing the separator
                // after reading does not re-split stored items.
                if (ma300 != null) ma300.ToItems(_delimiter);

                var ma010 = e.Record as MA010;
                // The unit test upper-cases first, so "i" and "I" both trigger Convert(2, false);
                // a null unit or null header skips it.
                if (ma010 != null && _header != null && _header.Unit != null && _header.Unit.ToUpper().Equals("I")) ma010.Convert(2, false);

                var ma010X = e.Record as MA010X;
                if (ma010X != null && _header != null && _header.Unit != null && _header.Unit.ToUpper().Equals("I")) ma010X.Convert(2, false);
            }
        }
        #endregion

        #region  public
        /// <summary>
        /// Errors are collected rather than thrown (SaveAndContinue), with at most 15 kept. The
        /// records that did parse are still returned and stored in _data.
        /// </summary>
        public object[] ReadData(string fileName, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            // The detected encoding stays on the engine, so later WriteData calls write with the
            // encoding of the last file read.
            _engine.Encoding = UDetect.DetectTextFileEncoding(fileName);
            _data = _engine.ReadFile(fileName);

            // With showErrorDialog false the errors stay available through HasErrors and GetErrors
            // instead.
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                var exceptionDlgService = ApplicationServices.GetService<IExceptionDialogService>();
                // No dialog is shown if no IExceptionDialogService is registered; the method still
                // returns the data.
                if (exceptionDlgService != null)
                {
                    var errLog = GetErrors();
                    string errMsg = string.Format(Phrase2String.GetString("FileReadError"), fileName);
                    exceptionDlgService.ShowDialog(Phrase2String.GetString("TitleError"), errMsg, errLog.ToString());
                }
            }
            return _data;
        }

        /// <summary>
        /// Writes the given records with the same error handling as ReadData. The encoding is not
        /// set here, so it is whatever the engine holds from earlier.
        /// </summary>
        public void WriteData(string fileName, object[] data, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            _engine.WriteFile(fileName, data);
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                var exceptionDlgService = ApplicationServices.GetService<IExceptionDialogService>();
                if (exceptionDlgService != null)
                {
                    var errLog = GetErrors();
                    string errMsg = string.Format(Phrase2String.GetString("FileWriteError"), fileName);
                    exceptionDlgService.ShowDialog(Phrase2String.GetString("TitleError"), errMsg, errLog.ToString());
                }
            }
        }

        /// <summary>
        /// Same as the object[] overload, but takes a typed sequence of records.
        /// </summary>
        public void WriteData(string fileName, IEnumerable<Interface.Base> data, bool showErrorDialog = true)
        {
            _engine.RecordSelector = CustomSelector;
            _engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            _engine.ErrorManager.ErrorLimit = 15;
            _engine.WriteFile(fileName, data);
            if (_engine.ErrorManager.HasErrors & showErrorDialog)
            {
                var exceptionDlgService = ApplicationServices.GetService<IExceptionDialogService>();
                if (exceptionDlgService != null)
                {
                    var errLog = GetErrors();
                    string errMsg = string.Format(Phrase2String.GetString("FileWriteError"), fileName);
                    exceptionDlgService.ShowDialog(Phrase2String.GetString("TitleError"), errMsg, errLog.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the whole file (showing the error dialog on failures), also updating _data, and
        /// wraps each record that casts to MA010 in a ComponentInfo.
        /// </summary>
        public IEnumerable<ComponentInfo> ReadComponentData(string fileName)
        {
            var bomClist = new System.Collections.ObjectModel.Collection<ComponentInfo>();
            object[] data = ReadData(fileName);
            foreach (var o in data)
            {
                var info = o as MA010;
                if (info != null)
                    bomClist.Add(new ComponentInfo(info));
            }
            return bomClist;
        }

        /// <summary>
        /// Merges edited quantities back into the MA010 records of the last read. It then writes
        /// every record of that read, not just the components, to fileName.
        /// </summary>
        public void WriteComponentData(string fileName, IEnumerable<ComponentInfo> data)
        {
            foreach (object o in _data)
            {
                var info = o as MA010;
                if (info != null)
                {
                    if (data != null)
                    {
                        // Matching is by Id; if several components share an Id, the last one's
                        // quantities are kept. With null data, only the unit conversion runs.
                        foreach (ComponentInfo component in data.Where(component => component.Id == info.Id))
                        {
                            info.FormatTargetQuantity = component.FormatTargetQuantity;
                            info.FormatRemainingQuantity = component.FormatRemainingQuantity;
                        }
                    }
                    // Convert(4, true) is applied to the stored records themselves, so _data is
                    // changed in place before writing.
                    if (_header != null && _header.Unit != null && _header.Unit.ToUpper().Equals("I"))
                        info.Convert(4, true);
                }
            }
            WriteData(fileName, _data);
        }

        /// <summary>
        /// Builds one line per saved error in the form "record text, exception message". The result
        /// is empty when the last operation had no errors.
        /// </summary>
        public StringBuilder GetErrors()
        {
            var sb = new StringBuilder();
            foreach (var errInfo in _engine.ErrorManager.Errors)
            {
                sb.AppendFormat("{0}, {1}", errInfo.RecordString, errInfo.ExceptionInfo.Message);
                sb.AppendLine();
            }
            return sb;
        }

        /// <summary>
        /// Reflects only the most recent read or write, since the error manager belongs to the
        /// shared engine.
        /// </summary>
        public bool HasErrors()
        {
            return _engine.ErrorManager.HasErrors;
        }

        /// <summary>
        /// A null or empty array clears the filter so later reads keep every line; otherwise the
        /// array replaces any earlier filter.
        /// </summary>
        public void AddFilterListOfTypes(string[] filterTypes)
        {
            if (EnumerableExtensions.IsNullOrEmpty(filterTypes))
            {
                _filterList.Clear();
                return;
            }
            _filterList.Clear();
            _filterList.AddRange(filterTypes);
        }

        /// <summary>
        /// A null or empty separator is ignored and leaves the current delimiter unchanged.
        /// </summary>
        public void SetFileSeparator(string separator)
        {
            if (EnumerableExtensions.IsNullOrEmpty(separator)) return;
            _delimiter = separator;
            // Sets the delimiter on the engine-level options and on each per-record option set, so
            // every delimited record type parses with the same separator.
            var dro = _engine.Options as DelimitedRecordOptions;
            if (dro != null) dro.Delimiter = separator;
            var recordOptions = _engine.MultiRecordOptions();
            if (recordOptions != null)
                foreach (RecordOptions option in recordOptions)
                {
                    var d = option as DelimitedRecordOptions;
                    if (d != null) d.Delimiter = separator;
                }
        }
        #endregion

        #region Custom Selector
        /// <summary>
        /// Tests prefixes in a fixed order and returns on the first match, so when one description
        /// begins with another, the earlier test wins.
        /// </summary>
        public Type CustomSelector(MultiRecordEngine engine, string record)
        {
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA000)))
                return typeof(MA000);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA010)))
            {
                // The check is case-sensitive on two spellings only, so a line containing "rest"
                // in lower case still becomes MA010.
                if (record.Contains("Rest") || record.Contains("REST"))
                {
                    return typeof(MA010X);
                }
                return typeof(MA010);
            }
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA200)))
                return typeof(MA200);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA205)))
                return typeof(MA205);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA220)))
            {
                // For example, a line with 7 delimiters splits into 8 parts and becomes MA220X,
                // while one with 6 splits into 7 and stays MA220.
                string[] substrings = record.Split(new[] { _delimiter }, StringSplitOptions.None);
                if (substrings.Length > 7)
                    return typeof(MA220X);
                return typeof(MA220);
            }
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA250)))
                return typeof(MA250);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA300)))
                return typeof(MA300);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA310)))
                return typeof(MA310);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA319)))
                return typeof(MA319);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA320)))
                return typeof(MA320);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA325)))
                return typeof(MA325);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA330)))
                return typeof(MA330);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA332)))
                return typeof(MA332);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA340)))
                return typeof(MA340);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA350)))
                return typeof(MA350);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA360)))
                return typeof(MA360);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA400)))
                return typeof(MA400);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA410)))
                return typeof(MA410);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA419)))
                return typeof(MA419);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA420)))
                return typeof(MA420);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA430)))
                return typeof(MA430);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA440)))
                return typeof(MA440);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA450)))
                return typeof(MA450);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA460)))
                return typeof(MA460);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA600)))
                return typeof(MA600);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA605)))
                return typeof(MA605);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA610)))
                return typeof(MA610);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA619)))
                return typeof(MA619);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA620)))
                return typeof(MA620);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA630)))
                return typeof(MA630);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA640)))
                return typeof(MA640);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA650)))
                return typeof(MA650);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA660)))
                return typeof(MA660);
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA700)))
                return typeof(MA700);

            // MA999 lines get the same Interface.Base type as lines that match no prefix.
            if (record.StartsWith(EnumUtil.GetDescription(Components.Types.MA999)))
            {
                //currently unsupported; just fake it here
                return typeof(Interface.Base);
            }

            return typeof(Interface.Base);

        }
        #endregion
    }
}
