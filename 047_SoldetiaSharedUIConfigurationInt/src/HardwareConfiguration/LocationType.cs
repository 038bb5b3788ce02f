using System.ComponentModel;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// The places of the machine that hold hardware modules. The text of a member (its name, or
    /// its Description) names the <see cref="LocationModul"/> and is read back by the modules.
    /// </summary>
    public enum LocationType
    {
        None,
        SwitchCabinet,
        ControlBoard,
        SawCarriage,
        MaterialSlider,
        LiftingTable,
        MachineFrame,
        PressureBar,
        VacuumFeed,
        TurnTable,
        VacuumSpider,
        Reserve,
        User,

        /// <summary>
        /// Older names of the first three places (boards P1 to P3), still used by the default
        /// layout; they carry the text of the place they stand for.
        /// </summary>
        [Description("SwitchCabinet")]
        P1 = SwitchCabinet,
        [Description("ControlBoard")]
        P2 = ControlBoard,
        [Description("SawCarriage")]
        P3 = SawCarriage
    }
}
