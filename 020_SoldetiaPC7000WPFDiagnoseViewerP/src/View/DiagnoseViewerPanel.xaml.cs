/*
 * One diagnosis panel for a single hardware module, created by DiagnoseViewerViewModel.AddPanel
 * with a selection type and a location module. Both are passed to a new
 * DiagnoseViewerPanelViewModel, which becomes the DataContext. Unlike the page, this panel carries
 * no MEF export.
 */
using System.Windows.Controls;

using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.View
{
    /// <summary>
    /// Interaktionslogik für DiagnoseViewerPanel.xaml
    /// </summary>
    public partial class DiagnoseViewerPanel : UserControl, IPage
    {
        #region Constructors

        public DiagnoseViewerPanel(SelectionEnum type, LocationModul locationModul)
        {
            InitializeComponent();
            DiagnoseViewerPanelViewModel viewModel = new DiagnoseViewerPanelViewModel(type, locationModul);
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

            // Returns true when no PageViewModel is bound. OnCommandRemove and OnCanChanged in
            // DiagnoseViewerViewModel use this answer to decide whether the panel may close.
            return pageViewModel == null || pageViewModel.CanChange();
        }

        #endregion
    }
}
