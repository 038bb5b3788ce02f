namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// A key of the on-screen keyboard: shows a name and sends its input when pressed.
  /// </summary>
  public interface ILogicalKey : INotifyPropertyChanged
  {
    /// <summary>
    /// Raised after the key has sent its input.
    /// </summary>
    event EventHandler<LogicalKeyEventArgs> LogicalKeyPressed;

    /// <summary>
    /// The text shown on the key.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Sends the key's input.
    /// </summary>
    void Press();
  }
}
