/*
 * Binds the Settings class to Settings.xml for generic FileBase storage; it is written
 * Settings.Settings because a namespace has the same name.
 */
#region Using directives

using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Settings;

#endregion

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class SettingsFile : FileBase<Settings.Settings>
    {
        #region Constructors

        public SettingsFile()
        {
            FileName = "Settings.xml";
            FileType = "SettingsFile";
        }
        #endregion
    }
}
