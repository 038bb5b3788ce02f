/*
 * Keeps the COInstance objects created so far, one per INI name. It decides whether a request
 * reuses a stored instance, adopts an already running COWIN process, or creates a fresh, unstarted
 * instance.
 */
namespace Soldetia.Shared.WPF.Lib.IPC
{
  using System.Diagnostics;
  using System.Linq;
  using Common;

  internal class COInstances : System.Collections.Generic.List<COInstance>
  {
    public COInstance Find(string cowinini)
    {
      return this.Where(inst => inst.IsCowinIni(cowinini)).FirstOrDefault();
    }

    #region Methods

    public COInstance FindByRunningProcess(string cowinini=null)
    {
      // Takes the first process named COWIN without checking which INI it was started with, and
      // attaches it to a new list entry for cowinini.
      var procs = Process.GetProcessesByName(COInstance.AppName);
      procs.Where(COInstance.IsProcessRunning);    
      var p = procs.FirstOrDefault();
      if (p != null)
      {
        var inst = AddNew(cowinini);
        inst.AttachProcess(p);
        return inst;
      }
      return null;
    }

    public COInstance AddNew(string cowinini)
    {
      var inst = new COInstance(cowinini);
      Add(inst);
      return inst;
    }

    public COInstance GetOrAddInstance(string cowinini)
    {
      COInstance inst;
      // When the list is empty and no INI name is given, a running process is adopted first;
      // otherwise a stored instance whose process has stopped is removed so that a new one takes
      // its place.
      if (Count > 0 || !string.IsNullOrEmpty(cowinini ?? ""))
      {
        inst = Find(cowinini);
        if ((inst != null) &&  !inst.IsRunning)
        {
          Remove(inst);
          inst = null;
        }
      }
      else
        inst = FindByRunningProcess();
      if (inst != null)
        return inst;
      // Falls back to adopting a running process, and only after that to a new unstarted instance.
      inst = FindByRunningProcess(cowinini);
      if (inst != null)
        return inst;
      return AddNew(cowinini);
    }

    #endregion
  }
}
