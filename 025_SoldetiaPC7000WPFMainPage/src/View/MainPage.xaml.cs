using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.PC7000.WPF.MainPage.ViewModel;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.MainPage.View
{
    /// <summary>
    /// Interaction logic for MainPage.xaml
    /// </summary>
    [Export(typeof(IPage)), ExportMetadata("Name", "MainPage")]
    public partial class MainPage : UserControl, IPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MainPage()
        {
            // The page creates its own view model, so MEF-composed instances always start with a
            // fresh MainPageViewModel and no outside model is required.
            InitializeComponent();

            AttachModel(new MainPageViewModel());
        }

        /// <summary>
        /// Attaches the given model to the <see cref="IPage"/> for use
        /// </summary>
        /// <param name="model">The <see cref="object"/> to attach as the model</param>
        public void AttachModel(object model)
        {
            // Any object is accepted. CanChange only consults it when it is a PageViewModel.
            DataContext = model;
        }

        /// <summary>
        /// Checks if the page can be changed.
        /// This Methods are used for special pages where other pages can not be accessed when this page is active
        /// e.g. creating a vacuum, parameter changing, etc.
        /// When this function returns false no page change can be performed.
        /// </summary>
        /// <returns>True if the page can change.</returns>
        public bool CanChange()
        {
            // A missing or foreign DataContext must not block navigation, so anything other than a
            // PageViewModel lets the page change.
            PageViewModel viewModel = DataContext as PageViewModel;
            if (viewModel == null)
            {
                return true;
            }
            else
            {
                return viewModel.CanChange();
            }
        }
    }
}
