/*
 * Backs a print or edit dialog for one element, the first item of the passed collection, whose
 * settings can be loaded from and saved to printer files. In extension mode the constructor
 * requests the last printer file path through a notification message, loads that file, and points
 * the file-info provider at it. Save and Load go through the file dialog service and report the
 * chosen path back with the same kind of message. GetFileInfos and SetFileInfos are virtual hooks
 * that convert between elements and file content. Element edits set Modified, which adds a marker
 * to the title and, in extension mode, makes OK ask whether to save.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.Dialogs.Component;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class PrintSelectionElementDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// A localisation key passed to Phrase2String, not the filter text itself.
        /// </summary>
        private const string PrinterFileFilter = "PrinterFileFilter";
        private const string PrinterFileExtension = "mpf";

        /// <summary>
        /// Holds the current printer file; its FileInfo is replaced on every load with a path and
        /// on every save.
        /// </summary>
        private readonly PrinterInfoFileHandler _printerInfosFile = new PrinterInfoFileHandler();

        private readonly MeasureUnits _measureUnits = new MeasureUnits();

        private readonly UnitTextViewModel _itemLengthText = new UnitTextViewModel("ElementLength");
        private readonly UnitTextViewModel _itemWidthText = new UnitTextViewModel("ElementWidth");

        [Import]
        private IFileDialogService FileDialogService { get; set; }
        [Import]
        private IFileInfoProvider FileInfoProvider { get; set; }

        /// <summary>
        /// Extension mode selects the Print button text and enables file handling; otherwise the
        /// dialog only edits and shows OK.
        /// </summary>
        public PrintSelectionElementDialogViewModel(ElementCollection elements, bool extensionMode = true)
        {
            ExtentionMode = extensionMode;
            ButtonText = extensionMode ? Phrase2String.GetString("ButtonPrint") : Phrase2String.GetString("ButtonOK");

            // An empty collection leaves Element null, and the subscription below then throws, so
            // at least one element is required.
            Element = elements.FirstOrDefault();
            Elements = elements;

            if (ExtentionMode)
            {
                var filePathName = SendNotificationMessageAction<string>("GetPrinterFilePathName");
                // File access is skipped in the designer.
                if (!IsInDesignMode)
                {
                    LoadPrinterFile(filePathName);
                    // When no path came back, or it differs from the handler's full name, the
                    // provider is pointed at the handler's own file. FilePathName is shown only if
                    // that file exists.
                    if (string.IsNullOrEmpty(filePathName) || !filePathName.Equals(_printerInfosFile.FileInfo.FullName))
                    {
                        FileInfoProvider.Init(_printerInfosFile.FileInfo.FullName);
                        if (FileInfoProvider.Exists) FilePathName = FileInfoProvider.FullName;
                    }
                }
            }
            Element.PropertyChanged += OnPropertyChanged;
            SetPageTitle();
        }

        #region Properties

        public bool DialogResult { get; set; }

        /// <summary>
        /// A plain property without change notification; the title reflects it only when
        /// SetPageTitle runs.
        /// </summary>
        public bool Modified { get; set; }

        public ComponentInfo Element { get; set; }
        public ElementCollection Elements { get; set; }

        private string _filePathName;
        public string FilePathName
        {
            get { return _filePathName; }
            set { Set(() => FilePathName, ref _filePathName, value); }
        }

        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set { Set(() => ButtonText, ref _buttonText, value); }
        }

        private bool _extentionMode;
        public bool ExtentionMode
        {
            get { return _extentionMode; }
            set { Set(() => ExtentionMode, ref _extentionMode, value); }
        }

        public MeasureUnits MeasureUnits
        {
            get { return _measureUnits; }
        }

        public string ItemLengthText
        {
            get { return _itemLengthText.Text; }
        }

        public string ItemWidthText
        {
            get { return _itemWidthText.Text; }
        }

        #endregion

        #region BaseViewModel

        #region Commands

        public ICommand CommandButtonOk { get; set; }
        public ICommand CommandButtonLoad { get; set; }
        public ICommand CommandButtonSave { get; set; }
        public ICommand CommandButtonReset { get; set; }

        #endregion

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Fills the [Import] properties. FileInfoProvider and FileDialogService stay unset
            // until this composition has happened.
            ApplicationServices.ComposeParts(this);
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
            CommandButtonLoad = new RelayCommand(OnCommandButtonLoad, () => true);
            CommandButtonSave = new RelayCommand(OnCommandButtonSave, () => true);
            CommandButtonReset = new RelayCommand(OnCommandButtonReset, () => true);
        }

        protected override void OnWindowUnloaded(RoutedEventArgs e)
        {
            Element.PropertyChanged -= OnPropertyChanged;
            base.OnWindowUnloaded(e);
        }


        #endregion

        #region CommandInterface
        /// <summary>
        /// Restores Length after Reset, so for example a Length of 2500 survives while every other
        /// setting is reset.
        /// </summary>
        private void OnCommandButtonReset()
        {
            var l = Element.Length;
            Element.Reset();
            Element.Length = l;
        }

        private void OnCommandButtonSave()
        {
            // An unavailable service makes this a no-op. A cancelled dialog returns an empty name,
            // so nothing is written and Modified keeps its value.
            if (FileDialogService == null) return;
            string initialDirectory = FileInfoProvider.Directory.FullName;
            string filename = FileDialogService.GetNameOfFileToSave(
                Phrase2String.GetString(PrinterFileFilter), initialDirectory, _printerInfosFile.FileInfo.Name, PrinterFileExtension);
            if (string.IsNullOrEmpty(filename)) return;
            // The new path is announced before the file is written.
            SendNotificationMessage("SetPrinterFilePathName", filename);

            SavePrinterFile(filename);
            SetPageTitle();
        }

        private void OnCommandButtonLoad()
        {
            if (FileDialogService == null) return;
            string initialDirectory = FileInfoProvider.Directory.FullName;
            string filename = FileDialogService.GetNameOfFileToOpen(
                                Phrase2String.GetString(PrinterFileFilter), initialDirectory);
            if (string.IsNullOrEmpty(filename)) return;
            // Initialises the provider before loading, so the title reflects the chosen file even
            // if the file does not exist.
            FileInfoProvider.Init(filename);
            SendNotificationMessage("SetPrinterFilePathName", filename);

            LoadPrinterFile(filename);
            SetPageTitle();
        }

        private void OnCommandButtonOk()
        {
            // Outside extension mode OK always closes. In extension mode the window closes only if
            // OnCanClose agrees, and DialogResult stays false while it remains open.
            DialogResult = !ExtentionMode || OnCanClose();
            if (DialogResult) OnWindowClose();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true when nothing changed. No closes without saving. Cancel, or any other
        /// result, keeps the window open, and so does a missing message box service.
        /// </summary>
        protected bool OnCanClose()
        {
            if (Modified)
            {
                var dialogService = ApplicationServices.GetService<IMessageBoxService>();
                if (dialogService == null) return false;
                switch (dialogService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("SaveModifiedTitle"),
                    Text = Phrase2String.GetString("SaveModifiedDetail"),
                    Icon = MessageBoxImage.Warning,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DeclineButton = Phrase2String.GetString("ButtonNo"),
                    CancelButton = Phrase2String.GetString("ButtonCancel"),
                    DefaultResult = MessageDialogResult.Cancel
                }))
                {
                    case MessageDialogResult.Accept:
                        // Yes saves through the file dialog. If the user cancels that dialog, the
                        // window stays open.
                        OnCommandButtonSave();
                        return !Modified;
                    case MessageDialogResult.Decline:
                        return true;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The base writes a one-item collection holding only Element.
        /// </summary>
        protected virtual void SetFileInfos(PrinterInfoFile infoFile)
        {
            var elements = new ElementCollection { Element };
            infoFile.FileContent.CopyFrom(elements);
        }

        protected virtual void GetFileInfos(PrinterInfoFile infoFile)
        {
            var l = Element.Length;
            // Merges the first file entry into Element but keeps its current Length. The load
            // counts as the unmodified baseline.
            Element.MergedFrom(infoFile.FileContent.FirstOrDefault());
            Element.Length = l;

            Modified = false;
        }

        private void LoadPrinterFile(string filePathName)
        { 
            // With an empty path the handler keeps its current FileInfo, so that file is tried
            // instead. FilePathName then takes the empty argument if that file exists. If no file
            // exists, nothing is loaded and FilePathName is left unchanged.
            if (!string.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _printerInfosFile.FileInfo = new FileInfo(filePathName);
            }

            if (_printerInfosFile.FileExists())
            {
                var infoFile = _printerInfosFile.Load();
                GetFileInfos(infoFile);
                FilePathName = filePathName;
            }
        }
        private void SavePrinterFile(string filename)
        {
            // Modified is cleared before writing, so the title drops its marker once the save
            // finishes.
            Modified = false;
            FilePathName = filename;
            _printerInfosFile.FileInfo = new FileInfo(filename);

            var infoFile = new PrinterInfoFile();
            SetFileInfos(infoFile);
            _printerInfosFile.Save(infoFile);

            // Re-initialising the provider after the write lets Exists report the new file for the
            // title.
            FileInfoProvider.Init(filename);
        }

        protected void SetPageTitle()
        {
            // For example, headline H, file plan.mpf and unsaved edits give "H - [plan.mpf *]".
            // With no existing file the same state gives "H *".
            var pageTitle = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
            var headline = ExtentionMode ? Phrase2String.GetString("LabelPrintPage") : Phrase2String.GetString("LabelEditPage");
            var modified = Modified ? " *" : "";
            Title = !string.IsNullOrEmpty(pageTitle) ?
                    string.Format("{0} - [{1}{2}]", headline, pageTitle, modified) : headline + modified;
        }

        #endregion

        #region Event-Handling

        /// <summary>
        /// Any element property change counts as an edit, including the writes made by Reset and by
        /// loading.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Modified = true;
            SetPageTitle();
        }

        #endregion
    }
}
