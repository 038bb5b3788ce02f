/*
 * Binds MachineConfig data to the file MachineConfig.xml, tagged MachineConfigFile, so generic
 * FileBase storage can load and save it.
 */
#region Using directives

using System.Xml.Serialization;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;


#endregion

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class MachineConfigFile : FileBase<MachineConfig>
    {
        #region Constructors

        public MachineConfigFile()
        {
            FileName = "MachineConfig.xml";
            FileType = "MachineConfigFile";
        }
        #endregion
    }

}
