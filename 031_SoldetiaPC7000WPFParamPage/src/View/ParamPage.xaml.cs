/*
 * WPF user control that MEF exports as an IPage with metadata name "ParamPage". Its constructor
 * sets a new ParamPageViewModel as the data context, and CanChange passes the question on to that
 * context when it is a PageViewModel.
 */
using System.ComponentModel.Composition;

using System.Windows.Controls;
using Soldetia.PC7000.WPF.ParamPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.Interfaces.Page;

namespace Soldetia.PC7000.WPF.ParamPage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "ParamPage")]
    public partial class ParamPage : UserControl, IPage
    {
        public ParamPage()
        {
            InitializeComponent();

            this.AttachModel(new ParamPageViewModel());

        }
        public void AttachModel(object model)
        {
            this.DataContext = model;
        }

        public bool CanChange()
        {
            PageViewModel model = this.DataContext as PageViewModel;

            // A null or non-PageViewModel data context makes the cast yield null, so the page
            // never blocks a change.
            if (model is null)
            {
                return true;
            }

            return model.CanChange();
        }
    }
}
