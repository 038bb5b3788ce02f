using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.NutProgPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.NutProgPage.View
{
    /// <inheritdoc cref="UserControl" />
    /// <inheritdoc cref="IPage" />
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "NutProgPage")]
    public partial class NutProgPage : IPage
    {
        public NutProgPage()
        {
            InitializeComponent();
            AttachModel(new NutProgViewModel());
            // The drawing needs the canvas size, which is known once the page is loaded.
            Loaded += (sender, e) => (DataContext as NutProgViewModel)?.Initialize(DrawingCanvas);
        }

        /// <inheritdoc cref="IPage.AttachModel" />
        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <inheritdoc cref="IPage.CanChange" />
        public bool CanChange()
        {
            return !(DataContext is PageViewModel viewModel) || viewModel.CanChange();
        }

        /// <summary>
        /// The grid's selection is kept in the view model's SelectedItems, which the list commands
        /// work on.
        /// </summary>
        private void OnGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(DataContext is NutProgViewModel viewModel))
                return;
            foreach (NutInfo item in e.RemovedItems)
                viewModel.SelectedItems.Remove(item);
            foreach (NutInfo item in e.AddedItems)
                viewModel.SelectedItems.Add(item);
        }
    }
}
