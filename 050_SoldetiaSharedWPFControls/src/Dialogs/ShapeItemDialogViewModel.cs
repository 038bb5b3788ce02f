/*
 * Gives the shape item dialog an OK command that marks the result as accepted and then calls
 * OnWindowClose.
 */
using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's shape item.
    /// </summary>
    public class ShapeItemDialogViewModel
        : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// True once OK closed the dialog.
        /// </summary>
        public bool DialogResult { get; set; }

        #endregion

        #region Commands

        public ICommand CommandButtonOk { get; set; }

        #endregion

        #region Method

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // The predicate always returns true, so OK is never disabled.
            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        private void OnCommandButtonOk()
        {
            // Set before OnWindowClose, so whoever handles the close already sees true; closing
            // the dialog any other way does not set it.
            DialogResult = true;

            OnWindowClose();
        }

        #endregion
    }
}
