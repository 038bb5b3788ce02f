namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System.Collections.Generic;
  using Common.WinApi;

  /// <summary>
  /// Represents a logical key which sends a new chord to the target program. A chord is
  /// simply a key traditionally held down while other key(s) are pressed. Examples include
  /// CTRL-SHIFT-A or CTRL-B. Supports all key combinations: CTRL-A, CTRL-SHIFT-A,
  /// CTRL-SHIFT-EL-A, CTRL-EL-SHIFT-B, CTRL-SHIFT-B-C, CTRL-B-SHIFT-C, CTRL-SHIFT-C.
  /// </summary>
  public class ChordKey : LogicalKeyBase
  {
    /// <summary>
    /// The modifier keys of this chord (e.g. LeftControl, LeftShift).
    /// </summary>
    public IList<VirtualKeyCode> ModifierKeys
    {
      get;
      private set;
    }
    /// <summary>
    /// The key of the chord (e.g. A).
    /// </summary>
    public IList<VirtualKeyCode> Keys
    {
      get;
      private set;
    }

    /// <summary>
    /// The single-key overloads wrap their arguments in one-element lists. All paths end in the
    /// four-argument constructor, which stores the lists as given, without copying or null checks.
    /// </summary>
    public ChordKey(string displayName, VirtualKeyCode modifierKey, VirtualKeyCode key)
        : this(displayName, new List<VirtualKeyCode> { modifierKey }, new List<VirtualKeyCode> { key })
    {
    }

    public ChordKey(string displayName, IList<VirtualKeyCode> modifierKeys, VirtualKeyCode key)
        : this(displayName, modifierKeys, new List<VirtualKeyCode> { key })
    {
    }

    public ChordKey(string displayName, VirtualKeyCode modifierKey, IList<VirtualKeyCode> keys)
        : this(displayName, new List<VirtualKeyCode> { modifierKey }, keys)
    {
    }

    public ChordKey(string displayName, IList<VirtualKeyCode> modifierKeys, IList<VirtualKeyCode> keys)
    {
      DisplayName = displayName;
      ModifierKeys = modifierKeys;
      Keys = keys;
    }

    public override void Press()
    {
      // All modifiers and keys go out in one simulated stroke. base.Press is called only after the
      // input has been sent.
      InputSimulator.SimulateModifiedKeyStroke(ModifierKeys, Keys);
      base.Press();
    }
  }
}
