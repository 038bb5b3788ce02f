/*
 * Declares an IService that picks a file to open from a filter and an initial directory, and opens
 * a dialog for a LabelSetupParam.
 */
using Soldetia.Shared.Interfaces.Composition;
using System.Windows;

namespace Soldetia.Shared.UIService.Interface
{
    public interface ILabelSetupDialogService : IService
    {
        #region Methods
        string GetNameOfFileToOpen(string filter, string initialDirectory);
        bool OpenDialog(LabelSetupParam setupParam, Window owner = null);
        #endregion
    }
}
