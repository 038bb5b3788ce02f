/*
 * A WPF page exported through MEF as an IPage named CalibrateSawbladeOverhangPage. It creates and
 * binds its own calibration view model when constructed. Whether the page may change is decided by
 * that model.
 */
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.View
{
    /// <summary>
    /// Interaktionslogik für CalibrateSawbladeOverhangPage.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Shared.Interfaces.Page.IPage))]
    [System.ComponentModel.Composition.ExportMetadata("Name", "CalibrateSawbladeOverhangPage")]
    public partial class CalibrateSawbladeOverhangPage : UserControl, Shared.Interfaces.Page.IPage
    {
        public CalibrateSawbladeOverhangPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the controls built from XAML already exist when
            // their DataContext is set.
            AttachModel(new CalibrateSawbladeOverhangPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <summary>
        /// Returns true unless the DataContext is a PageViewModel, in which case that model's
        /// answer is returned.
        /// </summary>
        public bool CanChange()
        {
            if (DataContext is PageViewModel model)
            {
                return model.CanChange();
            }

            return true;
        }
    }
}
