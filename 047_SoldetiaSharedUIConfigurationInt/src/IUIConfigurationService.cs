using System.Collections.Generic;

namespace Soldetia.Shared.UIConfiguration.Interface
{
    /// <summary>
    /// Gives the configuration of the quick launch bar.
    /// </summary>
    public interface IUIConfigurationService
    {
        /// <summary>
        /// The quick launch bar items in the XML, which replace the held ones.
        /// </summary>
        IEnumerable<QuickLaunchBarConfigurationItem> GetQuickLaunchBarConfiguration(string str);
    }
}
