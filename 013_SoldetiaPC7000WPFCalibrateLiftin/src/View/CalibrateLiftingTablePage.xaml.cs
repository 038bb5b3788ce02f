/*
 * A WPF page exported through MEF as an IPage, which creates its own
 * CalibrateLiftingTablePageViewModel at construction and binds it as the DataContext; whether the
 * page may be left is decided by that view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.PC7000.WPF.CalibrateLiftingTablePage.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateLiftingTablePage.View
{
    /// <summary>
    /// Interaktionslogik für CalibrateLiftingTablePage.xaml
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CalibrateLiftingTablePage")]
    public partial class CalibrateLiftingTablePage : UserControl, IPage
    {
        #region Constructors

        public CalibrateLiftingTablePage()
        {
            InitializeComponent();
            AttachModel(new CalibrateLiftingTablePageViewModel());
        }

        #endregion

        #region IPage members

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            var viewModel = DataContext as Shared.WPF.Lib.ViewModel.PageViewModel;
            // A DataContext that is null or not a PageViewModel never blocks leaving the page;
            // otherwise the view model decides.
            return viewModel == null || viewModel.CanChange();
        }
        #endregion

    }
}
