/*
 * Exported through MEF as an IPage named UtilizationPage; the control binds a new
 * UtilizationEnginePageViewModel as its DataContext and lets that view model decide whether the
 * page may be left.
 */
namespace Soldetia.PC7000.WPF.UtilizationEnginePage.View;

using System.ComponentModel.Composition;
using System.Windows.Controls;

using Soldetia.PC7000.WPF.UtilizationEnginePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

/// <summary>
/// Interaktionslogik für UtilizationEnginePage.xaml
/// </summary>
[Export(typeof(IPage))]
[ExportMetadata("Name", "UtilizationPage")]
public partial class UtilizationEnginePage : UserControl, IPage
{
    public UtilizationEnginePage()
    {
        InitializeComponent();
        AttachModel(new UtilizationEnginePageViewModel());
    }
    public void AttachModel(object model)
    {
        DataContext = model;
        return;
    }
    /// <summary>
    /// Any DataContext that is not a PageViewModel, including null, allows the page change.
    /// </summary>
    public bool CanChange() { return DataContext is PageViewModel result ? result.CanChange() : true; }
}
