/*
 * Hosts the backup page as a MEF-exported WPF user control. The constructor builds the XAML tree
 * and binds a new BackupPageViewModel as its DataContext, and CanChange passes page-change
 * requests on to that view model.
 */
namespace Soldetia.PC7000.WPF.BackupPage.View
{
    #region Using Directives

    using System.ComponentModel.Composition;
    using Soldetia.PC7000.WPF.BackupPage.ViewModel;
    using System.Windows.Controls;
    using Soldetia.Shared.Interfaces.Page;
    using Soldetia.Shared.WPF.Lib.ViewModel;

    #endregion

    /// <summary>
    /// User interface for plc backup page.
    /// </summary>
    [Export(typeof(IPage))]
    [ExportMetadata("Name", "BackupPage")]
    public partial class BackupPage : UserControl, IPage
    {
    #region CTors
        /// <summary>
        /// Constructor of <see cref="BackupPage"/>.
        /// </summary>
        public BackupPage()
        {
            this.InitializeComponent();

            // Each page instance gets its own view model, so nothing is shared between instances.
            this.AttachModel(new BackupPageViewModel());
        }
    #endregion

    #region IView members
        /// <summary>
        /// Attaches a view model.
        /// </summary>
        public void AttachModel(object model)
        {
            this.DataContext = model;
        }
    #endregion

    #region IPage members
        /// <summary>
        /// Checks whether this page can be changed.
        /// </summary>
        public bool CanChange()
        {
            var viewModel = this.DataContext as PageViewModel;
            // When DataContext is null or not a PageViewModel, the page never blocks navigation.
            if (viewModel == null)
            {
                return true;
            }

            return viewModel.CanChange();
        }
    #endregion
    }
}
