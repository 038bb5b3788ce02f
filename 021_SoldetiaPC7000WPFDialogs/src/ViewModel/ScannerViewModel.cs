/*
 * Dialog view model for picking a scanned plan-process file. Path holds a folder; it is read
 * through a notification message on creation and reported through another whenever it changes.
 * Filename names a file in that folder. OK combines Path and Filename into the ScannerParam and
 * closes the window. Setting a Filename that contains ".may" does this immediately. A folder
 * browser obtained by MEF composition lets the user change Path.
 */
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using static Soldetia.Shared.WPF.Localization.Phrase2String;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class ScannerViewModel : BaseViewModel
    {
        public const string ScannerPlanProcessPath = "PlanProcessScannerPath";

        private ScannerParam _param;

        [Import]
        private IFileDialogService FolderDialogService { get; set; }

        public bool DialogResult { get; set; }

        private string _filename = "";
        public string Filename {
            get => _filename;
            set
            {
                // Only a real change proceeds. Any name containing ".may" in any letter case, for
                // example "Plan1.MAY", confirms the dialog at once by running the OK command.
                if (Set(() => Filename, ref _filename, value))
                {
                    if (!string.IsNullOrEmpty(_filename) && _filename.ToLower().Contains(".may"))
                    {
                        _param.Filename = System.IO.Path.Combine(Path, _filename);
                        CommandButtonOk.Execute(null);
                    }
                }
            }
        }

        private string _path;
        public string Path {
            get => _path;
            set
            {
                // Only an actual change is reported, so assigning the current folder again sends
                // no message.
                if(Set(() => Path, ref _path, value))
                {
                    SendNotificationMessage("SetPlanProcessFileScannerFolder", _path);
                }
            }
        }


        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        public ScannerViewModel(ScannerParam param, string title, string info)
        {
            _param = param;

            // The backing field is set directly, so the folder just read is not sent back through
            // SetPlanProcessFileScannerFolder.
            _path = SendNotificationMessageAction<string>("GetPlanProcessFileScannerFolder");

            Title = title;
            Info = info;
        }

        public ICommand CommandButtonOk { get; set; }
        public ICommand CommandSelectPath { get; set; }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Satisfies the [Import] on FolderDialogService. If it remains null, CommandSelectPath
            // does nothing.
            ApplicationServices.ComposeParts(this);
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandButtonOk = new RelayCommand(OnCommandButtonOk, OnCommandCanExecute);
            this.CommandSelectPath = new RelayCommand(OnCommandSelectPath, OnCommandSelectPathCanExecute);
        }


        private bool OnCommandCanExecute()
        {
            return !_filename.IsNullOrEmpty();
        }

        private void OnCommandButtonOk()
        {
            DialogResult = true;

            if (_filename.IsNullOrEmpty())
                return;

            _param.Filename = System.IO.Path.Combine(Path, _filename);
            OnWindowClose();
        }

        private bool OnCommandSelectPathCanExecute()
        {
            return true;
        }

        private void OnCommandSelectPath()
        {
            if (FolderDialogService != null)
            {
                // A null or empty current folder starts the browser at the C drive root.
                string folder = _path.IsNullOrEmpty() ?  "C:\\" : _path;

                string result = FolderDialogService.OpenFolderBrowserDialog(GetString(ScannerPlanProcessPath), folder);

                // A null or empty result leaves Path unchanged.
                if(string.IsNullOrEmpty(result))
                {
                    return;
                }
                Path = result;
            }
        }

    }
}
