namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using Common.WinApi;

  /// <summary>
  /// Represents a virtual key on the keyboard.
  /// </summary>
  public class VirtualKey : LogicalKeyBase
  {
    private VirtualKeyCode _keyCode;

    /// <summary>
    /// Gets or sets the virtual key code corresponding to this key.
    /// </summary>
    public virtual VirtualKeyCode KeyCode
    {
      get { return _keyCode; }
      set
      {
        if (value != _keyCode)
        {
          _keyCode = value;
          OnPropertyChanged("KeyCode");
        }
      }
    }

    public VirtualKey(VirtualKeyCode keyCode, string displayName)
    {
      DisplayName = displayName;
      // KeyCode goes through its setter, so construction raises PropertyChanged when the code
      // differs from the enum default.
      KeyCode = keyCode;
    }

    public VirtualKey(VirtualKeyCode keyCode)
    {
      KeyCode = keyCode;
    }

    /// <summary>
    /// Parameterless constructor to permit construction of this object in an XAML file.
    /// </summary>
    public VirtualKey()
    {
    }

    public override void Press()
    {
      // A key built with the parameterless constructor sends the enum default unless KeyCode is
      // set.
      InputSimulator.SimulateKeyPress(_keyCode);
      base.Press();
    }
  }
}
