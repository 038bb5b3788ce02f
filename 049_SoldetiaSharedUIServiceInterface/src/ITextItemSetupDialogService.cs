/*
 * Declares an IService that opens a dialog for a TextItemSetupParam; the owner Window is optional
 * and null by default.
 */
using Soldetia.Shared.Interfaces.Composition;
using System.Windows;

namespace Soldetia.Shared.UIService.Interface
{
    public interface ITextItemSetupDialogService : IService
    {
        #region Methods
        bool OpenDialog(TextItemSetupParam setupParam, Window owner = null);
        #endregion
    }
}
