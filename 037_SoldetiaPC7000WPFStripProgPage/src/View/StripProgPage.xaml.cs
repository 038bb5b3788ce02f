using System.ComponentModel.Composition;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.StripProgPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.StripProgPage.View
{
    /// <inheritdoc cref="UserControl" />
    /// <inheritdoc cref="IPage" />
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "StripProgPage")]
    public partial class StripProgPage : IPage
    {
        public StripProgPage()
        {
            InitializeComponent();
            // The view model takes the canvas named in the XAML, so InitializeComponent runs first.
            AttachModel(new StripProgPageViewModel(DrawingCanvas));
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
            if (!(DataContext is StripProgPageViewModel viewModel))
                return;
            foreach (StripInfo item in e.RemovedItems)
                viewModel.SelectedItems.Remove(item);
            foreach (StripInfo item in e.AddedItems)
                viewModel.SelectedItems.Add(item);
        }
    }
}
