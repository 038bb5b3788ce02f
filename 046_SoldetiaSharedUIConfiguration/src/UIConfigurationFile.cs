/*
 * Ties UIConfiguration to FileBase with the UIConfiguration.xml file name and the
 * UIConfigurationFile type string.
 */
namespace Soldetia.Shared.UIConfiguration
{
    public class UIConfigurationFile : Common.IO.FileBase<UIConfiguration>
    {
        public UIConfigurationFile()
        {
            FileName = "UIConfiguration.xml";
            FileType = "UIConfigurationFile";
        }
    }
}
