/*
 * Manages one external COWIN process and the settings file it reads. The INI path is resolved
 * lazily from CoWinIni, first under the common application data folder and then under the per-user
 * one, and all INI reads go through the kernel32 profile-string calls against that path. The IPC
 * property reads the [IPC] section once and caches an IPCInstance that describes how commands
 * reach the process. Send calls Start first, which launches the executable found through
 * MailAppPath or the registry when no attached process is running. It then hands the command to
 * the cached IPCInstance and copies that instance's error message.
 */
namespace Soldetia.Shared.WPF.Lib.IPC
{
  #region

  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Text;
  using Common;
  using Common.Extensions;
  using Microsoft.Win32;

  #endregion

  internal class COInstance
  {
    #region Variables

    // This member holds the process structure.
    private Process _process;
    /// <summary>
    /// Created on the first read of IPC and reused afterwards, so INI changes made after that first
    /// read are not picked up.
    /// </summary>
    private IPCInstance _ipcInstance;

    #endregion

    /// <summary>
    /// Used as the process name to search for, as the default INI base name and as the executable
    /// name looked for in the registry command.
    /// </summary>
    internal const string AppName = "COWIN";
    internal const string IPCSectionName = "IPC";

    [DllImport("kernel32")]
    private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

    [DllImport("kernel32")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal,
                                                      int size, string filePath);

    public string LastErrorMessage { get; private set; }

    /// <summary>
    /// cowin.ini file or set empty value to use default cowin.ini
    /// </summary>
    public string CoWinIni { get; set; }

    /// <summary>
    /// Cache for CoWinIniPath; a null or empty value makes the getter rebuild it.
    /// </summary>
    private string _coWinIniPath;

    internal void AttachProcess(Process p)
    {
      _process = p;
    }

    internal IPCInstance IPC
    {
      get
      {
        if (_ipcInstance == null)
        {
          var mailTcp = ReadIPCIntValue("MailTCP");
          // The timeout has a floor of 30: MailTimeOut=10 or a missing key gives 30, while 60
          // stays 60.
          var timeOut = Math.Max(ReadIPCIntValue("MailTimeOut"), 30);

          // A positive MailTCP value selects TCP, with the port number as Path and UTF-8 encoding,
          // whatever MailType says.
          if (mailTcp > 0)
          {
            _ipcInstance = new IPCInstance()
                               {
                                 MailType = (int) FileType.TCP,
                                 Path = mailTcp.ToString(),
                                 MailTimeOut = timeOut,
                                 Encoding = (int) FileEncoding.UTF8
                               };
          }
          else
          {
            var mailType = ReadIPCIntValue("MailType");
            // MailType picks the key prefix for path and encoding: 2 gives MailSlot, 3 gives
            // AutoSignal, and anything else, including 0 from a missing key, gives MailFile. For
            // example, MailType=2 reads the MailSlot and MailSlotEncoding keys.
            var prefix = (mailType == (int)FileType.MailSlot
                        ? "MailSlot"
                        : (mailType == (int)FileType.AutoSignal ? "AutoSignal" : "MailFile"));

            var path = ReadIPCValue(prefix);
            _ipcInstance = new IPCInstance()
                               {
                                 MailType = mailType,
                                 Path = path,
                                 MailTimeOut = timeOut,
                                 Encoding = ReadIPCEncoding(prefix)
                               };
          }
        }

        return _ipcInstance;
      }
    }

    public string CoWinIniPath
    {
      get
      {
        // The cache is only refilled when it is empty, so assigning CoWinIni after the first read
        // does not change the path.
        if (string.IsNullOrEmpty(_coWinIniPath))
          _coWinIniPath = BuildIniPath(CoWinIni);
        return _coWinIniPath;
      }
      private set { _coWinIniPath = value; }
    }
    public bool IniWriteValue(string section, string key, string value)
    {
      // WritePrivateProfileString returns nonzero on success, so this is true only when a path
      // exists and the write succeeded.
      return !string.IsNullOrEmpty(CoWinIniPath) && WritePrivateProfileString(section, key, value, CoWinIniPath) > 0;
    }

    public static int ToInt(string s, int defv)
    {
      // Returns defv for null, empty or non-numeric text and for values outside the Int32 range,
      // because the exception is swallowed; "42" gives 42 and "abc" gives defv.
      var i = defv;
      if (!string.IsNullOrEmpty(s))
        try
        {
          i = Convert.ToInt32(s);
        }
        catch (Exception)
        {
        }
      return i;
    }

    //INI Value Reader
    public int IniReadIntValue(string section, string key, int defv)
    {
      return ToInt(IniReadValue(section, key), defv);
    }

    public int ReadIPCEncoding(string prefix)
    {
      // For example, prefix MailSlot reads MailSlotEncoding; a missing key yields 0, which is
      // FileEncoding.Default.
      return ReadIPCIntValue(prefix + "Encoding");
    }

    public int ReadIPCIntValue(string key)
    {
      return IniReadIntValue(IPCSectionName, key, 0);
    }

    public string ReadIPCValue(string key)
    {
      return IniReadValue(IPCSectionName, key);
    }

    public string IniReadValue(string section, string Key)
    {
      if (string.IsNullOrEmpty(CoWinIniPath))
        return null;
      // The 260-character buffer truncates longer values, and a missing key yields an empty string
      // rather than null.
      var sb = new StringBuilder(260);
      GetPrivateProfileString(section, Key, "", sb, sb.Capacity, CoWinIniPath);
      return sb.ToString();
    }

    public string MailSlotPath { get; private set; }

    /// <summary>
    /// Is process instance initialized
    /// </summary>
    public bool IsInitialized
    {
      get { return IsProcessInitialized(_process); }
    }

    public bool IsJustStarted
    {
      get
      {
        if (IsInitialized)
          return ((DateTime.Now - _process.StartTime).TotalSeconds < 15);
        return false;
      }
    }

    public static bool IsProcessInitialized(Process p)
    {
      if (p == null)
        return false;
      // Reading Handle can throw for a process that cannot be opened; the value itself is
      // discarded, so any non-null process that does not throw counts as initialized.
      var handle = p.Handle;
      return true;
    }

    public static bool IsProcessRunning(Process p)
    {
      return IsProcessInitialized(p) && !p.HasExited;
    }

    /// <summary>
    /// Is process running
    /// </summary>
    public bool IsRunning
    {
      get { return IsProcessRunning(_process); }
    }

    public string CoWinPath
    {
      get
      {
        // MailAppPath in the [IPC] section overrides the registry lookup.
        var p = IniReadValue(IPCSectionName, "MailAppPath");
        if (string.IsNullOrEmpty(p))
        {
          var o =
              Registry.GetValue("HKEY_CURRENT_USER\\Software\\Classes\\COR41\\shell\\open\\command", "",
                                null);
          if (o != null)
          {
            // Lower-cases the whole command line and keeps everything up to and including
            // cowin.exe, dropping a leading quote: "C:\Prog\COWIN.EXE" "%1" becomes
            // c:\prog\cowin.exe.
            var s = Convert.ToString(o).ToLower();
            var i = s.IndexOf(AppName.ToLower() + ".exe", StringComparison.Ordinal);
            if (i >= 0)
              p = s.Substring(0, i + (AppName.ToLower() + ".exe").Length).TrimStart(new[] {'\"'});
          }
        }
        return p;
      }
    }

    public COInstance(string cowinini)
    {
      // A null name is stored as empty, which IsCowinIni and BuildIniPath treat as the default
      // COWIN.INI.
      CoWinIni = cowinini ?? "";
    }

    public bool IsCowinIni(string cowinini)
    {
      // The comparison ignores case under the current culture, and null matches the empty default
      // name.
      return CoWinIni.Equals(cowinini ?? "", StringComparison.CurrentCultureIgnoreCase);
    }

    protected bool WaitForInitialized(int secs)
    {
      var s = new SleepTimer(secs, 0);
      // Polls IsInitialized until it reports true or SleepTimer.Sleep returns false.
      while (s.Sleep())
        if (IsInitialized)
          return true;
      return false;
    }

    public bool Start()
    {
      LastErrorMessage = null;
      // An already running process is reused, which is why Send can call Start before every
      // command.
      if (IsRunning)
        return true;
      if (File.Exists(CoWinPath))
      {
        var info = new ProcessStartInfo(CoWinPath, BuildArg(CoWinIni));
        info.CreateNoWindow = true;
        // CreateNoWindow only takes effect when UseShellExecute is false.
        info.UseShellExecute = false;
        Loggers.GetLoggerFor(typeof (COInstance)).Info.Write("Start", "Start:" + info.FileName + " " + info.Arguments);
        _process = Process.Start(info);
        return WaitForInitialized(15);
      }
        // LastErrorMessage is set only on this path; the other exits leave it null.
        LastErrorMessage = string.Format("Invalid path to {0}: {1}", AppName.ToLower() + ".exe",
                                         CoWinPath);
        return false;
    }

    public static string BuildArg(string cowinini)
    {
      // "my.ini" gives /INI="my.ini", while null or empty gives no argument at all.
      return string.IsNullOrEmpty(cowinini) ? "" : string.Format("/INI=\"{0}\"", cowinini);
    }

    public static string BuildIniPath(string cowinini)
    {
      // null gives COWIN.INI, "plant" gives plant.INI, and "plant.ini" is kept unchanged; the name
      // is then placed under a sydevan folder.
      var cpath = string.IsNullOrEmpty(cowinini) ? AppName : cowinini;
      if (!cpath.EndsWith(".INI", StringComparison.CurrentCultureIgnoreCase))
        cpath = cpath + ".INI";
      var dpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      var s = Path.Combine(dpath + "\\sydevan", cpath);
      // The copy under common application data wins when it exists; otherwise the per-user path is
      // returned even if that file does not exist either.
      return !File.Exists(s)
                 ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\sydevan", cpath)
                 : s;
    }

    public bool Send(string command)
    {
      // Nothing is written when the process cannot be started.
      if (!Start())
        return false;
      var res = IPC.Write(command);
      // Copies the IPC error so that callers reading LastErrorMessage see why the write failed.
      LastErrorMessage = IPC.LastError == null ? null : IPC.LastError.Message;
      return res;
    }
  }
}
