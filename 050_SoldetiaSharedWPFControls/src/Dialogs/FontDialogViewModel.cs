using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// 폰트설정 다이얼로그입니다.
    /// </summary>
    public class FontDialogViewModel
        : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// 다이얼로그가 Ok를 선택했는지 여부
        /// </summary>
        public bool DialogResult { get; set; }

        #endregion

        #region Commands

        public ICommand CommandButtonOk { get; set; }

        #endregion

        #region Constructor

        #endregion

        #region Method

        /// <summary>
        /// 커맨드들 초기화
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Can always execute, and the font is not checked before OK closes the dialog.
            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }
        
        /// <summary>
        /// OK 버튼에 등록된 커맨드
        /// FontDialog를 종료합니다.
        /// </summary>
        private void OnCommandButtonOk()
        {
            // Set before closing so the opener can tell OK apart from any other way of closing,
            // which leaves it false.
            DialogResult = true;

            OnWindowClose();
        }

        #endregion
    }
}
