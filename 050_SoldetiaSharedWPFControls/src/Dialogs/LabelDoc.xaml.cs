using System;
using System.Windows;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Label document setup: size, gap and unit of the label, and the editor grid.
    /// </summary>
    public partial class LabelDoc
        : Window
    {
        public LabelDoc(LabelDocViewModel viewModel)
        {
            InitializeComponent();

            unitList.ItemsSource = Enum.GetValues(typeof(UnitType));
            DataContext = viewModel;
        }

        public void CloseWindow(object sender, CloseRequestEventArgs e)
        {
            Close();
        }
    }
}
