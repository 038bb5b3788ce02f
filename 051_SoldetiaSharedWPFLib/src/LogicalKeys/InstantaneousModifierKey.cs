namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using Common.WinApi;

  /// <summary>
  /// Represents a modifier key which is either DOWN or UP and never "toggled" per se. Typically
  /// modifier keys which are toggled (CapsLock, NumLock and ScrollLock) on the keyboard have
  /// representation as physical LEDs on the keyboard. Instantaneous modifier keys have merely
  /// a logical representation.
  /// </summary>
  public class InstantaneousModifierKey : ModifierKeyBase
  {
    public InstantaneousModifierKey(string displayName, VirtualKeyCode keyCode)
        : base(keyCode)
    {
      DisplayName = displayName;
    }

    /// <summary>
    /// Each press alternates between down and up, so the modifier stays held from one press to the
    /// next.
    /// </summary>
    public override void Press()
    {
      // Release the key if it is down, otherwise hold it down
      var isDown = IsInEffect;
      if (isDown)
      {
        InputSimulator.SimulateKeyUp(KeyCode);
      }
      else
      {
        InputSimulator.SimulateKeyDown(KeyCode);
      }

      // The state is read back from the input simulator rather than flipped locally, so IsInEffect
      // follows the real key state.
      IsInEffect = InputSimulator.IsKeyDownAsync(KeyCode);
      OnKeyPressed();
    }

    public override void SynchronizeKeyState()
    {
      IsInEffect = InputSimulator.IsKeyDownAsync(KeyCode);
    }
  }
}
