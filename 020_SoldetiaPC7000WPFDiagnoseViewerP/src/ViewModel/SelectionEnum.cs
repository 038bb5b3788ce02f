using System.ComponentModel;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    /// <summary>
    /// The machine areas the diagnose viewer can show. The description is the panel name: the
    /// location module called X belongs to the area described "XPanel", and the description is
    /// also the phrase key of the panel header.
    /// </summary>
    public enum SelectionEnum
    {
        [Description("SwitchCabinetPanel")]
        SwitchCabinet,

        [Description("ControlBoardPanel")]
        ControlBoard,

        [Description("SawCarriagePanel")]
        SawCarriage,

        [Description("MachineFramePanel")]
        MachineFrame,

        [Description("MaterialSliderPanel")]
        MaterialSlider,

        [Description("PressureBarPanel")]
        PressureBar,

        [Description("LiftingTablePanel")]
        LiftingTable,

        [Description("VacuumFeedPanel")]
        VacuumFeed,

        [Description("TurnTablePanel")]
        TurnTable,

        [Description("VacuumSpiderPanel")]
        VacuumSpider,

        [Description("ReservePanel")]
        Reserve,

        [Description("UserPanel")]
        User
    }
}
