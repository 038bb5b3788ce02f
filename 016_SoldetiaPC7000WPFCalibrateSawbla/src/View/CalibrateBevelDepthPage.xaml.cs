/*
 * A WPF page exported through MEF as an IPage under the name CalibrateBevelDepthPage. At
 * construction it binds a new sawblade overhang calibration view model as its DataContext. It then
 * leaves the decision on whether the page may be left to that model.
 */
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.View
{
    /// <summary>
    /// Interaktionslogik für CalibrateBevelDepthPage.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Shared.Interfaces.Page.IPage))]
    [System.ComponentModel.Composition.ExportMetadata("Name", "CalibrateBevelDepthPage")]
    public partial class CalibrateBevelDepthPage : UserControl, Shared.Interfaces.Page.IPage
    {
        public CalibrateBevelDepthPage()
        {
            InitializeComponent();

            AttachModel(new CalibrateSawbladeOverhangPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // A DataContext that is null or not a PageViewModel never blocks leaving the page.
            if (DataContext is PageViewModel model)
            {
                return model.CanChange();
            }

            return true;
        }
    }
}
