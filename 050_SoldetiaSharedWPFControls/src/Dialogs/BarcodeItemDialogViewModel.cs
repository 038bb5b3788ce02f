using System.Windows.Input;
using Soldetia.Shared.WPF.Controls.UserControls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// 바코드를 활용한 아이템관리 설정을 다이얼로그 입니다.
    /// </summary>
    public class BarcodeItemDialogViewModel
        : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// 다이얼로그가 Ok를 선택했는지 여부
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// 바인딩 컨트롤 데이터 바인딩
        /// </summary>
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

        #region Constructor

        #endregion

        #region Method

        /// <summary>
        /// 커맨드 초기화
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Always executable. Its only effects are setting DialogResult and closing the window.
            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        /// <summary>
        /// 입력 확인 버튼커맨드
        /// </summary>
        private void OnCommandButtonOk()
        {
            // Set before OnWindowClose so a reader after the close sees true. Closing any other
            // way leaves it false.
            DialogResult = true;

            OnWindowClose();
        }

        #endregion

        /// <summary>
        /// Starts non-null so bindings into DataBindingVM have a target before any assignment.
        /// </summary>
        private DataBindingViewModel _dataBindingVM = new DataBindingViewModel();
    }
}
