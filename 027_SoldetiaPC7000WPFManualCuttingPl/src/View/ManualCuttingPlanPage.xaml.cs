/*
 * Displays the manual cutting plan as a WPF page that is exported through MEF as an IPage named
 * "ManualCuttingPlanPage". It builds its view model around the overview canvas, sets it as the
 * DataContext, passes DataGrid selections to it, and asks it whether the page may be left.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.View
{
    /// <summary>
    /// Interaktionslogik für ManualCuttingPlanPage.xaml
    /// </summary>
    [Export(typeof(IPage)), ExportMetadata("Name", "ManualCuttingPlanPage")]
    public partial class ManualCuttingPlanPage : IPage
    {
        public ManualCuttingPlanPage()
        {
            InitializeComponent();
            // The view model gets the CanvasOverview control, which exists only after
            // InitializeComponent has run.
            var pageVm = new ManualCuttingPlanPageViewModel(CanvasOverview);
            AttachModel(pageVm);
        }

        /// <summary>
        /// DataGrid.SelectedItems cannot be bound, so the selection is handed to the view model here.
        /// </summary>
        private void OnGridItemsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is ManualCuttingPlanPageViewModel pageVm)
            {
                // A new collection is built and assigned on each change, so the SelectedItems
                // setter runs every time, even when the selection becomes empty.
                var selectedItems = new OptimizeInfoCollection();
                foreach (OptimizeInfo item in ((DataGrid)sender).SelectedItems)
                {
                    selectedItems.Add(item);
                }

                pageVm.SelectedItems = selectedItems;
            }
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // Any DataContext that is not a PageViewModel, including null, lets the page change.
            if (!(DataContext is Shared.WPF.Lib.ViewModel.PageViewModel pageBase))
            {
                return true;
            }

            return pageBase.CanChange();
        }
    }
}
