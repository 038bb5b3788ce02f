/*
 * Ties a Colors object to Colors.xml through the generic FileBase and FileHandler pair. The
 * handler's folder joins the manufacturer, the localized application name and the settings path
 * with backslashes, and loading and saving come from FileHandler.
 */
#region Using directives

using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;


#endregion



namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class ColorsFile : FileBase<Colors>
    {
        #region Constructors

        public ColorsFile()
        {
            FileName = "Colors.xml";
            FileType = "ColorsFile";
        }

        #endregion
    }
    public class ColorsFileHandler : FileHandler<ColorsFile, Colors>
    {
        #region Constructors

        public ColorsFileHandler()
        {
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), Resource.SettingsPath);
        }
        #endregion       
    }
}
