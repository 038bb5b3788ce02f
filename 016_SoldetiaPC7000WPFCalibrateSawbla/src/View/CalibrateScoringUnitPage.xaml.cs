/*
 * Hosts the scoring unit calibration page, exported as an IPage under the name
 * CalibrateScoringUnitPage, and creates its own view model at construction.
 */
using System.Windows.Controls;
using Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.View
{
    /// <summary>
    /// Interaktionslogik für CalibrateScoringUnitPage.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Shared.Interfaces.Page.IPage))]
    [System.ComponentModel.Composition.ExportMetadata("Name", "CalibrateScoringUnitPage")]
    public partial class CalibrateScoringUnitPage : UserControl, Shared.Interfaces.Page.IPage
    {
        public CalibrateScoringUnitPage()
        {
            InitializeComponent();
            AttachModel(new CalibrateScoringUnitPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        /// <summary>
        /// Lets the view model refuse a page change; with any other DataContext, including null,
        /// the change is allowed.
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
