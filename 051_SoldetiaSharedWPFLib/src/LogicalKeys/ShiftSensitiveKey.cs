namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System.Collections.Generic;
  using Common.WinApi;

  /// <summary>
  /// On the keyboard, upper and lower case keys are represented by a single
  /// physical key, when Shift is pressed (e.g. a/A, 7/&). Some keys are actually
  /// unique, in that it has two modes, shifted and unshifted, but represents more
  /// than one letter per mode (e.g -- - = + ± ~).
  /// </summary>
  public class ShiftSensitiveKey : MultiCharacterKey
  {
    /// <summary>
    /// All behaviour comes from MultiCharacterKey. The separate type marks keys whose display
    /// follows Shift.
    /// </summary>
    public ShiftSensitiveKey(VirtualKeyCode keyCode, IList<string> keyDisplays)
        : base(keyCode, keyDisplays)
    {
    }
  }
}
