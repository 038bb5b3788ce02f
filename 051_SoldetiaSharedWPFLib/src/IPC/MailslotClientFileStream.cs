/*
 * Writes text messages, one line each, to a mailslot through the FileStream provided by
 * MailSlotFileStream. The single-message Write retries until it succeeds or a SleepTimer built
 * from the constructor's sleep time ends. The collection overload writes each message once, and an
 * IOException or ObjectDisposedException ends it early. These failures are logged and stored in
 * LastError instead of being thrown.
 */
namespace Soldetia.Shared.WPF.Lib.IPC
{
  #region

  using System;
  using System.Collections.Specialized;
  using System.IO;
  using Common;

  #endregion

  /// <summary>
  ///   Client side of a mailslot, using a FileStream for writing.
  ///   Can write one or more messages.
  /// </summary>
  public class MailslotClientFileStream : MailSlotFileStream
  {
    #region Variables
    /// <summary>
    /// Retry time for the single-message Write; 0 unless given to the constructor.
    /// </summary>
    private readonly int _sleepTime;
    #endregion

    #region Properties
    public Exception LastError { get; private set; }
    #endregion

    #region Constructors

    public MailslotClientFileStream(string name, int sleepTime=0)
      : base(name, "*")
    {
      _sleepTime = sleepTime;
    }

    public MailslotClientFileStream(string name, string remote, int sleepTime=0)
      : base(name, remote)
    {
      _sleepTime = sleepTime;
    }

    #endregion
    
    #region Methods
    /// <summary>
    /// Writes a single message to the mailslot
    /// </summary>
    /// <param name="message"> </param>
    /// <param name="writer"> </param>
    void WriteToMailslot(string message, StreamWriter writer)
    {
      Open();
      writer.WriteLine(message);
      // Flushing after each line sends every message to the stream at once instead of buffering
      // several.
      writer.Flush();
      Loggers.GetLoggerFor(typeof (MailslotClient)).Info.Write(string.Format("Write to {0}",Filename), message);
    }

    /// <summary>
    /// Write message to the mailslot
    /// </summary>
    /// <param name="message"> </param>
    public bool Write(string message)
    {
      try
      {
        // Disposing the writer also closes FStream, so a later Write on the same object can raise
        // ObjectDisposedException, which the catch below turns into false.
        using (var writer = new StreamWriter(FStream))
        {
          var s = new SleepTimer(_sleepTime, 0);
          while (s.Sleep())
            try
            {
              WriteToMailslot(message, writer);
              return true;
            }
            catch (Exception)
            {
              // Any exception in one attempt is replaced by a generic IOException naming the
              // mailslot, and the loop tries again.
              LastError = new IOException(string.Format("Can't write to Mailslot {0}",Filename));
            }
        }
        return false;
      }
      catch (IOException ex)
      {
        Loggers.GetLoggerFor(typeof(MailslotClient)).Error.Write("Error", ex);
        LastError = ex;
        return false;
      }
      catch (ObjectDisposedException ex)
      {
        Loggers.GetLoggerFor(typeof(MailslotClient)).Error.Write("Error", ex);
        LastError = ex;
        return false;
      }
    }

      /// <summary>
    /// Write multiple messages to the mailslot
    /// </summary>
    public bool Write(StringCollection col)
    {
      try
      {
        // One writer serves all messages; an exception stops the loop and leaves the earlier
        // messages already written.
        using (var writer = new StreamWriter(FStream))
          foreach (string m in col)
            WriteToMailslot(m, writer);
        return true;
      }
      catch (IOException ex)
      {
        Loggers.GetLoggerFor(typeof(MailslotClient)).Error.Write("Error", ex);
        LastError = ex;
        return false;
      }
      catch (ObjectDisposedException ex)
      {
        Loggers.GetLoggerFor(typeof(MailslotClient)).Error.Write("Error", ex);
        LastError = ex;
        return false;
      }
    }
    #endregion
  }
}
