/*
 * Public entry point. Start and Send resolve a COInstance for the given INI name through a lazily
 * created shared list, and remember it as the current instance that LastErrorMessage, WaitForReady
 * and Done then read. The two enums supply the numeric values stored in the INI's MailType and
 * encoding keys.
 */
namespace Soldetia.Shared.WPF.Lib.IPC
{
  #region

  using System;
  using System.Diagnostics;

  #endregion

  /// <summary>
  /// Declaration of Mail Type
  /// </summary>
  public enum FileType
  {
    /// <summary>
    /// Numbering starts at 1, so the 0 read from a missing MailType key matches no member and leads
    /// COInstance to mail-file handling.
    /// </summary>
    MailFile = 1,
    MailSlot,
    AutoSignal,
    TCP
  }


  /// <summary>
  /// MailSlot Encoding
  /// </summary>
  public enum FileEncoding
  {
    Default = 0,
    UTF8,
    Unicode
  }

  public static class COIPC
  {
    /// <summary>
    /// Static and replaced on every Start or Send, so status calls always refer to the most
    /// recently used instance.
    /// </summary>
    private static COInstance _currentInstance;
    private static COInstances Cowinlist { get; set; }
    public static string LastErrorMessage
    {
      get { return _currentInstance == null ? "" : _currentInstance.LastErrorMessage; }
    }

    #region Functions

    private static COInstance GetInstance(string cowinini)
    {
      if (Cowinlist == null)
        Cowinlist = new COInstances();
      _currentInstance = Cowinlist.GetOrAddInstance(cowinini);
      return _currentInstance;
    }

    public static bool Start(string cowinini)
    {
      return GetInstance(cowinini).Start();
    }

    public static bool Send(string command, string cowinini)
    {
      return GetInstance(cowinini).Send(command);
    }

    public static void Log(bool bError, string msg)
    {
      // Escapes line breaks so each message stays on one trace line; a CR LF pair becomes the four
      // characters \r\n.
      msg = msg.Replace("\r\n", "\\r\\n").Replace("\r", "\\r").Replace("\n", "\\n");
      if (bError)
        Trace.TraceError(string.Format("COIPC: Error:{0}", msg));
      else
        Trace.TraceInformation(string.Format("COIPC: {0}", msg));
    }

    public static bool WaitForReady(long secs)
    {
      // Returns true immediately when nothing has been started or sent yet.
      if (_currentInstance == null)
        return true;
      var s = new SleepTimer(secs, 1);
      while (s.Sleep())
      {
        // Ready means every signal file created for AutoSignal or TCP commands no longer exists.
        if (_currentInstance.IPC.HasFinishedAllCommands)
          return true;
      }
      return false;
    }

    public static bool Done()
    {
      return _currentInstance == null || _currentInstance.IPC.HasFinishedAllCommands;
    }
    #endregion
  }
}
