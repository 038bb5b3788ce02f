/*
 * Exports a WPF page through MEF as an IPage named "SingleCutProgPage"; the constructor wraps the
 * page's drawing canvas in a view model used as data context, and CanChange defers to it.
 */
using Soldetia.PC7000.WPF.SingleCutProgPage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Soldetia.PC7000.WPF.SingleCutProgPage.View
{
    /// <summary>
    /// Interaction logic for SingleCutProgPage.xaml
    /// </summary>
    [Export(typeof(IPage)), ExportMetadata("Name", "SingleCutProgPage")]
    public partial class SingleCutProgPage : UserControl, IPage
    {
        public SingleCutProgPage()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, which creates DrawingCanvas.
            this.AttachModel(new SingleCutProgViewModel(this.DrawingCanvas));
        }


        #region IPage Members

        public void AttachModel(object model)
        {
            this.DataContext = model;
        }

        
        public bool CanChange()
        {
            // A null or non-PageViewModel data context never blocks a page change.
            if (this.DataContext is PageViewModel == false){
                return true;
            }
            return (this.DataContext as PageViewModel).CanChange();
        }

        #endregion
    }
}
