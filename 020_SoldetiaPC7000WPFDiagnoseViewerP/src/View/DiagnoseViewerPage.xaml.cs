/*
 * Diagnosis page view that the host finds through a MEF export as an IPage with the metadata name
 * "DiagnoseViewerPage". The constructor builds its own DiagnoseViewerViewModel and binds it as
 * DataContext. CanChange asks that view model whether the page may be left.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.View
{
    /// <summary>
    /// Interaktionslogik für DiagnoseViewerPage.xaml
    /// </summary>
    [Export(typeof(IPage)), ExportMetadata("Name", "DiagnoseViewerPage")]
    public partial class DiagnoseViewerPage : UserControl, IPage
   {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Page class.
        /// </summary>
        public DiagnoseViewerPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, and AttachModel only stores it as the
            // DataContext.
            DiagnoseViewerViewModel viewModel = new DiagnoseViewerViewModel();
            AttachModel(viewModel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// connect viewmodel
        /// </summary>
        /// <param name="model"></param>
        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            PageViewModel pageViewModel = DataContext as PageViewModel;

            // A DataContext that is not a PageViewModel, or is null, never blocks leaving the
            // page.
            return pageViewModel == null || pageViewModel.CanChange();
        }

        #endregion
    }
}
