/*
 * A WPF page exported through MEF as the IPage named "TechnologyDatabasePage"; it binds a new view
 * model as its data context and lets navigation away unless that view model refuses.
 */
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.PC7000.WPF.TechnologyDatabasePage.ViewModel;
using System.ComponentModel.Composition;

namespace Soldetia.PC7000.WPF.TechnologyDatabasePage.View
{
	[Export(typeof(IPage))]
	[ExportMetadata("Name", "TechnologyDatabasePage")]
	public partial class TechnologyDatabasePage : IPage
	{
		public TechnologyDatabasePage()
		{
			InitializeComponent();
			AttachModel(new TechnologyDatabasePageViewModel());
		}

		public void AttachModel(object model) => DataContext = model;

		public bool CanChange()
		{
			// A DataContext that isn't a PageViewModel yields null, which counts as allowed; only
			// an explicit false blocks the change.
			return (DataContext as PageViewModel)?.CanChange() != false;
		}
	}
}
