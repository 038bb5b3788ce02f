using Soldetia.Shared.Common.Factory;
namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Factory for creating types of <see cref="HardwareChannelItem"/>, which are used within the <see cref="LocationModul"/>
    /// </summary>
    public class HardwareModulFactory : Factory<ModulType, HardwareChannelItem>
    {
        /// <summary>
        /// Gets the singleton instance of the Factory.
        /// </summary>
        public static HardwareModulFactory Instance { get { return instance; } }

        /// <summary>
        /// Initializes a new instance of the HardwareModulFactory class.
        /// </summary>
        private HardwareModulFactory()
        {
            // Implementations are looked up only in the assembly that defines HardwareChannelItem.
            // A module type in another assembly is not found unless it is added here.
            this.SearchAssemblies.Add(typeof(HardwareChannelItem).Assembly);
        }

        /// <summary>
        /// Create a hardware channel item class.
        /// </summary>
        /// <param name="label">The type of the hardware channel item.</param>
        /// <returns>The created hardware channel item class</returns>
        public override HardwareChannelItem Create(ModulType label)
        {
            return this.CreateImplementation(label);
        }

        /// <summary>
        /// Create a hardware channel item class.
        /// </summary>
        /// <param name="label">The type of the hardware channel item.</param>
        /// <param name="args">The arguments which are being passed to the constructor of the hardware channel item.</param>
        /// <returns>The created hardware channel item class</returns>
        public override HardwareChannelItem Create(ModulType label, params object[] args)
        {
            return this.CreateImplementation(label, args);
        }
        /// <summary>
        /// This is initialized eagerly by the static field, so Instance is never null. All callers
        /// share one factory.
        /// </summary>
        private static readonly HardwareModulFactory instance = new HardwareModulFactory();
    }
}
