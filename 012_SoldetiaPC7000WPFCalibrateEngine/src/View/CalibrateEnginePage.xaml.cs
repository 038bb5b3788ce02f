/*
 * Page control exported through MEF as an IPage named CalibrateEnginePage. It creates its own
 * calibration view model as its data context, and it lets that view model decide whether the user
 * may leave the page.
 */
#region

using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CalibrateEnginePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

#endregion

namespace Soldetia.PC7000.WPF.CalibrateEnginePage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CalibrateEnginePage")]
    public partial class CalibrateEnginePage : UserControl, IPage
    {
        public CalibrateEnginePage()
        {
            InitializeComponent();
            AttachModel(new CalibrateEnginePageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // A data context that is not a PageViewModel, including null, never blocks leaving the
            // page.
            if (!(DataContext is PageViewModel model))
            {
                return true;
            }

            return model.CanChange();
        }
    }
}
