/*
 * MEF exports this view as an IPage named CalibrateSawAxisPage; it creates its own view model and
 * sets it as the data context.
 */
using System.ComponentModel.Composition;
using Soldetia.PC7000.WPF.CalibrateSawAxisPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.CalibrateSawAxisPage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "CalibrateSawAxisPage")]
    public partial class CalibrateSawAxisPage : IPage
    {
        public CalibrateSawAxisPage()
        {
            InitializeComponent();
            AttachModel(new CalibrateSawAxisPageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // Any data context that is not a PageViewModel, including null, allows the page to
            // change.
            return !(DataContext is PageViewModel pageViewModel) || pageViewModel.CanChange();
        }
    }
}
