using System.ComponentModel.Composition;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.ServicePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.ServicePage.View
{
    /// <summary>
    /// Interaction logic for ServicePage.xaml
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "ServicePage")]
    public partial class ServicePage : UserControl, IPage
    {
        /// <summary>
        /// Builds its own view model, so the page is usable as soon as MEF creates it.
        /// </summary>
        public ServicePage()
        {
            InitializeComponent();
            AttachModel(new ServicePageViewModel());
        }

        /// <summary>
        /// Initializes the ViewModel.
        /// </summary>
        /// <param name="model">The model.</param>
        public void AttachModel(object model)
        {
            DataContext = model;

        }

        /// <summary>
		/// Determines whether this instance can change the page on language change.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance can change; otherwise, <c>false</c>.
		/// </returns>
		public bool CanChange()
		{
			// Any DataContext that is not a PageViewModel, including null, is treated as having no
			// objection.
			var viewModel = DataContext as PageViewModel;

			// A missing view model never blocks a page change on language switch.
			return viewModel == null || viewModel.CanChange();
		}
    }
}
