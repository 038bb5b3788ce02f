/*
 * Binds Maintenance data to Maintenance.xml, tagged MaintenanceFile, for the generic FileBase load
 * and save.
 */
#region Using directives

using Soldetia.Shared.Common.IO;
using System.Xml.Serialization;


#endregion

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class MaintenanceFile : FileBase<Maintenance>
    {
        #region Constructors

        public MaintenanceFile()
        {
            FileName = "Maintenance.xml";
            FileType = "MaintenanceFile";
        }
        #endregion
    }
}
