/*
 * Sets up the shared file handler for the postforming database under a folder built from the
 * configured manufacturer, the localized AppName text and the TechnologyDatabasePath resource.
 */
namespace Soldetia.PC7000.Service.Interface.PostformingDataBaseModel
{
    using Shared.Common.Extensions;
    using Shared.WPF.Lib.Configs;
    using Shared.WPF.Lib.Properties;
    using Shared.Common.IO;
    using Shared.WPF.Lib;
    using Shared.WPF.Localization;

    public class PostformingDataFileHandler : FileHandler<PostformingDatabaseFile, PostformingDatabaseSet>
    {
        public PostformingDataFileHandler()
        {
            // This is the same folder the technology handler uses, so only the file names keep the
            // two databases apart.
            ApplicationFolderName = $"{ConfigHelper.Instance.Manufacturer}\\{Phrase2String.GetString("AppName", null, null)}\\{Resource.TechnologyDatabasePath}";
        }
    }
}
