using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;

namespace Soldetia.Shared.UIConfiguration.Interface
{
    /// <summary>
    /// Builds the location modules of the machine from its hardware configuration (the XML form of
    /// the configuration items).
    /// </summary>
    public interface IHWConfigurationService
    {
        /// <summary>
        /// Replaces the held configuration with the one in the XML (none when it is empty) and
        /// builds its modules.
        /// </summary>
        LocationModuls GetHardwareConfiguration(string xmlStream, bool demoMode);

        /// <summary>
        /// The modules held; when there are none, the ones of the XML, else a default set with
        /// demo values.
        /// </summary>
        LocationModuls GetAllLocationModules(string xmlStream);
    }
}
