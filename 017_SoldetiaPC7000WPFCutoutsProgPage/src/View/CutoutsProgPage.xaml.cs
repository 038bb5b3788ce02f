using System.Linq;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

// ReSharper disable once CheckNamespace
namespace Soldetia.PC7000.WPF.CutoutsProgPage.View
{
    /// <summary>
    /// Interaktionslogik für CutoutsProgPage.xaml
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CutoutsProgPage")]
    public partial class CutoutsProgPage : UserControl, IPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CutoutsProgPage" /> class.
        /// </summary>
        public CutoutsProgPage()
        {
            InitializeComponent();
            // The view model is built here, after InitializeComponent, because it needs the
            // DrawingCanvas element that InitializeComponent creates.
            AttachModel(new CutoutsProgViewModel(DrawingCanvas));
        }

        /// <summary>
        /// The grid's selection is read-only for bindings, so the rows selected and deselected are
        /// carried into the view model's SelectedItems here.
        /// </summary>
        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = DataContext as CutoutsProgViewModel;
            if (viewModel == null)
                return;
            foreach (ItemInfo item in e.RemovedItems.OfType<ItemInfo>())
                viewModel.SelectedItems.Remove(item);
            foreach (ItemInfo item in e.AddedItems.OfType<ItemInfo>())
                viewModel.SelectedItems.Add(item);
        }

        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <summary>
        /// Determines whether this instance can change.
        /// </summary>
        /// <returns><c>true</c> if this instance can change; otherwise, <c>false</c>.</returns>
        public bool CanChange()
        {
            // If the DataContext is not a PageViewModel, the page never blocks navigation and
            // reports that it can change.
            PageViewModel viewModel = DataContext as PageViewModel;
            if (viewModel == null)
                return true;
            return viewModel.CanChange();
        }
    }
}
