/*
 * Tracks signal file paths; HasFinishedAllCommands prunes paths whose files are gone and is true
 * when none remain.
 */
using System.Collections.Generic;
using System.IO;

namespace Soldetia.Shared.WPF.Lib.IPC
{
  internal class IPCSignalFileList : List<string>
  {
    #region Properties

    public bool HasFinishedAllCommands
    {
      get
      {
        RemoveAll(f => !File.Exists(f));
        return Count == 0;
      }
    }

    #endregion
  }
}
