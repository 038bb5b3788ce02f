namespace Soldetia.Shared.WPF.Lib.IPC
{
  #region

  using System;
  using System.Text;
  using Common;

  #endregion

  /// <summary>
  ///   Client side of a mailslot: sends each message as one mailslot message. The path is the
  ///   full slot path (\\machine\mailslot\name, "." = this machine, "*" = the domain) or only the
  ///   name of a slot on this machine.
  /// </summary>
  public class MailslotClient : MailSlotFileStream, IDisposable
  {
    #region Variables
    private const string SlotFolder = @"\mailslot\";
    private readonly int _sleepTime;
    private bool _isOpen;
    #endregion

    #region Properties
    /// <summary>
    /// Text encoding of the messages, a <see cref="FileEncoding"/> value; others give the system
    /// default.
    /// </summary>
    public int Encoding { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// sleepTime is the retry budget in seconds that SendMessage hands to SleepTimer; 0 gives one
    /// try.
    /// </summary>
    public MailslotClient(string path, int sleepTime)
      : base(SlotName(path), MachineName(path))
    {
      _sleepTime = sleepTime;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Sends <paramref name="message"/>; throws the last error when the slot cannot be written.
    /// </summary>
    public void SendMessage(string message)
    {
      var bytes = GetEncoding().GetBytes(message);
      Exception lastError = null;
      var s = new SleepTimer(_sleepTime, 0);
      while (s.Sleep())
      {
        try
        {
          var stream = FStream;
          _isOpen = true;
          stream.Write(bytes, 0, bytes.Length);
          stream.Flush();
          Loggers.GetLoggerFor(typeof(MailslotClient)).Info.Write(string.Format("Write to {0}", Filename), message);
          return;
        }
        catch (Exception ex)
        {
          lastError = ex;
        }
      }
      throw lastError ?? new System.IO.IOException(string.Format("Can't write to Mailslot {0}", Filename));
    }

    public void Dispose()
    {
      if (_isOpen)
      {
        FStream.Dispose();
        _isOpen = false;
      }
    }

    private Encoding GetEncoding()
    {
      if (Encoding == (int)FileEncoding.Unicode)
        return System.Text.Encoding.Unicode;
      if (Encoding == (int)FileEncoding.UTF8)
        return System.Text.Encoding.UTF8;
      return System.Text.Encoding.Default;
    }

    private static string SlotName(string path)
    {
      var index = path.IndexOf(SlotFolder, StringComparison.OrdinalIgnoreCase);
      return index < 0 ? path : path.Substring(index + SlotFolder.Length);
    }

    private static string MachineName(string path)
    {
      var index = path.IndexOf(SlotFolder, StringComparison.OrdinalIgnoreCase);
      return index < 0 ? "." : path.Substring(0, index).TrimStart('\\');
    }
    #endregion
  }
}
