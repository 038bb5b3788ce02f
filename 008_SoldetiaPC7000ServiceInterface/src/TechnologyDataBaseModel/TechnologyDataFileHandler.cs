/*
 * Sets up the shared file handler for the technology database under a folder built from the
 * configured manufacturer, the localized AppName text and the TechnologyDatabasePath resource.
 */
namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using Shared.Common.Extensions;
    using Shared.WPF.Lib.Configs;
    using Shared.WPF.Lib.Properties;
    using Shared.Common.IO;
    using Shared.WPF.Lib;
    using Shared.WPF.Localization;

    public class TechnologyDataFileHandler : FileHandler<TechnologyDatabaseFile, TechnologyDatabaseSet>
    {
        public TechnologyDataFileHandler()
        {
            // The postforming handler builds the same path, so the file names alone separate the
            // two databases.
            ApplicationFolderName = $"{ConfigHelper.Instance.Manufacturer}\\{Phrase2String.GetString("AppName", null, null)}\\{Resource.TechnologyDatabasePath}";
        }
    }
}
