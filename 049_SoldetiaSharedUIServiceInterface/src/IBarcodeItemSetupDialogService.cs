/*
 * Declares an IService that opens a dialog for a BarcodeItemSetupParam; the owner Window is
 * optional and null by default.
 */
using Soldetia.Shared.Interfaces.Composition;
using System.Windows;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IBarcodeItemSetupDialogService : IService
    {
        #region Methods
        bool OpenDialog(BarcodeItemSetupParam setupParam, Window owner = null);
        #endregion
    }
}
