namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using Common.WinApi;

  /// <summary>
  /// Represents a logical key which sends a string in response to a key press.
  /// </summary>
  public class StringKey : LogicalKeyBase
  {
    private string _stringToSimulate;

    /// <summary>
    /// Gets or sets the string to simulate when the key is pressed.
    /// </summary>
    public virtual string StringToSimulate
    {
      get { return _stringToSimulate; }
      set
      {
        if (value != _stringToSimulate)
        {
          _stringToSimulate = value;
          OnPropertyChanged("StringToSimulate");
        }
      }
    }

    public StringKey(string displayName, string stringToSimulate)
    {
      DisplayName = displayName;
      // The field is set directly, so construction raises no StringToSimulate change notification.
      _stringToSimulate = stringToSimulate;
    }

    /// <summary>
    /// Parameterless constructor to permit construction of this object in an XAML file.
    /// </summary>
    public StringKey()
    {
    }

    public override void Press()
    {
      // The field is typed, not the virtual property, so an overriding getter does not change what
      // is sent.
      InputSimulator.SimulateTextEntry(_stringToSimulate);
      base.Press();
    }
  }
}
