using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.Shared.Interfaces.Keyboard;

namespace PC7000.Services
{
    /// <summary>
    /// The modifier keys held on the keyboard.
    /// </summary>
    [Export(typeof(IKeyboard))]
    public class SystemKeyboard : IKeyboard
    {
        public bool CtrlIsPressed => (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        public bool ShiftIsPressed => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

        public bool AltIsPressed => (Keyboard.Modifiers & ModifierKeys.Alt) != 0;

        /// <summary>
        /// True for an arrow key pressed with no modifier key held.
        /// </summary>
        public bool OnlyArrowKeyPressed(Key key)
        {
            return (key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down) && Keyboard.Modifiers == ModifierKeys.None;
        }
    }
}
