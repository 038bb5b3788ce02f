/*
 * Dialog view model for choosing a multi-feed selection type. SelectionType writes every
 * assignment straight through to the MultiFeedParam, so the param holds the latest choice even
 * without confirmation. The OK command only sets DialogResult and closes the window.
 */
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class MultiFeedSelectionModeViewModel : BaseViewModel
    {
        private MultiFeedParam _param;
        public bool DialogResult { get; set; }

        private int _selectionType;
        /// <summary>
        /// The param is written after Set regardless of whether Set reported a change.
        /// </summary>
        public int SelectionType { get => _selectionType;
            set
            {
                Set(() => SelectionType, ref _selectionType, value);
                _param.SelectionType = value;
            }
        }

        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        public MultiFeedSelectionModeViewModel(string title, string info, MultiFeedParam param)
        {
            // _param must be assigned before SelectionType is set below, because that setter
            // writes into it.
            _param = param;

            Title = title;
            Info = info;
            SelectionType = param.SelectionType;
        }
        public ICommand CommandButtonOk { get; set; }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        private void OnCommandButtonOk()
        {
            DialogResult = true;
            OnWindowClose();
        }
    }

}
