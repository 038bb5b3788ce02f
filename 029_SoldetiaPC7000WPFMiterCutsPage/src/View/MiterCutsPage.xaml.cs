/*
 * A page exported through MEF that hands its drawing canvas to a new view model and lets that view
 * model decide whether the user may leave the page.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.MiterCutsPage.View
{
    /// <inheritdoc cref="UserControl" />
    /// <inheritdoc cref="IPage" />
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "MiterCutProgPage")]
    public partial class MiterCutsPage : IPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MiterCutsPage" /> class.
        /// </summary>
        public MiterCutsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates DrawingCanvas from the markup.
            AttachModel(new ViewModel.MiterCutsPageViewModel(DrawingCanvas));
        }

        /// <inheritdoc cref="IPage.AttachModel" />
        public void AttachModel(object model)
        {
            this.DataContext = model;
        }

        /// <inheritdoc cref="IPage.CanChange" />
        public bool CanChange()
        {
            // A null or non-PageViewModel DataContext always allows the change.
            return !(DataContext is PageViewModel viewModel) || viewModel.CanChange();
        }
    }
}
