using System.Windows.Input;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's image item: the item's data field is picked from DataBindingVM.
    /// </summary>
    public class ImageItemDialogViewModel
        : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// True once OK closed the dialog.
        /// </summary>
        public bool DialogResult { get; set; }

        public DataBindingViewModel DataBindingVM
        {
            get { return _dataBindingVM; }
            set
            {
                _dataBindingVM = value;
                OnPropertyChanged(nameof(DataBindingVM));
            }
        }

        #endregion

        #region Commands

        public ICommand CommandButtonOk { get; set; }

        #endregion

        #region Method

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        private void OnCommandButtonOk()
        {
            DialogResult = true;

            OnWindowClose();
        }

        #endregion

        private DataBindingViewModel _dataBindingVM = new DataBindingViewModel();
    }
}
