/*
 * Diagnosis view model that reads the hardware configuration and keeps a selection entry for each
 * SelectionEnum value. It opens a dockable panel for each value that matches a configured location
 * module, and it exports the ports of the checked modules to a PDF report. Selection holds each
 * type with its module. Panels holds the open panels keyed by type, and DragDockPanels lists the
 * same open panels for binding; AddPanel and OnCommandRemove update both of these together.
 * Initialization marks diagnosis active in the workflow service, and an approved OnCanChanged
 * marks it inactive.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.CommandWpf;

using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Lib.Controls.Dashboards;
using Soldetia.PC7000.WPF.DiagnoseViewerPage.View;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.UIService.Interface;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    public class DiagnoseViewerViewModel : PageViewModel
    {
        #region ImportingProperties

        /// <summary>
        /// Interface that provides access to HW Configuration parameters
        /// </summary>
        [Import]
        private IHWConfigurationService HWConfigurationService { get; set; }

        /// <summary>
        /// Interface that provides access to HW Workflow methods
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        /// <summary>
        /// Interface that provides file dialogs
        /// </summary>
        [Import]
        private IFileDialogService FileDialogService { get; set; }

        #endregion

        #region Properties

        /// <summary>
        ///  SelectionCommand
        /// </summary>
        public ICommand CommandSelection { get; set; }

        /// <summary>
        ///  RemoveCommand
        /// </summary>
        public ICommand CommandRemove { get; set; }

        /// <summary>
        ///  ExportToPdfCommand
        /// </summary>
        public ICommand CommandExportToPdf { get; set; }

        private bool _enableExtDescription;

        /// <summary>
        /// show extend description of a modul port
        /// </summary>
        public bool EnableExtDescription
        {
            get
            {
                return _enableExtDescription;
            }

            set
            {
                Set(() => EnableExtDescription, ref _enableExtDescription, value);
                // Only modules whose panel is currently in DragDockPanels get the new value. The
                // lookup relies on Selection holding an entry for every open panel's type, and
                // every caller of AddPanel adds or reads that entry first.
                foreach (var panel in DragDockPanels)
                {
                    Selection[panel.Type].LocationModul.EnableExtDescription = value;
                }
            }
        }

        private ObservableCollection<PanelItem> _dragDockPanels = new ObservableCollection<PanelItem>();

        public ObservableCollection<PanelItem> DragDockPanels
        {
            get
            {
                return _dragDockPanels;
            }

            set
            {
                Set(() => DragDockPanels, ref _dragDockPanels, value);
            }
        }

        /// <summary>
        /// Keyed view of the open panels, used for lookups by type during removal and in
        /// OnCanChanged.
        /// </summary>
        private readonly ObservableDictionary<SelectionEnum, PanelItem> _panels = new ObservableDictionary<SelectionEnum, PanelItem>();

        public ObservableDictionary<SelectionEnum, PanelItem> Panels
        {
            get
            {
                return _panels;
            }
        }

        /// <summary>
        /// Filled once in InitializeCommands with an entry for every SelectionEnum value, but only
        /// when the hardware configuration returns at least one module; otherwise it stays empty.
        /// </summary>
        private readonly ObservableDictionary<SelectionEnum, SelectionItem> _selection = new ObservableDictionary<SelectionEnum, SelectionItem>();

        public ObservableDictionary<SelectionEnum, SelectionItem> Selection
        {
            get
            {
                return _selection;
            }
        }

        private DiagnoseViewerPanelViewModel _maximizedPanelViewModel;

        public DiagnoseViewerPanelViewModel MaximizedPanelViewModel
        {
            get
            {
                return _maximizedPanelViewModel;
            }
            set { Set(() => MaximizedPanelViewModel, ref _maximizedPanelViewModel, value); }
        }

        private DragDockPanel _maximizedPanel;

        public DragDockPanel MaximizedPanel
        {
            get
            {
                return _maximizedPanel;
            }

            set
            {
                Set(() => MaximizedPanel, ref _maximizedPanel, value);

                // A null panel, or a header that is not a string, clears the page header detail.
                SetPageHeader(_maximizedPanel != null ? _maximizedPanel.Header as string : null);
            }
        }

        private ContentControl _maximizedPanelContent;

        public ContentControl MaximizedPanelContent
        {
            get
            {
                return _maximizedPanelContent;
            }

            set { Set(() => MaximizedPanelContent, ref _maximizedPanelContent, value); }
        }

        #endregion

        #region Construction

        public DiagnoseViewerViewModel()
        {
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Performs custom initialization of the command handlers of the ViewModel.
        /// </summary>
        protected override void InitializeCommands()
        {
            // The imported services are null until this composition runs, so it must come before
            // the hardware and workflow calls below.
            ApplicationServices.ComposeParts(this);
            base.InitializeCommands();

            // Initializes the command handlers that raise this ViewModel's commands.
            CommandSelection = new RelayCommand<SelectionEnum>(
                                             OnCommandSelection,
                                             // ReSharper disable once ConvertClosureToMethodGroup
                                             arg => (true));
            // Removal is offered only while more than one panel is open; see
            // CanExecuteCommandRemove.
            CommandRemove = new RelayCommand<SelectionEnum>(
                                             OnCommandRemove,
                                             CanExecuteCommandRemove);

            CommandExportToPdf = new RelayCommand(
                                            OnCommandExportToPdf,
                                            // ReSharper disable once ConvertClosureToMethodGroup
                                            () => CanExecuteCommandExportToPdf());

            // The hardware configuration key comes from the base class's notification-message
            // helper and selects which location modules are loaded.
            string hardwareConfigurationItem = SendNotificationMessageAction<string>("GetHardwareConfiguration");
            LocationModuls locationModuls = HWConfigurationService.GetAllLocationModules(hardwareConfigurationItem);
            if (locationModuls != null && locationModuls.Any())
            {
                foreach (SelectionEnum type in EnumUtil.GetValues<SelectionEnum>())
                {
                    bool enabled = false;
                    LocationModul locationModul = null;

                    foreach (var item in locationModuls)
                    {
                        // A module matches a type when its name plus the suffix "Panel" equals the
                        // type's description. For example, a module named "X" matches a value
                        // described as "XPanel", and the first match wins.
                        if ((item.Data.Name + "Panel").Equals(EnumUtil.GetDescription(type)))
                        {
                            enabled = true;
                            locationModul = item.Data;
                            // The matched module takes the current extended-description flag, so
                            // its panel starts out in line with the page setting.
                            locationModul.EnableExtDescription = EnableExtDescription;
                            break;
                        }
                    }

                    // Types without a matching module still get an entry, built with false,
                    // Collapsed and a null module, so that Selection can be indexed by any
                    // SelectionEnum value later.
                    Selection.Add(type, new SelectionItem(enabled, enabled ? Visibility.Visible : Visibility.Collapsed, locationModul));

                    if (enabled) AddPanel(type, locationModul);
                }
            }

            // aktiviere diagnoseseite
            if (WorkFlowService != null) WorkFlowService.SetDiagnosisActive(true);
        }
        #endregion

        #region PDF

        /// <summary>
        ///  execute comandexport to pdf
        /// </summary>
        private void OnCommandExportToPdf()
        {
            string filter = Phrase2String.GetString("HardwareDiagnoseReportPdfFilter");

            // Without a file dialog service the export does nothing.
            if (FileDialogService == null) return;

            // show a dialog for namechoice and path
            try
            {
                /* default is the documents folder + manufacturer + app name + diagnose path */
                string outputDir = string.Format("{0}\\{1}\\{2}\\{3}",
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                    Resource.Manufacturer,
                    Phrase2String.GetString("AppName"),
                    Resource.DiagnosePath // diagnose
                );

                var directory = new Directory();

                // If creating the default folder fails, the error is only logged, and the save
                // dialog still opens with that path.
                if (!directory.Exists(outputDir))
                {
                    try
                    {
                        directory.CreateDirectory(outputDir);
                    }
                    catch (Exception ex)
                    {
                        Loggers.GetLoggerFor(typeof(DiagnoseViewerViewModel)).Error.Write(ex.Message);
                    }
                }

                // FileDialogService vorbelegen
                string outputFileName = FileDialogService.GetNameOfFileToSave(filter, outputDir, "DiagnoseReport", "pdf");
                // A null or empty name means the dialog was cancelled, so nothing is written.
                if (string.IsNullOrEmpty(outputFileName)) return;

                // save pdf
                SaveToPDF(outputFileName);
            }
            catch (Exception ex)
            {
                // Any failure while building, saving or opening the report is logged and
                // swallowed, so the command never throws to the UI.
                Loggers.GetLoggerFor(typeof(DiagnoseViewerViewModel)).Error.Write(ex.Message);
            }
        }

        private void SaveToPDF(string filename)
        {
            // PDFsharp 6 finds the Windows fonts the report draws with (Verdana) only when told to.
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            PdfDocument pdfDocument = new PdfDocument();

            // Document info
            pdfDocument.Info.Title = "Diagnose";
            pdfDocument.Info.Author = "Sample Saws";
            pdfDocument.Info.Subject = "Document that show the diagnosis state of plc hardware moduls";
            pdfDocument.Info.Keywords = "PC7000, SPS, Modul, Slot, Hardware, Ports";

            // number of ports per page
            int numberOfPortsPerPage = 8;

            // visit panels
            foreach (SelectionItem selectionItem in Selection.Values)
            {
                // Only checked entries are exported, in the order Selection enumerates them.
                if (selectionItem.Checked)
                {
                    LocationModul locationModul = selectionItem.LocationModul;
                    var ports = locationModul.Items;

                    // Ports are split into pages of numberOfPortsPerPage. With 20 ports, the loop
                    // draws pages starting at index 0, 8 and 16, each on a newly added PDF page
                    // headed with the localized module panel name in brackets.
                    for (int i = 0; i < ports.Count; i += numberOfPortsPerPage)
                    {
                        var portsViewModel = new Modul();
                        portsViewModel.DrawPage(pdfDocument, pdfDocument.AddPage(), ports, i, numberOfPortsPerPage, "[" + Phrase2String.GetString($"{locationModul.Name}Panel") + "]");
                    }
                }
            }

            // save and show pdf
            pdfDocument.Save(filename);

            // The saved file is then passed to Process.Start so it is opened right after saving.
            Process.Start(filename);
        }

        /// <summary>
        ///  check pdf button can execute
        /// </summary>
        /// <returns>can exec</returns>
        private bool CanExecuteCommandExportToPdf()
        {
            // The export command is always enabled.
            return true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// checks whether all panels allow leaving the page
        /// </summary>
        /// <returns>true if the page may be left</returns>
        protected override bool OnCanChanged()
        {
            // panel modifizierung prüfung
            foreach (SelectionEnum key in Panels.Keys)
            {
                // Each open panel's view must agree to close, and approved panels are dropped from
                // Panels as they are checked. The first refusal returns false, so diagnosis stays
                // marked active and the page is not left.
                PanelItem dragDockPanel = Panels[key];

                // zulassen um alle panels schließen zu können
                if (dragDockPanel != null)
                {
                    if (((IPage)dragDockPanel.View).CanChange())
                    {
                        Panels.Remove(key);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // deaktiviere diagnoseseite
            if (WorkFlowService != null) WorkFlowService.SetDiagnosisActive(false);

            return true;
        }

        /// <summary>
        /// command selection
        /// </summary>
        /// <param name="arg">selection param</param>
        private void OnCommandSelection(SelectionEnum arg)
        {
            // The check state is read after the UI has toggled it: a checked entry opens a panel
            // for the stored module, and an unchecked one tries to close it.
            if(Selection[arg].Checked)
            {
                AddPanel(arg, Selection[arg].LocationModul);
            }
            else
            {
                OnCommandRemove(arg);
            }
        }

        /// <summary>
        ///  command remove
        /// </summary>
        /// <param name="tag">tag</param>
        private void OnCommandRemove(SelectionEnum tag)
        {
            // The panel, the selection check and the list entry are removed together, but only
            // when the panel exists and its view's CanChange agrees; otherwise nothing changes.
            PanelItem dragDockPanel = Panels[tag];

            // in case cancel is requested
            if (dragDockPanel != null && ((IPage)dragDockPanel.View).CanChange())
            {
                Panels.Remove(tag);
                Selection[tag].Checked = false;
                _dragDockPanels.Remove(dragDockPanel);
            }
        }

        /// <summary>
        ///  command can remove
        /// </summary>
        /// <param name="arg">selection param</param>
        /// <returns>true/false can</returns>
        private bool CanExecuteCommandRemove(SelectionEnum arg)
        {
            // Two open panels give true and one gives false, so the last remaining panel cannot be
            // closed by this command.
            return Panels.Count > 1;
        }

        /// <summary>
        ///  page title
        /// </summary>
        /// <param name="header">header name</param>
        private void SetPageHeader(string header)
        {
            string myHeader = string.Empty;

            if (!string.IsNullOrEmpty(header))
            {
                // A header "Foo" becomes "[Foo]"; a null or empty header sends an empty string
                // instead.
                myHeader = "[{0}]".FormatWith(header);
            }

            // Any receiver registered on the default Messenger for the token "SetPageHeaderDetail"
            // gets the text.
            Messenger.Default.Send(new NotificationMessage<string>(myHeader, "SetPageHeaderDetail"));
        }

        /// <summary>
        ///  add panel
        /// </summary>
        /// <param name="type">add type</param>
        /// <param name="locationModul">location modul of the panel</param>
        private void AddPanel(SelectionEnum type, LocationModul locationModul)
        {
            // Each panel gets a new view with its own DiagnoseViewerPanelViewModel, and the shared
            // CommandRemove and the type are passed to the PanelItem.
            var panelItem = new PanelItem(Phrase2String.GetString(EnumUtil.GetDescription(type)),
                             new DiagnoseViewerPanel(type, locationModul),
                             CommandRemove,
                             type);

            // Panels and DragDockPanels must be updated together, because OnCommandRemove takes
            // the item out of both.
            Panels.Add(type, panelItem);
            _dragDockPanels.Add(panelItem);
        }
        #endregion
    }
}
