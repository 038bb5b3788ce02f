using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// FontDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FontDialog
        : Window
    {
        public FontDialog(FontDialogViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }

        /// <summary>
        /// Both accessors go straight to the embedded font control, so the value always reflects
        /// its current state rather than a stored copy.
        /// </summary>
        public Font Font
        {
            get { return this.fontUC.GetFont(); }
            set { this.fontUC.SetFont(value); }
        }

        /// <summary>
        /// 닫기 요청 이벤트 핸들러
        /// </summary>
        /// <param name="sender">호출자</param>
        /// <param name="e">인자</param>
        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
