using Soldetia.Shared.Common.Collections.KeyedList;
using Soldetia.Shared.Common.Extensions;
using System.Collections.Generic;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Class for containing a <see cref="LocationModul"/> together with it's type.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Key} {Data}")]
    public sealed class LocationInfo : IKeyedItem<LocationType>
    {
        private LocationType _key;
        private LocationModul _data;

        /// <summary>
        /// Initializes a new instance of LocationInfo class.
        /// </summary>
        public LocationInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LocationInfo class.
        /// </summary>
        /// <param name="key"><see cref="LocationType"/> of the <paramref name="modul"/>.</param>
        /// <param name="modul"><see cref=" LocationModul"/>.</param>
        public LocationInfo(LocationType key, LocationModul modul)
        {
            Key = key;
            Data = modul;
        }

        /// <summary>
        /// Gets or sets the type of location.
        /// </summary>
        public LocationType Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Gets or sets the location modul.
        /// </summary>
        public LocationModul Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// Gets the type of the location modul.
        /// </summary>
        LocationType IKeyedItem<LocationType>.Key
        {
            get
            {
                return Key;
            }
        }
    }

    /// <summary>
    /// Class for giving a <see cref="LocationModul"/> the right name.
    /// </summary>
    public class LocationModuls : KeyedList<LocationType, LocationInfo>
    {
        #region fields
        /// <summary>
        /// Every LocationType value needs an entry here, because Add indexes this map directly. A
        /// missing key throws KeyNotFoundException. An empty string means the location has no
        /// picture.
        /// </summary>
        private readonly Dictionary<LocationType, string> _map = new Dictionary<LocationType, string>
        {
            {LocationType.SwitchCabinet,"/Soldetia.Shared.WPF.Resources;component/Images/Diag_SwitchCabinet.jpg" },
            {LocationType.ControlBoard,"/Soldetia.Shared.WPF.Resources;component/Images/Diag_ControlBoard.jpg" },
            {LocationType.SawCarriage,"/Soldetia.Shared.WPF.Resources;component/Images/Diag_SawCarriage.jpg" },
            {LocationType.MaterialSlider,"/Soldetia.Shared.WPF.Resources;component/Images/Diag_MaterialSlider.jpg" },
            {LocationType.LiftingTable,"/Soldetia.Shared.WPF.Resources;component/Images/Diag_LiftingTable.jpg" },
            {LocationType.MachineFrame,"" },
            {LocationType.PressureBar,"" }, 
            {LocationType.VacuumFeed,"" },
            {LocationType.TurnTable,"" },
            {LocationType.VacuumSpider,"" },
            {LocationType.Reserve,"" },
            {LocationType.User,"" },
            {LocationType.None,"" }
        };
        #endregion

        /// <summary>
        /// Checks if a <see cref="LocationModul"/> for a certain <paramref name="type"/> exists.
        /// If it doesn't exists, a new <see cref="LocationModul"/> for the type is created,
        /// otherwise the already existing one is returned.
        /// </summary>
        /// <param name="type">The location type.</param>
        /// <returns>The location modul.</returns>
        public LocationModul Add(LocationType type)
        {
            LocationModul ret;
            LocationInfo info;
            // Each location type is created at most once, so repeated Add calls for a type return
            // the same LocationModul instance instead of a duplicate.
            if (!TryGetValue(type, out info))
            {
                // The name is the enum description and the status starts as not ok.
                ret = new LocationModul(type.GetDescription(), "", false, _map[type]);
                this.Add(new LocationInfo(type, ret));
            }
            else
                ret = info.Data;
            return ret;
        }
    }
}
