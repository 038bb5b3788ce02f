/*
 * Reports Ctrl, Shift and Alt state and checks a WPF Key for arrow-only presses.
 */
using System.Windows.Input;

namespace Soldetia.Shared.Interfaces.Keyboard;

public interface IKeyboard
{
    bool CtrlIsPressed { get; }
    bool ShiftIsPressed { get; }
    bool AltIsPressed { get; }
    bool OnlyArrowKeyPressed(Key key);
}
