/*
 * Backs a label designer page: it holds the current ThermalLabel, the active drawing tool with a
 * preset template item, the selection and its size text, zoom and grid options, and a modified
 * flag. The constructor composes the imports, reads the stored file path and option settings
 * through notification messages, loads the label file and sets the page header; Terminate writes
 * the grid and zoom options back. Commands open setup dialogs through imported services and copy
 * their results onto the label or the selected item. The editor in the view holds the label
 * content, so saving, printing and label resizing pull it back through GetLabelDocumentEvent,
 * while item edits and reordering go out through UpdateSelectionItemsPropertiesEvent and
 * SetOrderEvent. Edits made through the property, font and order commands set Modified, which
 * OnCanChanged checks before the page may be left.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;
using Neodynamic.Windows.ThermalLabelEditor;
using GalaSoft.MvvmLight.CommandWpf;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.LabelPrintPage.ViewModel
{
    public class LabelPrintViewModel : PageViewModel
    {
        #region Private fields

        /// <summary>
        /// These are phrase keys, not filter strings: Phrase2String turns them into the localized
        /// filters handed to the open and save dialogs.
        /// </summary>
        private const string FileFilter = "LabelPrinterFileFilter";
        private const string FileFilterSave = "LabelPrinterFileFilterSave";
        /// <summary>
        /// Default extension handed to the save dialog, written without a leading dot.
        /// </summary>
        private const string FileExtension = "tl";

        /// <summary>
        /// Starts false, so Properties stays disabled until SelectedItem is first assigned; after
        /// that it is true for null (label settings) and single items, and false for a multiple
        /// selection.
        /// </summary>
        private bool _canExecuteCommandProperties;

        /// <summary>
        /// Its FileInfo names the file that is loaded when no path was stored. Open and save
        /// replace it, and the save dialog proposes its current name.
        /// </summary>
        private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
        /// <summary>
        /// Obtained once in the constructor; Terminate writes the grid and zoom values back into
        /// this same object.
        /// </summary>
        private readonly LabelPrinterOptionSettings _labelPrinterOptionSettings;

        /// <summary>
        /// Holds only until the constructor applies the stored GridSize.
        /// </summary>
        private double _gridSize = 0.1;
        private string _filePathName;
        private EditorTool _activeTool;
        private Item _activeToolItem;
        private Item _selectedItem;
        private Rect _selectedArea;
        private LabelDocument _labeldocument;
        private ThermalLabel _thermalLabel = new ThermalLabel();
        private double _zoom;
        private string _selectionInfo;
        private string _headerText;

        private bool _showGrid;
        private bool _snapToGrid;

        /// <summary>
        /// Set by item edits, label property changes and reordering, and cleared by load and save;
        /// OnCanChanged prompts while it is true.
        /// </summary>
        private bool _modified;

        #endregion

        #region Import

        /// <summary>
        /// All imports are filled by ApplicationServices.ComposeParts in the constructor, so none
        /// of them is available before that call.
        /// </summary>
        [Import]
        IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        IFileDialogService FileDialogService { get; set; }

        [Import]
        ILabelSetupDialogService LabelSetupDialogService { get; set; }

        [Import]
        IFontSetupDialogService FontSetupDialogService { get; set; }

        [Import]
        ITextItemSetupDialogService TextItemSetupDialogService { get; set; }

        [Import]
        IShapeItemSetupDialogService ShapeItemSetupDialogService { get; set; }

        [Import]
        IBarcodeItemSetupDialogService BarcodeItemSetupDialogService { get; set; }

        [Import]
        IImageItemSetupDialogService ImageItemSetupDialogService { get; set; }

        [Import]
        IPrintJobSetupDialogService PrintJobSetupDialogService { get; set; }

        [Import]
        IPrintDataService PrintDataService { get; set; }

        #endregion

        #region events

        /// <summary>
        /// Raised after a dialog has changed the selected item so the view can refresh it; raising
        /// it also marks the document modified.
        /// </summary>
        public event EventHandler UpdateSelectionItemsPropertiesEvent;
        /// <summary>
        /// A handler is expected to put the editor's current label into the args' ThermalLabel;
        /// save, print and label resizing read it from there.
        /// </summary>
        public event EventHandler<LabelDocumentEventArgs> GetLabelDocumentEvent;
        /// <summary>
        /// Carries the requested ItemOrder to the view, which reorders the items it holds.
        /// </summary>
        public event EventHandler<ItemOrderEventArgs> SetOrderEvent;

        #endregion

        #region Properties

        #region Commands

        public ICommand CommandNew { get; set; }

        public ICommand CommandOpenFile { get; set; }

        public ICommand CommandSaveFile { get; set; }

        public ICommand CommandPrint { get; set; }

        public ICommand CommandPointer { get; set; }

        public ICommand CommandRect { get; set; }

        public ICommand CommandCircle { get; set; }

        public ICommand CommandLine { get; set; }

        public ICommand CommandProperties { get; set; }

        public ICommand CommandText { get; set; }

        public ICommand CommandImage { get; set; }

        public ICommand CommandBarcode { get; set; }

        public ICommand CommandZoomIn { get; set; }

        public ICommand CommandZoomOut { get; set; }

        public ICommand CommandZoom100 { get; set; }

        public ICommand CommandSetFont { get; set; }

        public ICommand CommandSetOrder { get; set; }

        #endregion

        /// <summary>
        /// Receives the context menu's opening event args so the entries shown can match the
        /// current selection.
        /// </summary>
        public ICommand OpenToCommand { get; set; }

        public string FilePathName
        {
            get { return _filePathName; }
            set
            {
                _filePathName = value;
                OnPropertyChanged("FilePathName");
            }
        }

        public EditorTool ActiveTool
        {
            get { return _activeTool; }
            set
            {
                _activeTool = value;
                OnPropertyChanged("ActiveTool");
            }
        }

        public Item ActiveToolItem
        {
            get { return _activeToolItem; }
            set
            {
                _activeToolItem = value;
                OnPropertyChanged("ActiveToolItem");
            }
        }

        public Item SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;

                // A MultipleSelectionItem disables Properties. Any other value, null included,
                // enables it, and a null selection makes Properties open the label setup instead
                // of an item dialog.
                _canExecuteCommandProperties = !(_selectedItem is MultipleSelectionItem);

                // Clearing the selection empties the size text here rather than waiting for a
                // SelectedArea update.
                if (_selectedItem == null)
                    SelectionInfo = "";

                OnPropertyChanged("SelectedItem");
            }
        }

        public Rect SelectedArea
        {
            get { return _selectedArea; }
            set
            {
                _selectedArea = value;

                // Each area change rebuilds SelectionInfo from the new rectangle.
                SetSelectionInfo(_selectedArea);

                OnPropertyChanged("SelectedArea");
            }
        }

        /// <summary>
        /// Builds the status text for the selected rectangle in the label's unit with four
        /// decimals. It empties the text when the area lacks a positive width and height.
        /// </summary>
        private void SetSelectionInfo(Rect selectedArea)
        {
            // An empty or collapsed rectangle, with zero width or zero height, produces no text.
            if (selectedArea.Width > 0 && selectedArea.Height > 0)
            {
                string unit;
                // Picks a short unit suffix. Inch, dot, pica and point get fixed abbreviations;
                // any other unit uses its enum name in lower case, so UnitType.Mm shows as mm.
                if (ThermalLabel.UnitType == UnitType.Inch)
                    unit = "in";
                else if (ThermalLabel.UnitType == UnitType.Dot)
                    unit = "dpi";
                else if (ThermalLabel.UnitType == UnitType.Pica)
                    unit = "pc";
                else if (ThermalLabel.UnitType == UnitType.Point)
                    unit = "pt";
                else
                    unit = ThermalLabel.UnitType.ToString().ToLower();

                // Index 0 is the unit, repeated after every value; indexes 1 to 4 are X, Y, width
                // and height.
                var args = new object[]
                    {
                        unit,
                        _selectedArea.X,
                        _selectedArea.Y,
                        _selectedArea.Width,
                        _selectedArea.Height
                    };

                const string decimalFormat = "0";
                // "0" padded right to length 4 gives "0000", so every placeholder reads
                // {n:0.0000}.
                string leadingZeros = decimalFormat.PadRight(4, '0');

                var height = Phrase2String.GetString("LabelSetupHeight");
                var width = Phrase2String.GetString("LabelSetupWidth");
                // Example: X 12.5, Y 3, width 40 and height 20 in mm give "X: 12.5000 mm   Y:
                // 3.0000 mm   ". The localized width and height labels follow with 40.0000 mm and
                // 20.0000 mm.
                SelectionInfo = String.Format("X: {1:" + decimalFormat + "."
                                              + leadingZeros + "} {0}   Y: {2:" + decimalFormat + "."
                                              + leadingZeros + "} {0}   " + width + " {3:" + decimalFormat + "."
                                              + leadingZeros + "} {0}   " + height + " {4:" + decimalFormat + "."
                                              + leadingZeros + "} {0}", args);
            }
            else
                SelectionInfo = "";
        }

        public LabelDocument LabelDocument
        {
            get { return _labeldocument; }
            set
            {
                _labeldocument = value;
                OnPropertyChanged("LabelDocument");
            }
        }

        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set
            {
                _thermalLabel = value;
                OnPropertyChanged("ThermalLabel");
            }
        }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                OnPropertyChanged("Zoom");
            }
        }

        public string SelectionInfo
        {
            get { return _selectionInfo; }
            set
            {
                _selectionInfo = value;
                OnPropertyChanged("SelectionInfo");
            }
        }

        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                // Pushes the header to the page frame through a notification before raising the
                // local change.
                SendNotificationMessage("SetPageHeaderDetail", _headerText);
                OnPropertyChanged("HeaderText");
            }
        }

        public double GridSize
        {
            get
            {
                return _gridSize;
            }
            set
            {
                // Only an exact zero is replaced by 1, so the grid spacing is never zero; any
                // other value, negative ones included, passes unchanged.
                if (value == 0)
                    value = 1;

                Set(() => GridSize, ref _gridSize, value);
            }
        }

        public bool ShowGrid
        {
            get
            {
                return _showGrid;
            }
            set
            {
                Set(() => ShowGrid, ref _showGrid, value);
            }
        }

        public bool SnapToGrid
        {
            get
            {
                return _snapToGrid;
            }
            set
            {
                Set(() => SnapToGrid, ref _snapToGrid, value);
            }
        }
        public bool Modified
        {
            get { return _modified; }
            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }
        #endregion

        #region Konstruktoren

        public LabelPrintViewModel()
        {
            // Composition has to run first because the file steps below call the imported
            // FileInfoProvider.
            ApplicationServices.ComposeParts(this);

            // The stored label file path may be null or empty; in that case the handler's own file
            // is loaded.
            var filePathName = SendNotificationMessageAction<string>("GetLabelPrinterListFilePathName");
            _labelPrinterOptionSettings = SendNotificationMessageAction<LabelPrinterOptionSettings>("GetLabelPrinterOptionSettings");

            // The options come from the stored settings. GridSize goes through its setter, so a
            // stored 0 becomes 1.
            ShowGrid = _labelPrinterOptionSettings.ShowGrid;
            SnapToGrid = _labelPrinterOptionSettings.SnapToGrid;
            GridSize = _labelPrinterOptionSettings.GridSize;
            Zoom = _labelPrinterOptionSettings.Zoom;

            // File loading is skipped in the designer, which leaves the default ThermalLabel from
            // the field initializer.
            if (!IsInDesignMode)
            {
                LoadLabelPrinterListFile(filePathName);

                if (String.IsNullOrEmpty(filePathName))
                    FileInfoProvider.Init(_labelPrinterFile.FileInfo.FullName);

                // This branch runs when no path was stored, or when the loaded file differs from
                // the stored path. It points the provider at the handler's file and sets
                // FilePathName to its full name, overriding the value LoadLabelPrinterListFile
                // set.
                if (String.IsNullOrEmpty(filePathName) || !filePathName.Equals(_labelPrinterFile.FileInfo.FullName))
                {
                    FileInfoProvider.Init(_labelPrinterFile.FileInfo.FullName);
                    FilePathName = FileInfoProvider.FullName;
                }
            }

            // Runs after the provider is initialized, since the header reads its Exists and Name.
            SetPageHeader();
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Wires each command to its handler and can-execute check. SetOrder takes the ItemOrder
        /// from the command parameter, but its can-execute ignores that parameter.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandNew = new RelayCommand(OnCommandNew, CanExecuteCommandNew);
            CommandOpenFile = new RelayCommand(OnCommandOpenFile, CanExecuteCommandOpenFile);
            CommandSaveFile = new RelayCommand(OnCommandSaveFile, CanExecuteCommandSaveFile);
            CommandPrint = new RelayCommand(OnCommandPrint, CanExecuteCommandPrint);
            CommandPointer = new RelayCommand(OnCommandPointer, CanExecuteCommandPointer);
            CommandRect = new RelayCommand(OnCommandRect, CanExecuteCommandRect);
            CommandCircle = new RelayCommand(OnCommandCircle, CanExecuteCommandCircle);
            CommandLine = new RelayCommand(OnCommandLine, CanExecuteCommandLine);
            CommandProperties = new RelayCommand(OnCommandProperties, CanExecuteCommandProperties);
            CommandText = new RelayCommand(OnCommandText, CanExecuteCommandText);
            CommandImage = new RelayCommand(OnCommandImage, CanExecuteCommandImage);
            CommandBarcode = new RelayCommand(OnCommandBarcode, CanExecuteCommandBarcode);
            CommandZoom100 = new RelayCommand(OnCommandZoom100, CanExecuteCommandZoom100);
            CommandZoomIn = new RelayCommand(OnCommandZoomIn, OnCanExecuteCommandZoomIn);
            CommandZoomOut = new RelayCommand(OnCommandZoomOut, OnCanExecuteCommandZoomOut);
            CommandSetFont = new RelayCommand(OnCommandSetFont, CanExecuteCommandSetFont);
            CommandSetOrder = new RelayCommand<ItemOrder>(OnCommandSetOrder, order => CanExecuteCommandSetOrder());

            OpenToCommand = new RelayCommand<RoutedEventArgs>(OnContextMenuOpen);
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Pointer is the starting tool until a shape, text, image or barcode command replaces
            // it.
            ActiveTool = EditorTool.Pointer;
        }

        /// <summary>
        /// Copies the current grid and zoom options into the settings object from the constructor
        /// before the base cleanup runs.
        /// </summary>
        protected override void Terminate()
        {
            _labelPrinterOptionSettings.ShowGrid = ShowGrid;
            _labelPrinterOptionSettings.SnapToGrid = SnapToGrid;
            _labelPrinterOptionSettings.GridSize = GridSize;
            _labelPrinterOptionSettings.Zoom = Zoom;
            
            base.Terminate();
        }
        /// <summary>
        /// Decides whether the page may be left. With no unsaved changes it allows this; otherwise
        /// it asks Yes, No or Cancel, with Cancel as the default.
        /// </summary>
        protected override bool OnCanChanged()
        {
            if (Modified)
            {
                var messageBoxService = ApplicationServices.GetService<IMessageBoxService>();

                // Without a message box service the change is refused and the edits stay.
                if (messageBoxService == null)
                    return false;

                switch (messageBoxService.ShowMessageDialog(new MessageDialogInfo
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
                    // Yes runs the save command. If the save dialog is cancelled, Modified stays
                    // true and the change is refused.
                    case MessageDialogResult.Accept:
                        OnCommandSaveFile();
                        return !Modified;
                    // Cancel and any unexpected result keep the page; No leaves it without saving.
                    case MessageDialogResult.Cancel:
                        return false;
                    case MessageDialogResult.Decline:
                        return true;
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adjusts the context menu as it opens, relying on the menu's item order. Properties sits
        /// at index 4 with its separator at 5, and the format separator is at 7 with the format
        /// entry at 8.
        /// </summary>
        private void OnContextMenuOpen(RoutedEventArgs ea)
        {
            if (ea != null)
            {
                var oc = ea.OriginalSource as ContextMenu;

                if (oc != null)
                {
                    // An entry at that index that is not a MenuItem yields null and is left
                    // untouched.
                    var propertiesMenuItem = oc.Items[4] as MenuItem;
                    if (propertiesMenuItem != null)
                    {
                        // The properties entry shows only for text and barcode items, and its
                        // separator takes the same visibility.
                        if (SelectedItem is TextItem || SelectedItem is BarcodeItem)
                            propertiesMenuItem.Visibility = Visibility.Visible;
                        else
                            propertiesMenuItem.Visibility = Visibility.Collapsed;

                        var propertiesSeparator = oc.Items[5] as Separator;
                        if (propertiesSeparator != null)
                            propertiesSeparator.Visibility = propertiesMenuItem.Visibility;
                    }

                    var formatMenuItem = oc.Items[8] as MenuItem;
                    if (formatMenuItem != null)
                    {
                        // Made visible first, then titled for the selected item's kind. It is
                        // collapsed again for a null selection or any type not listed below.
                        formatMenuItem.Visibility = Visibility.Visible;
                        if (SelectedItem is TextItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatText");
                        else if (SelectedItem is BarcodeItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatBarcode");
                        else if (SelectedItem is RectangleShapeItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatRect");
                        else if (SelectedItem is EllipseShapeItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatEllipse");
                        else if (SelectedItem is LineShapeItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatLine");
                        else if (SelectedItem is ImageItem)
                            formatMenuItem.Header = Phrase2String.GetString("MenuFormatImage");
                        else
                            formatMenuItem.Visibility = Visibility.Collapsed;

                        var formatSeparator = oc.Items[7] as Separator;
                        if (formatSeparator != null)
                            formatSeparator.Visibility = formatMenuItem.Visibility;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the label setup dialog with defaults of a 100 by 100 label in Mm units, gap 3,
        /// grid 1, and the grid hidden and unsnapped. On OK it replaces ThermalLabel with an empty
        /// label of the chosen size, unit and gap, then applies the grid options.
        /// </summary>
        private void OnCommandNew()
        {
            var labelSetupParam = new LabelSetupParam
            {
                Height = 100,
                Width = 100,
                GapLength = 3,
                LabelUnit = UnitType.Mm,
                GridSize = 1,
                ShowGrid = false,
                SnapToGrid = false
            };

            if (LabelSetupDialogService.OpenDialog(labelSetupParam))
            {
                var thermalLabel = new ThermalLabel
                {
                    Width = labelSetupParam.Width,
                    Height = labelSetupParam.Height,
                    UnitType = labelSetupParam.LabelUnit,
                    GapLength = labelSetupParam.GapLength
                };

                ThermalLabel = thermalLabel;
                GridSize = labelSetupParam.GridSize;
                ShowGrid = labelSetupParam.ShowGrid;
                SnapToGrid = labelSetupParam.SnapToGrid;
            }
        }

        private bool CanExecuteCommandNew()
        {
            return true;
        }

        /// <summary>
        /// Loads the file and replaces ThermalLabel with its content. With a path, the handler's
        /// FileInfo becomes the provider's FileExists result for that path; with a null or empty
        /// path, the handler keeps its current FileInfo.
        /// </summary>
        private void LoadLabelPrinterListFile(string filePathName)
        {
            if (!String.IsNullOrEmpty(filePathName))
            {
                FileInfoProvider.Init(filePathName);
                _labelPrinterFile.FileInfo = FileInfoProvider.FileExists();
            }

            var loadedFile = _labelPrinterFile.Load();
            ThermalLabel = loadedFile.FileContent.ThermalLabel;

            // A fresh load counts as unmodified, and FilePathName takes the argument as given,
            // even when it is empty.
            Modified = false;
            FilePathName = filePathName;
        }

        /// <summary>
        /// Asks for a file in the current file's directory. On a chosen name it points the provider
        /// at it and records it through SetLabelPrinterListFilePathName. It then loads the file and
        /// refreshes the header.
        /// </summary>
        private void OnCommandOpenFile()
        {
            if (LabelSetupDialogService != null)
            {
                var filepath = FileInfoProvider.Directory.FullName;
                var filename = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(FileFilter), filepath);

                // A null or empty name ends the command with nothing changed.
                if (String.IsNullOrEmpty(filename))
                    return;

                FileInfoProvider.Init(filename);

                SendNotificationMessage("SetLabelPrinterListFilePathName", filename);
                LoadLabelPrinterListFile(filename);
                SetPageHeader();
            }
            
        }

        private bool CanExecuteCommandOpenFile()
        {
            return true;
        }

        /// <summary>
        /// Saves under a name from the save dialog, which starts in the current directory and
        /// proposes the current file name with the tl extension. OnCanChanged also calls this for
        /// its Yes answer, and reads Modified afterwards to see whether the save happened.
        /// </summary>
        private void OnCommandSaveFile()
        {
            if (FileDialogService != null)
            {
                var filepath = FileInfoProvider.Directory.FullName;
                var filename = FileDialogService.GetNameOfFileToSave(Phrase2String.GetString(FileFilterSave), filepath, _labelPrinterFile.FileInfo.Name, FileExtension);

                // A null or empty name leaves Modified set, and OnCanChanged relies on that.
                if (String.IsNullOrEmpty(filename))
                    return;

                SendNotificationMessage("SetLabelPrinterListFilePathName", filename);
                SaveLabelPrinterListFile(filename);

                SetPageHeader();
            }
        }

        /// <summary>
        /// Clears Modified and switches the handler's FileInfo and FilePathName to the new path. It
        /// then writes the label supplied through GetLabelDocumentEvent and finally re-points the
        /// provider at the path.
        /// </summary>
        private void SaveLabelPrinterListFile(string filename)
        {
            Modified = false;
            FilePathName = filename;
            _labelPrinterFile.FileInfo = new FileInfo(filename);

            // The label that gets saved is the one the GetLabelDocumentEvent handler supplies, not
            // the ThermalLabel property.
            var thermalLabel = GetLabelDocumentInfo();

            var file = new LabelPrintInfoFile { FileContent = { ThermalLabel = thermalLabel } };
            _labelPrinterFile.Save(file);

            FileInfoProvider.Init(filename);
        }

        /// <summary>
        /// Raises GetLabelDocumentEvent with fresh args and returns whatever ThermalLabel a handler
        /// put in them. If no handler sets it, the args' own initial value comes back.
        /// </summary>
        private ThermalLabel GetLabelDocumentInfo()
        {
            var ev = new LabelDocumentEventArgs();
            GetLabelDocumentEvent.RaiseWith(this, ev);

            return ev.ThermalLabel;
        }

        private bool CanExecuteCommandSaveFile()
        {
            return true;
        }

        /// <summary>
        /// Fetches the stored print settings through a notification and shows the print job dialog
        /// with them. On OK it stores the edited settings back, then prints the label supplied by
        /// GetLabelDocumentEvent with the chosen printer, copy count and orientation.
        /// </summary>
        private void OnCommandPrint()
        {
            var printParam = new PrintJobSetupParam
            {
                PrintOrientation = PrintOrientation.Portrait,
                Copies = 1,
                PrinterSettings = new PrinterSettings()
            };

            printParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");

            if (PrintJobSetupDialogService.OpenDialog(printParam))
            {
                SendNotificationMessage("SetLabelPrinterSettings", printParam);
                var thermalLabel = GetLabelDocumentInfo();
                PrintDataService.PrintLabel(thermalLabel, printParam.PrinterSettings, printParam.Copies, printParam.PrintOrientation);
            }
        }

        private bool CanExecuteCommandPrint()
        {
            // Printing is offered only while a label exists.
            return ThermalLabel != null;
        }

        private void OnCommandPointer()
        {
            ActiveTool = EditorTool.Pointer;
        }

        private bool CanExecuteCommandPointer()
        {
            return true;
        }

        /// <summary>
        /// Shape tools arm the editor with a new template item converted to the label's unit; with
        /// no label, neither the tool nor the item changes.
        /// </summary>
        private void OnCommandRect()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.RectangleShape;
                var rectangleShapeItem = new RectangleShapeItem();
                rectangleShapeItem.ConvertToUnit(ThermalLabel.UnitType);
                ActiveToolItem = rectangleShapeItem;
            }
        }

        private bool CanExecuteCommandRect()
        {
            return true;
        }

        /// <summary>
        /// Same pattern as the rectangle tool, with an ellipse template.
        /// </summary>
        private void OnCommandCircle()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.EllipseShape;
                var ellipseShapeItem = new EllipseShapeItem();
                ellipseShapeItem.ConvertToUnit(ThermalLabel.UnitType);
                ActiveToolItem = ellipseShapeItem;
            }
        }

        private bool CanExecuteCommandCircle()
        {
            return true;
        }

        /// <summary>
        /// Same pattern as the rectangle tool, with a line template.
        /// </summary>
        private void OnCommandLine()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.LineShape;
                var lineShapeItem = new LineShapeItem();
                lineShapeItem.ConvertToUnit(ThermalLabel.UnitType);
                ActiveToolItem = lineShapeItem;
            }
        }

        private bool CanExecuteCommandLine()
        {
            return true;
        }

        /// <summary>
        /// With no selection it edits the label itself. Otherwise it dispatches on the item type,
        /// checked in the order image, shape, text, barcode; any other type does nothing.
        /// </summary>
        private void OnCommandProperties()
        {
            if (SelectedItem == null)
            {
                if (ThermalLabel == null)
                    return;

                // The dialog starts from the current label size, unit and gap, plus the current
                // grid options.
                var labelSetupParam = new LabelSetupParam
                {
                    Height = ThermalLabel.Height,
                    Width = ThermalLabel.Width,
                    GapLength = ThermalLabel.GapLength,
                    LabelUnit = ThermalLabel.UnitType,
                    GridSize = GridSize,
                    ShowGrid = ShowGrid,
                    SnapToGrid = SnapToGrid
                };

                if (LabelSetupDialogService.OpenDialog(labelSetupParam))
                {
                    // The new size goes to the bound LabelDocument, and ThermalLabel is then taken
                    // from GetLabelDocumentEvent rather than built here. After that the grid
                    // options are applied and the document is marked modified.
                    var labelDocument = new LabelDocument
                    {
                        Width = labelSetupParam.Width,
                        Height = labelSetupParam.Height,
                        UnitType = labelSetupParam.LabelUnit,
                        GapLength = labelSetupParam.GapLength
                    };

                    LabelDocument = labelDocument;
                    ThermalLabel = GetLabelDocumentInfo();
                    GridSize = labelSetupParam.GridSize;
                    ShowGrid = labelSetupParam.ShowGrid;
                    SnapToGrid = labelSetupParam.SnapToGrid;

                    Modified = true;
                }

                return;
            }

            // Each item dialog receives the selected item itself, and the image, text and barcode
            // dialogs also get the data binding names from PrintDataService. On OK the dialog's
            // item is applied to the selection with UpdateFrom, and the view is told to refresh.
            var imageItem = SelectedItem as ImageItem;
            if (imageItem != null)
            {
                var imgItemSetup = new ImageItemSetupParam
                {
                    ImageItem = SelectedItem as ImageItem,
                    BindingItems = new System.Collections.ObjectModel.Collection<string>(PrintDataService.GetDataBindingInfo())
                };

                if (ImageItemSetupDialogService.OpenDialog(imgItemSetup))
                {
                    SelectedItem.UpdateFrom(imgItemSetup.ImageItem);
                    UpdateSelectionItemsProperties();
                }

                return;
            }

            if (SelectedItem is ShapeItem)
            {
                // The dialog title comes from a phrase key built from the item's ToString text: a
                // text of Neodynamic.SDK.Printing.RectangleShapeItem yields the key
                // RectangleSetupTitle.
                var shapeItemSetup = new ShapeItemSetupParam
                {
                    ShapeItem = SelectedItem as ShapeItem,
                    Title = Phrase2String.GetString(SelectedItem.ToString().Replace("Neodynamic.SDK.Printing.", "").Replace("ShapeItem", "") + "SetupTitle")
                };

                if (ShapeItemSetupDialogService.OpenDialog(shapeItemSetup))
                {
                    SelectedItem.UpdateFrom(shapeItemSetup.ShapeItem);
                    UpdateSelectionItemsProperties();
                }

                return;
            }

            if (SelectedItem is TextItem)
            {
                var textItemSetup = new TextItemSetupParam
                {
                    TextItem = SelectedItem as TextItem,
                    BindingItems = new System.Collections.ObjectModel.Collection<string>(PrintDataService.GetDataBindingInfo())
                };

                if (TextItemSetupDialogService.OpenDialog(textItemSetup))
                {
                    SelectedItem.UpdateFrom(textItemSetup.TextItem);
                    UpdateSelectionItemsProperties();
                }

                return;
            }

            if (SelectedItem is BarcodeItem)
            {
                var barcodeItemSetup = new BarcodeItemSetupParam
                {
                    BarcodeItem = SelectedItem as BarcodeItem,
                    BindingItems = new System.Collections.ObjectModel.Collection<string>(PrintDataService.GetDataBindingInfo())
                };

                if (BarcodeItemSetupDialogService.OpenDialog(barcodeItemSetup))
                {
                    // DotCode columns and rows are set to 0 on the dialog's item before it is
                    // applied to the selection.
                    barcodeItemSetup.BarcodeItem.DotCodeColumns = 0;
                    barcodeItemSetup.BarcodeItem.DotCodeRows = 0;
                    SelectedItem.UpdateFrom(barcodeItemSetup.BarcodeItem);
                    UpdateSelectionItemsProperties();
                }

                return;
            }
        }

        private bool CanExecuteCommandProperties()
        {
            return _canExecuteCommandProperties;
        }

        /// <summary>
        /// The text template uses printer font NativePrinterFontB at size 10, with placeholder text
        /// the user overwrites.
        /// </summary>
        private void OnCommandText()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.Text;

                var textItem = new TextItem();
                textItem.Font.Name = "NativePrinterFontB";
                textItem.Font.Size = 10;
                textItem.Text = "Type here";
                ActiveToolItem = textItem;
            }
        }

        private bool CanExecuteCommandText()
        {
            return true;
        }

        private void OnCommandImage()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.Image;
                var imageItem = new ImageItem();
                ActiveToolItem = imageItem;
            }
        }

        private bool CanExecuteCommandImage()
        {
            return true;
        }

        /// <summary>
        /// The barcode template is a QR code without a checksum, carrying sample data generated for
        /// that symbology. It uses a size 5 printer font and is converted to the label's unit.
        /// </summary>
        private void OnCommandBarcode()
        {
            if (ThermalLabel != null)
            {
                ActiveTool = EditorTool.Barcode;
                var barcodeItem = new BarcodeItem();
                barcodeItem.Symbology = BarcodeSymbology.QRCode;
                barcodeItem.AddChecksum = false;
                barcodeItem.Code = BarcodeItemUtils.GenerateSampleCode(barcodeItem.Symbology);
                barcodeItem.Font.Name = "NativePrinterFontB";
                barcodeItem.Font.Size = 5;
                barcodeItem.BarcodeAlignment = BarcodeAlignment.ShiftR2;
                barcodeItem.ConvertToUnit(ThermalLabel.UnitType);
                ActiveToolItem = barcodeItem;
            }
        }

        private bool CanExecuteCommandBarcode()
        {
            return true;
        }

        /// <summary>
        /// Edits the font of a selected text or barcode item. The dialog starts from the item's own
        /// Font, and on OK the result is copied into that Font with UpdateFrom.
        /// </summary>
        private void OnCommandSetFont()
        {
            if (SelectedItem != null &&
                (SelectedItem is TextItem || SelectedItem is BarcodeItem))
            {
                Font font = null;

                if (SelectedItem is TextItem)
                    font = ((TextItem)SelectedItem).Font;
                else
                    font = ((BarcodeItem)SelectedItem).Font;

                var fontParam = new FontSetupParam
                {
                    Font = font
                };

                if (FontSetupDialogService.OpenDialog(fontParam))
                {
                    font = fontParam.Font;
                    if (SelectedItem is TextItem)
                        ((TextItem)SelectedItem).Font.UpdateFrom(font);
                    else
                        ((BarcodeItem)SelectedItem).Font.UpdateFrom(font);

                    UpdateSelectionItemsProperties();
                }
            }
        }

        private bool CanExecuteCommandSetFont()
        {
            return SelectedItem != null && (SelectedItem is TextItem || SelectedItem is BarcodeItem);
        }

        /// <summary>
        /// Moves the selected items in the drawing order; the editor holds the items, so the view
        /// applies the order there.
        /// </summary>
        private void OnCommandSetOrder(ItemOrder order)
        {
            // Marked modified without checking whether the view could move anything.
            SetOrderEvent.RaiseWith(this, new ItemOrderEventArgs { Order = order });
            Modified = true;
        }

        private bool CanExecuteCommandSetOrder()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// Zoom moves in steps of 50 between the limits checked below: Zoom In from 950 reaches
        /// 1000 and then disables, and Zoom Out from 150 reaches 100 and then disables.
        /// </summary>
        private void OnCommandZoom100()
        {
            Zoom = 100;
        }

        private bool CanExecuteCommandZoom100()
        {
            // Exact comparison: the command is disabled only when Zoom equals 100.
            return !Zoom.Equals(100);
        }

        private void OnCommandZoomIn()
        {
            Zoom += 50;
        }

        private bool OnCanExecuteCommandZoomIn()
        {
            return Zoom < 1000;
        }

        private void OnCommandZoomOut()
        {
            Zoom -= 50;
        }

        /// <summary>
        /// Only the start value is checked, so from a stored 120 Zoom Out gives 70 and then
        /// disables.
        /// </summary>
        private bool OnCanExecuteCommandZoomOut()
        {
            return Zoom > 100;
        }

        /// <summary>
        /// The header shows the file name in brackets, such as [label.tl]. It is empty when the
        /// provider's file does not exist.
        /// </summary>
        private void SetPageHeader()
        {
            string fileName = (FileInfoProvider.Exists ? FileInfoProvider.Name : null);

            string tempText = String.Empty;
            if (!String.IsNullOrEmpty(fileName))
            {
                tempText = String.Format("[{0}]", fileName);
            }
            HeaderText = tempText;
        }

        /// <summary>
        /// Shared by every item and font dialog: the view refreshes from the event and the document
        /// is marked modified.
        /// </summary>
        private void UpdateSelectionItemsProperties()
        {
            UpdateSelectionItemsPropertiesEvent.RaiseWith(this, new EventArgs());
            Modified = true;
        }

        #endregion
    }
}
