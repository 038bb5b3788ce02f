using System.Windows.Controls;
using Soldetia.PC7000.WPF.StatisticPage.ViewModel;
using System.ComponentModel.Composition;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.StatisticPage.View
{
	/// <summary>
	///   Interaction logic for StatisticPage.xaml
	/// </summary>
	[Export(typeof(global::Soldetia.Shared.Interfaces.Page.IPage))]
	[ExportMetadata("Name", "StatisticPage")]
	public partial class StatisticPage : UserControl, IPage
	{
		#region Attribute

		#endregion Attribute

		#region Constructor

		public StatisticPage()
		{
			InitializeComponent();

			// The page builds its own view model, so the MEF export needs no constructor
			// arguments; a later AttachModel call replaces this DataContext.
			AttachModel(new StatisticPageViewModel());
		}

		#endregion Constructor

		#region IPage

		/// <summary>
		/// Attach the given ViewModel to this page as DataContext
		/// </summary>
		public void AttachModel(object model)
		{
			DataContext = model;
		}

		/// <summary>
		/// Overridden for unloading a page
		/// </summary>
		/// 
		/// <returns> false = Do not unload this page </returns>
		public bool CanChange()
		{
			// Any DataContext other than a PageViewModel, including null, never blocks leaving the
			// page.
			var vm = DataContext as PageViewModel;
			if (vm == null)
			{
				return true;
			}
			return vm.CanChange();
		}

		#endregion IPage
	}
}
