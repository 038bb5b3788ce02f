using System.ComponentModel.Composition;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.FormatProgPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.Interfaces.Page;

namespace Soldetia.PC7000.WPF.FormatProgPage.View
{
    /// <summary>
    /// Interaction logic for FormatProgPage.xaml
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "FormatProgPage")]
    public partial class FormatProgPage : UserControl, IPage
    {
        #region Constructor

        public FormatProgPage()
        {
            InitializeComponent();
            // DrawingCanvas is only assigned by InitializeComponent, so the view model can be
            // created only after it has run.
            AttachModel(new FormatProgViewModel(DrawingCanvas));
        }

        #endregion Constructor

        /// <summary>
        /// The view model scales the drawing to the canvas grid; a grid's actual size cannot be
        /// bound to a source, so it is handed on here. The width goes first because the height
        /// setter builds the view rectangle from both.
        /// </summary>
        private void CanvasGridSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (!(DataContext is FormatProgViewModel viewModel))
            {
                return;
            }

            viewModel.CanvasGridWidth = e.NewSize.Width;
            viewModel.CanvasGridHeight = e.NewSize.Height;
        }

        #region Implementation of IPage

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        #endregion Implementation of IPage

        public bool CanChange()
        {
            // A DataContext that is not a PageViewModel never blocks leaving the page.
            if (!(DataContext is PageViewModel viewModel))
            {
                return true;
            }

            return viewModel.CanChange();
        }
    }
}
