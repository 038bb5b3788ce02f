namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// Base of the logical keys: the display name with change notification and the pressed event.
  /// Derived keys send their input in <see cref="Press"/> and then call the base.
  /// </summary>
  public abstract class LogicalKeyBase : ILogicalKey
  {
    private string _displayName;

    public event EventHandler<LogicalKeyEventArgs> LogicalKeyPressed;

    public event PropertyChangedEventHandler PropertyChanged;

    public virtual string DisplayName
    {
      get { return _displayName; }
      set
      {
        if (value != _displayName)
        {
          _displayName = value;
          OnPropertyChanged("DisplayName");
        }
      }
    }

    public virtual void Press()
    {
      OnKeyPressed();
    }

    protected void OnKeyPressed()
    {
      LogicalKeyPressed?.Invoke(this, new LogicalKeyEventArgs(this));
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
