/*
 * Delivers one command string to the external process over the transport chosen by MailType: a
 * mailslot, a mail file, an AutoSignal file in a folder, or a TCP connection. Write dispatches to
 * that transport and records any failure in LastError. AutoSignal and TCP commands get the path of
 * a fresh temp signal file appended, and the path is kept in SignalFiles. HasFinishedAllCommands
 * is true once none of those files exist any more, which COIPC polls.
 */
namespace Soldetia.Shared.WPF.Lib.IPC
{
  #region

  using System;
  using System.IO;
  using System.Text;
  using Common;
  using Common.Extensions;

  #endregion

  internal class IPCInstance
  {
    #region Variables

    internal const int NofTries = 5;
    internal const int TrySleep = 500;
    /// <summary>
    /// Paths of signal files still outstanding for this instance, kept across all writes.
    /// </summary>
    private readonly IPCSignalFileList SignalFiles = new IPCSignalFileList();

    #endregion

    #region Properties

    /// <summary>
    /// Created on the first TCP write and reused for later ones.
    /// </summary>
    private TcpClient2Cowin _tcpclient;

    public Exception LastError
    {
      get;
      private set;
    }

    public int MailType { get; set; }

    public int MailTimeOut { get; set; }

    public string Path { get; set; }

    public int Encoding { get; set; }

    public bool IsMailFile
    {
      get
      {
        return MailType == (int) FileType.MailFile;
      }
    }

    public bool IsMailSlot
    {
      get
      {
        return MailType == (int)FileType.MailSlot;
      }
    }
    
    public bool IsAutoSignal 
{ 
  get
      {
        return MailType == (int) FileType.AutoSignal;
      }
}

    public bool IsTCP
    {
      get
      {
        return MailType == (int)FileType.TCP;
      }
    }

    #endregion
    
    #region Methods

    protected bool WriteToMailSlot(string cmd)
    {
      Loggers.GetLoggerFor(typeof(IPCInstance)).Info.Write(@"WriteToMailSlot", "mailslot <- {0}".FormatWith(cmd));
      using (var mailslot = new MailslotClient(Path, 0))
      {
        mailslot.Encoding = Encoding;
        // Retries the send until it succeeds or the SleepTimer built from MailTimeOut ends,
        // keeping the last exception.
        var s = new SleepTimer(MailTimeOut, 0);
        while (s.Sleep())
        {
          try
          {
            mailslot.SendMessage(cmd);
            LastError = null;
            return true;
          }
          catch (Exception ex)
          {
            LastError = ex;
          }
        }
      }
      return false;
    }

    protected bool WriteToFile(string cmd, bool bOverwrite)
    {
      Loggers.GetLoggerFor(typeof (IPCInstance)).Info.Write(@"WriteToFile", "mailfile <- {0}".FormatWith(cmd));
      var s = new SleepTimer(MailTimeOut, 0);
      LastError = null;
      while (s.Sleep())
      {
        try
        {
          // Without overwrite, an existing file makes the loop wait without writing until the file
          // is gone or the timer ends.
          if (!bOverwrite && File.Exists(Path))
            continue;
          File.WriteAllText(Path, cmd, FileEncoding);
          LastError = null;
          return true;
        }
        catch(Exception ex)
        {
          LastError = ex;
        }
      }
      if (bOverwrite && (LastError == null))
        LastError = new IOException(string.Format("File {0} is still in use",Path));
      return false;
    }

    public Encoding FileEncoding
    {
      get
      {
        // Maps the INI encoding number: 2 gives UTF-16 Unicode, 1 gives UTF-8, and any other value
        // gives Encoding.Default.
        if (Encoding==(int)IPC.FileEncoding.Unicode)
          return System.Text.Encoding.Unicode;
        if (Encoding==(int)IPC.FileEncoding.UTF8)
          return System.Text.Encoding.UTF8;
        return System.Text.Encoding.Default;
      }
    }

    public string SignalCmd(string cmd)
    {
      // GetTempFileName creates the empty file on disk, so it exists until something deletes it.
      var signalFileNameTemp = System.IO.Path.GetTempFileName();
      SignalFiles.Add(signalFileNameTemp);
      // With cmd PRINT and temp file C:\Temp\tmp1.tmp, this yields PRINT, a CR LF, then
      // @C:\Temp\tmp1.tmp.
      return cmd + "\r\n" + "@" + signalFileNameTemp;
    }

    private static void DeleteSignalFile(string signalCmd)
    {
      if (signalCmd == null)
        return;
      try
      {
        // Takes the text after the last CR LF followed by @, which is the path SignalCmd appended;
        // the path is dropped from SignalFiles later, once the file is missing.
        File.Delete(signalCmd.Substring(signalCmd.LastIndexOf("\r\n@", StringComparison.Ordinal) + 3));
      }
      catch (Exception)
      {
      }
    }

    public bool Write(string cmd)
    {
      LastError = null; 
      string signalCmd = null;
      // A null or empty command writes nothing and returns true.
      if (!string.IsNullOrEmpty(cmd))
        try
        {
          if (IsMailSlot)
          {
            if (string.IsNullOrEmpty(Path))
              throw (new IOException("Missing MailSlot pathname"));
            return WriteToMailSlot(cmd);
          }
          if (IsMailFile)
          {
            if (string.IsNullOrEmpty(Path))
              throw (new IOException("Missing MailFile pathname"));
            return WriteToFile(cmd, false);
          }
          if (IsAutoSignal)
          {
            if (string.IsNullOrEmpty(Path))
              throw (new IOException("Missing AutoSignal folderpath"));
            // Writes to a random name in Path's folder, keeping Path's extension; C:\In\cmd.txt
            // gives something like C:\In\ab12cd34.efg.txt.
            var mailPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), System.IO.Path.GetRandomFileName()+ System.IO.Path.GetExtension(Path));
            Loggers.GetLoggerFor(typeof(IPCInstance)).Info.Write(@"Write", "autoSignal <- {0}".FormatWith(cmd));
            var newCmd = signalCmd = SignalCmd(cmd);

            var fileEncoding = FileEncoding;
            File.WriteAllText(mailPath, newCmd, fileEncoding);
          } else 
            if (IsTCP)
            {
              // On a failed send the signal file is deleted so that HasFinishedAllCommands does
              // not wait for it.
              if (WriteToTCP(signalCmd = SignalCmd(cmd)))
                return true;
              DeleteSignalFile(signalCmd);
              return false;
            }
            else
            throw (new IOException("Invalid MailType"));
          
        }
        catch (Exception ex)
        {
          LastError = ex;
          // signalCmd is still null when the failure happened before SignalCmd ran, and
          // DeleteSignalFile then does nothing.
          DeleteSignalFile(signalCmd);
          Loggers.GetLoggerFor(typeof (IPCInstance)).Error.Write("Write", ex.Message);
          return false;
        }
      // Reached after an AutoSignal write or an empty command.
      return true;

    }

    private bool WriteToTCP(string cmd)
    {
      if (_tcpclient == null)
        _tcpclient = new TcpClient2Cowin(Path);
      var s = new SleepTimer(MailTimeOut, 0);
      LastError = null;
      while (s.Sleep())
      {
        if (_tcpclient.SendCmd(cmd))
        {
          LastError = null;
          return true;
        }
        // Keeps the first error message from the client across retries.
        if (LastError == null)
          LastError = new IOException(_tcpclient.LastErrorMessage);
      }
      return false;
    }

    public bool HasFinishedAllCommands
    {
      get
      {
        return SignalFiles.HasFinishedAllCommands;
      }
    }
    #endregion
  }
}
