/*
 * Declares an IService for a progress dialog that is shown from a ProgressDialogInfo through
 * ShowDialog or ShowDialogAsync. Its text can be updated through UpdateProgressDisplayInformation,
 * and CloseDialog closes it. IsCanceled and IsDialogClosed expose its state.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IProgressDialogService : IService
    {
        #region Properties
        bool IsCanceled { get; }
        bool IsDialogClosed { get; }
        #endregion

        #region Methods
        void UpdateProgressDisplayInformation(string displayInformation);
        void ShowDialog(ProgressDialogInfo info);
        void ShowDialogAsync(ProgressDialogInfo info);
        void CloseDialog();
        #endregion
    }
}
