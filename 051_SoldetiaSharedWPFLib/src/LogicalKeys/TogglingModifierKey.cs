namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using Common.WinApi;

  /// <summary>
  /// Represents a toggle-able modifier key (Shift, Alt, Win, Fn, etc.) on
  /// the keyboard.
  /// </summary>
  public class TogglingModifierKey : ModifierKeyBase
  {
    public TogglingModifierKey(string displayName, VirtualKeyCode keyCode)
        : base(keyCode)
    {
      DisplayName = displayName;
    }

    public override void Press()
    {
      // The new state inverts the simulator's current toggle state, not the local IsInEffect
      // value.
      IsInEffect = !InputSimulator.IsTogglingKeyInEffect(KeyCode);
      base.Press();
    }

    public override void SynchronizeKeyState()
    {
      IsInEffect = InputSimulator.IsTogglingKeyInEffect(KeyCode);
    }
  }
}
