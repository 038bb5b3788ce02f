/*
 * A page view exported through MEF as an IPage named MaintenancePage; it builds its own view model
 * when constructed and answers the page host's question of whether the page may be left.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.MaintenancePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.MaintenancePage.View
{
    /// <summary>
    /// Interaction logic for MaintenancePage.xaml
    /// </summary>
    [Export(typeof (IPage)), ExportMetadata("Name", "MaintenancePage")]
    public partial class MaintenancePage : IPage
    {
        public MaintenancePage()
        {
            InitializeComponent();
            AttachModel(new MaintenancePageViewModel());
        }
        #region IPage Members

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <summary>
        /// A DataContext that is not a PageViewModel never blocks a page change.
        /// </summary>
        public bool CanChange()
        {
            var model = DataContext as PageViewModel;
            if (model == null)
                return true;
            return model.CanChange();
        }

        #endregion
    }
}
