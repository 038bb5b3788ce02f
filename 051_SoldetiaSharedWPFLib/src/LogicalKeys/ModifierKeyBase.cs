namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using Common.WinApi;

  /// <summary>
  /// Base class for modifier keys.
  /// </summary>
  public abstract class ModifierKeyBase : VirtualKey
  {
    private bool _isInEffect;

    /// <summary>
    /// Gets whether this key is in effect or not.
    /// </summary>
    public bool IsInEffect
    {
      get { return _isInEffect; }
      set
      {
        // PropertyChanged is raised only on a real change, so synchronizing to the same state
        // raises no event.
        if (value != _isInEffect)
        {
          _isInEffect = value;
          OnPropertyChanged("IsInEffect");
        }
      }
    }

    protected ModifierKeyBase(VirtualKeyCode keyCode)
        : base(keyCode)
    {
    }

    /// <summary>
    /// Updates the state of this logical key based on the state of the underlying key on the target program.
    /// </summary>
    public abstract void SynchronizeKeyState();
  }
}
