/*
 * A page exported for composition under the name CuttingPlanPage. It wires itself to a fresh
 * CuttingPlanViewModel as its data context and lets that view model decide whether the page may be
 * left.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CuttingPlanPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.CuttingPlanPage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CuttingPlanPage")]
    public partial class CuttingPlanPage : UserControl, IPage
    {
        public CuttingPlanPage()
        {
            InitializeComponent();
            AttachModel(new CuttingPlanViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // Any context that is not a PageViewModel, including null, always allows the change.
            return !(DataContext is PageViewModel dataContext) || dataContext.CanChange();
        }
    }
}
