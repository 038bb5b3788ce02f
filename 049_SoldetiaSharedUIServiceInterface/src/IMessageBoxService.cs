/*
 * Declares an IService with two calls: one maps a MessageBoxInfo to a WPF MessageBoxResult, the
 * other maps a MessageDialogInfo to a MessageDialogResult.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces.Composition;
using System.Windows;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IMessageBoxService : IService
    {
        #region Methods
        MessageBoxResult ShowMessageBox(MessageBoxInfo info);
        MessageDialogResult ShowMessageDialog(MessageDialogInfo info);
        #endregion
    }
}
