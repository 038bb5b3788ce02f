/*
 * Ties HWConfiguration to FileBase with the HWConfiguration.xml file name and the
 * HWConfigurationFile type string.
 */
namespace Soldetia.Shared.UIConfiguration
{
    public class HWConfigurationFile:Common.IO.FileBase<HWConfiguration>
    {
        public HWConfigurationFile()
        {
            FileName = "HWConfiguration.xml";
            FileType = "HWConfigurationFile";
        }
    }
}
