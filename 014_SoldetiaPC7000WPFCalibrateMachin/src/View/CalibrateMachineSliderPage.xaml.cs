/*
 * Exports this view through MEF as an IPage named CalibrateMachineSliderPage, binds a new
 * calibration view model at construction, and lets the page be left unless a PageViewModel data
 * context vetoes it.
 */
using Soldetia.Shared.Interfaces.Page;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CalibrateMachineSliderPage.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateMachineSliderPage.View
{
    /// <summary>
    /// Interaktionslogik für CalibrateMachineSliderPage.xaml
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CalibrateMachineSliderPage" )]
    public partial class CalibrateMachineSliderPage : UserControl, IPage
    {
        public CalibrateMachineSliderPage()
        {
            InitializeComponent();
            AttachModel(new CalibrateMachineSliderPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <summary>
        /// wird aufgerufen um zu prüfen ob die Seite verlassen werden darf
        /// </summary>
        public bool CanChange()
        {
            // A null or non-PageViewModel data context has nothing to veto, so leaving is allowed.
            if (!(DataContext is Shared.WPF.Lib.ViewModel.PageViewModel viewModel))
                return true;

            return viewModel.CanChange();
        }
    }
}
