/*
 * Declares an IService that shows and closes a virtual keyboard and reports through IsKeyboardOpen
 * whether it is open.
 */
using Soldetia.Shared.Interfaces.Composition;

namespace Soldetia.Shared.UIService.Interface
{
    public interface IVirtualKeyboardPopupService : IService
    {
        #region Properties
        bool IsKeyboardOpen { get; }
        #endregion

        #region Methods
        void ShowKeyboard();
        void CloseKeyboard();
        #endregion
    }
}
