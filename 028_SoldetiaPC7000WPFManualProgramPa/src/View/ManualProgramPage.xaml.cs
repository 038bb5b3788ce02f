/*
 * Exposes the manual program page to MEF as an IPage named "ManualProgramPage". The constructor
 * loads the markup and sets a new ManualProgramPageViewModel as DataContext, and CanChange leaves
 * the decision to that view model.
 */
using System.ComponentModel.Composition;
using Soldetia.PC7000.WPF.ManualProgramPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.ManualProgramPage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "ManualProgramPage")]
    public partial class ManualProgramPage : IPage
    {
        public ManualProgramPage()
        {
            InitializeComponent();
            AttachModel(new ManualProgramPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // A DataContext that is not a PageViewModel, including null, never blocks leaving the
            // page.
            var viewModel = DataContext as PageViewModel;
            if (viewModel == null)
            {
                return true;
            }
            return viewModel.CanChange();
        }
    }
}
