/*
 * Shows one progress dialog at a time over a single injected view model and tracks whether it was
 * closed or canceled. ShowDialog and ShowDialogAsync check their arguments on the calling thread,
 * then pass InitializeAndShowDialog to Marshal, which subscribes to the cancel event, fills the
 * view model and opens the dialog. CloseDialog and a user cancel share one close step that
 * unsubscribes and resets the state.
 */
using System;
using System.ComponentModel.Composition;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Marshal;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Controls.Dialogs;
using Soldetia.Shared.WPF.ViewModel.Interface;

namespace Soldetia.Shared.UIService
{
    [Export(typeof(IProgressDialogService))]
    public class ProgressDialogService : IProgressDialogService, IService
    {
        private readonly IProgressDialogViewModel _progressDialogViewModel;
        private ProgressDialog _progressDialog;
        private bool _progressDialogCurrentlyShown;
        /// <summary>
        /// Starts true, so calling CloseDialog before any dialog was shown, or calling it twice,
        /// returns without doing anything.
        /// </summary>
        private bool _dialogClosed = true;

        [ImportingConstructor]
        public ProgressDialogService(IProgressDialogViewModel progressDialogViewModel)
        {
            _progressDialogViewModel = progressDialogViewModel;
        }

        [Import]
        public IMarshal Marshal { get; set; }

        public bool IsCanceled { get; private set; }

        public bool IsDialogClosed => _dialogClosed;

        public void UpdateProgressDisplayInformation(string displayInformation)
        {
            Marshal.ToUiThread(() =>
            {
                // Null or empty text is ignored, so the dialog keeps showing the last message.
                if (string.IsNullOrEmpty(displayInformation))
                {
                    return;
                }

                _progressDialogViewModel.ProgressDisplayInformation = displayInformation;
            });
        }

        public void ShowDialog(ProgressDialogInfo info)
        {
            Assert.IfNull(info, nameof(info));
            Invalid.If(_progressDialogCurrentlyShown, "Only 1 dialog is allowed to be shown at a given time.");

            Marshal.ToUiThread(() => InitializeAndShowDialog(info));
        }

        public void ShowDialogAsync(ProgressDialogInfo info)
        {
            Assert.IfNull(info, nameof(info));
            Invalid.If(_progressDialogCurrentlyShown, "Only 1 dialog is allowed to be shown at a given time.");

            Marshal.AsyncToUiThread(() => InitializeAndShowDialog(info));
        }

        public void CloseDialog()
        {
            Marshal.ToUiThread(() =>
            {
                if (_dialogClosed || _progressDialog == null)
                {
                    return;
                }

                _dialogClosed = true;

                // The same view model is reused, and InitializeAndShowDialog subscribes again on
                // each show; without this removal, one cancel would run OnProgressDialogCanceled
                // once for every earlier dialog.
                _progressDialogViewModel.Canceled -= OnProgressDialogCanceled;

                _progressDialog.CloseProgressDialog();

                _progressDialogCurrentlyShown = false;
                _progressDialog = null;

                IsCanceled = false;
            });
        }

        private void InitializeAndShowDialog(ProgressDialogInfo info)
        {
            _progressDialogCurrentlyShown = true;
            IsCanceled = false;

            _progressDialogViewModel.Canceled += OnProgressDialogCanceled;
            _progressDialogViewModel.ProgressDisplayInformation = info.ProgressDisplayInformation;
            _progressDialogViewModel.CancelButtonEnabled = true;

            _progressDialog = new ProgressDialog(_progressDialogViewModel);

            // Marked open before ShowProgressDialog, so a close or cancel that arrives while the
            // dialog is displayed is not skipped by CloseDialog's early return.
            _dialogClosed = false;

            _progressDialog.ShowProgressDialog(info.ProgressDialogOwner, info.CanBeCanceled);
        }

        private void OnProgressDialogCanceled(object sender, EventArgs e)
        {
            CloseDialog();
            // Assigned after CloseDialog because the close step resets IsCanceled to false.
            IsCanceled = true;
        }
    }
}
