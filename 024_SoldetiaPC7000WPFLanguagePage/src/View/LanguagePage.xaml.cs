/*
 * Exported through MEF as an IPage named "LanguagePage", this page creates its own view model at
 * construction, binds it as data context and leaves the can-change check to that model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.LanguagePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.LanguagePage.View
{
    /// <summary>
    /// Interaction logic for LanguagePage.xaml
    /// </summary>
    [Export(typeof(IPage)), ExportMetadata("Name", "LanguagePage")]
    public partial class LanguagePage : UserControl, IPage
    {
        public LanguagePage()
        {
            InitializeComponent();
            AttachModel(new LanguagePageViewModel());
        }

        public void AttachModel(object model)
        {
            DataContext = model;
        }

        public bool CanChange()
        {
            // A data context that is not a PageViewModel, null included, never blocks leaving the
            // page.
            return !(DataContext is PageViewModel viewModel) || viewModel.CanChange();
        }
    }
}
