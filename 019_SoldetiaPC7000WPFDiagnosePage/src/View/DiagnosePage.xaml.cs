/*
 * A MEF-exported page control named DiagnosePage. It builds its XAML tree first, then binds a
 * fresh DiagnosePageViewModel as DataContext. CanChange defers to that view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Soldetia.PC7000.WPF.DiagnosePage.ViewModel;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.PC7000.WPF.DiagnosePage.View;

[Export(typeof(IPage))]
[ExportMetadata("Name", "DiagnosePage")]
public partial class DiagnosePage : UserControl, IPage
{
    public DiagnosePage()
    {
        InitializeComponent();
        AttachModel(new DiagnosePageViewModel());
    }

    public void AttachModel(object model)
    {
        DataContext = model;
    }

    public bool CanChange()
    {
        // Any DataContext that is not a PageViewModel, including null, lets the change go ahead.
        return !(DataContext is PageViewModel viewModel)
            ? true
            : viewModel.CanChange();
    }
}
