/*
 * Declares an IService that opens a dialog for a PrintJobSetupParam; the owner Window is optional
 * and null by default.
 */
using Soldetia.Shared.Interfaces.Composition;
using System.Windows;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IPrintJobSetupDialogService : IService
    {
        #region Methods
        bool OpenDialog(PrintJobSetupParam setupParam, Window owner = null);
        #endregion
    }
}
