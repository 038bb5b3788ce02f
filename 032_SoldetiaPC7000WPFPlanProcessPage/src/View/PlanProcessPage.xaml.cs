/*
 * Hosts the plan-processing page as a MEF-exported IPage. It builds its view model from the two
 * canvases declared in XAML, sets that model as DataContext, and answers page-change requests
 * through it.
 */
using Soldetia.PC7000.WPF.PlanProcessPage.ViewModel;
using System.ComponentModel.Composition;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Interfaces.Page;
using System.Windows;
using System.Windows.Controls;
using Soldetia.Shared.WPF.Lib.ViewModel;
namespace Soldetia.PC7000.WPF.PlanProcessPage.View
{
  /// <inheritdoc cref="Soldetia.Shared.Interfaces.Page.IPage" />
  /// <summary>
  /// Interaktionslogik für PlanProcessPage.xaml
  /// </summary>
  [Export(typeof (IPage))]
  [ExportMetadata("Name", "PlanProcessPage")]
    public partial class PlanProcessPage : UserControl, IPage
    {
        /// <inheritdoc />
        public PlanProcessPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because that call creates the CanvasOverview and
            // CanvasDetail elements handed to the view model.
            var viewModel = new PlanProcessPageViewModel(this.CanvasOverview, this.CanvasDetail, false);
            this.AttachModel(viewModel);
        }

        public void AttachModel(object model)
        {
            this.DataContext = model;
        }

        /// <inheritdoc cref="Soldetia.Shared.Interfaces.Page.IPage" />
        /// <returns />
        public bool CanChange()
        {
            // If the DataContext is null or not a PageViewModel, the cast yields null and leaving
            // the page is allowed.
            var datacontext = DataContext as PageViewModel;
            if (datacontext == null)
            {
                return true;
            }
            return datacontext.CanChange();
        }
    }
}
