/*
 * Handles two label-design interactions: picking a template file with a Windows Forms open dialog,
 * and editing label page settings in the modal LabelDoc window. GetNameOfFileToOpen defaults the
 * start folder to My Pictures and hosts the dialog on an OpenFileDialogControl. OpenDialog copies
 * seven settings from LabelSetupParam into a LabelDocViewModel, shows the dialog, and copies all
 * of them back only on a confirmed result. Both run their UI work through Marshal.ToUiThread.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.FileDialog;
using Soldetia.Shared.Controls;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Application = System.Windows.Application;

namespace Soldetia.Shared.UIService
{
    [Export(typeof (ILabelSetupDialogService))]
    public class LabelSetupDialogService : ILabelSetupDialogService, IService
    {
        /// <summary>
        /// Overwritten by each OpenDialog call.
        /// </summary>
        private LabelDocViewModel _viewModel;

        [Import]
        public IMarshal Marshal { get; set; }

        public string GetNameOfFileToOpen(string filter, string initialDirectory)
        {
            if (string.IsNullOrEmpty(initialDirectory))
            {
                // Resolved before marshalling so the host control and the dialog get the same
                // starting folder.
                initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            return Marshal.ToUiThread(() =>
            {
                // The host control is passed as the dialog's owner in ShowDialog below. The using
                // block disposes it once the dialog returns or throws.
                using (var dlgFileControl = new OpenFileDialogControl { FileDlgInitialDirectory = initialDirectory })
                {
                    var openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = initialDirectory,
                        AddExtension = true,
                        Filter = string.IsNullOrEmpty(filter)
                            ? "Template Files(*.tl)|*.tl|Xml Files(*.xml)|*.xml"
                            : filter,
                        FilterIndex = 2,
                        CheckFileExists = true,
                        DefaultExt = "tl",
                        FileName = "",
                        DereferenceLinks = true
                    };

                    // The places-bar entries are set only when the OS major version is below 6; on
                    // later versions this step is skipped.
                    if (Environment.OSVersion.Version.Major < 6)
                    {
                        FileDialogPlaces.SetPlaces(openFileDialog, @"c:\", GentleSystemFolders.Desktop,
                                                   GentleSystemFolders.MyDocuments, GentleSystemFolders.MyComputer,
                                                   GentleSystemFolders.Personal);
                    }

                    // The control is passed as the owner, and the second argument is null. Any
                    // result other than OK returns string.Empty.
                    return openFileDialog.ShowDialog(dlgFileControl, null) == DialogResult.OK
                               ? openFileDialog.FileName
                               : string.Empty;
                }
            });
        }

        public bool OpenDialog(LabelSetupParam setupParam, Window owner = null)
        {
            return Marshal.ToUiThread(() => ShowDialog(setupParam, owner));
        }

        private bool ShowDialog(LabelSetupParam setupParam, Window owner)
        {
            // Seven settings are copied in here and the same seven are copied back after a
            // confirmed close. A new setting has to be added in both places.
            _viewModel = new LabelDocViewModel
            {
                LabelWidth = setupParam.Width,
                LabelHeight = setupParam.Height,
                LabelUnit = setupParam.LabelUnit,
                GapLength = setupParam.GapLength,
                GridSize = setupParam.GridSize,
                ShowGrid = setupParam.ShowGrid,
                SnapToGrid = setupParam.SnapToGrid
            };
            var dialog = new LabelDoc(_viewModel) { Owner = FindOwner(owner) };
            // Lets the view model close LabelDoc through CloseWindow; attached before the blocking
            // ShowDialog.
            _viewModel.CloseRequest += dialog.CloseWindow;
            dialog.ShowDialog();
            // On cancel every field of setupParam stays as the caller passed it.
            if (_viewModel.DialogResult)
            {
                setupParam.Width = _viewModel.LabelWidth;
                setupParam.Height = _viewModel.LabelHeight;
                setupParam.LabelUnit = _viewModel.LabelUnit;
                setupParam.GapLength = _viewModel.GapLength;
                setupParam.GridSize = _viewModel.GridSize;
                setupParam.ShowGrid = _viewModel.ShowGrid;
                setupParam.SnapToGrid = _viewModel.SnapToGrid;
            }
            return _viewModel.DialogResult;
        }

        private static Window FindOwner(Window defaultOwner)
        {
            if (defaultOwner != null)
            {
                return defaultOwner;
            }

            // A hidden main window gives no owner. Otherwise the active window is used, falling
            // back to the main window.
            if (Application.Current.MainWindow.IsVisible)
            {
                return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ??
                       Application.Current.MainWindow;
            }
            return null;
        }
    }
}
