namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System.Collections.Generic;
  using Common.WinApi;

  /// <summary>
  /// A key on the keyboard which represents a different key when NumLock is on.
  /// For example (keypad) + + 3, -> when NumLock is off.
  /// </summary>
  public class NumLockSensitiveKey : MultiCharacterKey
  {
    /// <summary>
    /// This adds no behaviour of its own. The type marks keys whose display depends on NumLock.
    /// </summary>
    public NumLockSensitiveKey(VirtualKeyCode keyCode, IList<string> keyDisplays)
        : base(keyCode, keyDisplays)
    {
    }
  }
}
