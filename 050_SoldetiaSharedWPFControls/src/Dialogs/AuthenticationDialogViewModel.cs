/*
 * Checks an entered password before the dialog may close. InitializeCommands binds CommandButtonOk
 * to OnCommandButtonOk, which compares Password with PasswordOriginal. On a match it sets
 * DialogResult to true and calls OnWindowClose; otherwise it shows a localized error message and
 * the dialog stays open.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    public class AuthenticationDialogViewModel : BaseViewModel
    {
        #region Properties

        public bool DialogResult { get; set; }

        /// <summary>
        /// 인증에 부여된 비밀번호
        /// </summary>
        public string PasswordOriginal { get; set; }

        /// <summary>
        /// 입력된 값을 비교해서 일치여부를 결정하는 비밀번호
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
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

            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        /// <summary>
        /// 입력 확인 버튼 커맨드
        /// </summary>
        private void OnCommandButtonOk()
        {
            // string.Equals compares ordinally and case-sensitively, so "Abc" does not match
            // "abc".
            if (Password.Equals(PasswordOriginal))
            {
                // This is set before OnWindowClose, so it already reads true when the window
                // closes.
                DialogResult = true;

                OnWindowClose();
                return;
            }

            // The message box is owned by the one active window, or by the main window if none is
            // active. SingleOrDefault throws if several windows report active.
            MessageBox.Show(Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive) ?? Application.Current.MainWindow,
                Phrase2String.GetString("AuthenticationMessageInvalidPassword"), Phrase2String.GetString("AuthenticationMessageTitle"));
        }

        #endregion

        private string _password = string.Empty;
    }
}
