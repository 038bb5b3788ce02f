namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System;

  /// <summary>
  /// Encapsulates information regarding the logical key being pressed.
  /// </summary>
  public class LogicalKeyEventArgs : EventArgs
  {
    /// <summary>
    /// Gets the logical key being pressed.
    /// </summary>
    public ILogicalKey Key
    {
      get;
      private set;
    }

    /// <summary>
    /// Key is fixed at construction because the setter is private.
    /// </summary>
    public LogicalKeyEventArgs(ILogicalKey key)
    {
      Key = key;
    }
  }
}
