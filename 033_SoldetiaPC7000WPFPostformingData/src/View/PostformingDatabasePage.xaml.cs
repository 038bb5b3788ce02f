/*
 * A WPF page that MEF exports as an IPage under the metadata name "PostformingPage". Its
 * constructor builds the view and attaches a new PostformingDatabasePageViewModel as its
 * DataContext. CanChange then asks that view model whether the user may leave the page.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.Controls;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.PC7000.WPF.PostformingDatabasePage.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.UIService.Interface;

namespace Soldetia.PC7000.WPF.PostformingDatabasePage.View
{
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "PostformingPage")]
    public partial class PostformingDatabasePage : UserControl, IPage
    {
        public PostformingDatabasePage()
        {
            InitializeComponent();
            this.AttachModel(new PostformingDatabasePageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // If AttachModel has replaced the DataContext with something other than a
            // PageViewModel, leaving the page is always allowed.
            var viewModel = DataContext as PageViewModel;
            if (viewModel == null)
            {
                return true;
            }

            return viewModel.CanChange();
        }
    }
}
