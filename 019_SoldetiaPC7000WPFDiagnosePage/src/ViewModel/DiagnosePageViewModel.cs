/*
 * A diagnose menu page that offers one button per machine area. Selecting one sends a "SetPage"
 * notification naming the target page. Each area pairs a ButtonViewModel, whose visibility is set
 * in InitializeProperties, with an ICommand created in InitializeCommands. All nine commands share
 * one handler, so the page that opens depends only on the PageEnum parameter delivered with the
 * command. The nested PageEnum links that parameter to the page name that is sent.
 */
using System.ComponentModel;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.PC7000.WPF.DiagnosePage.ViewModel;

public class DiagnosePageViewModel : PageViewModel
{
    public ICommand SwitchCabinetCommand { get; set; }

    public ICommand ControlBoardCommand { get; set; }

    public ICommand SawCarriageCommand { get; set; }

    public ICommand MachineFrameCommand { get; set; }

    public ICommand MaterialSliderCommand { get; set; }

    public ICommand PressureBarCommand { get; set; }

    public ICommand LiftingTableCommand { get; set; }

    public ICommand VacuumFeedCommand { get; set; }

    public ICommand TurnTableCommand { get; set; }

    public ButtonViewModel SwitchCabinet => _switchCabinet;

    public ButtonViewModel ControlBoard => _controlBoard;

    public ButtonViewModel SawCarriage => _sawCarriage;

    public ButtonViewModel MachineFrame => _machineFrame;

    public ButtonViewModel MaterialSlider => _materialSlider;

    public ButtonViewModel PressureBar => _pressureBar;

    public ButtonViewModel LiftingTable => _liftingTable;

    public ButtonViewModel VacuumFeed => _vacuumFeed;

    public ButtonViewModel TurnTable => _turnTable;

    protected override void InitializeProperties()
    {
        base.InitializeProperties();

        // Only the first three areas are shown. The other six buttons are hidden but still keep
        // working commands, so showing one of them only takes flipping its IsVisible here.
        _switchCabinet.IsVisible = true;
        _controlBoard.IsVisible = true;
        _sawCarriage.IsVisible = true;
        _machineFrame.IsVisible = false;
        _materialSlider.IsVisible = false;
        _pressureBar.IsVisible = false;
        _liftingTable.IsVisible = false;
        _vacuumFeed.IsVisible = false;
        _turnTable.IsVisible = false;

        // Clears any detail text on the page header while this page is being set up.
        SendNotificationMessage("SetPageHeaderDetail", string.Empty);
    }

    protected override void InitializeCommands()
    {
        // The type argument makes each command expect a PageEnum parameter, and every command
        // routes to OnDiagnoseCommand. A binding that passes the wrong member opens the wrong
        // page, whichever command property it uses.
        SwitchCabinetCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        ControlBoardCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        SawCarriageCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        MachineFrameCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        MaterialSliderCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        PressureBarCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        LiftingTableCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        VacuumFeedCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
        TurnTableCommand = new RelayCommand<PageEnum>(OnDiagnoseCommand);
    }

    private void OnDiagnoseCommand(PageEnum pageEnum)
    {
        // Converts the enum value to its description and broadcasts it as the page to show. For
        // example, PageEnum.SawCarriagePage goes out as "SawCarriagePage".
        SendNotificationMessage("SetPage", EnumUtil.GetDescription(pageEnum));
    }

    /// <summary>
    /// Instance field initializers run before any base constructor. These buttons therefore already
    /// exist if the base class calls InitializeProperties during construction.
    /// </summary>
    private readonly ButtonViewModel _switchCabinet = new(EnumUtil.GetDescription(PageEnum.SwitchCabinetPage), true);

    private readonly ButtonViewModel _controlBoard = new(EnumUtil.GetDescription(PageEnum.ControlBoardPage), true);

    private readonly ButtonViewModel _sawCarriage = new(EnumUtil.GetDescription(PageEnum.SawCarriagePage), true);

    private readonly ButtonViewModel _machineFrame = new(EnumUtil.GetDescription(PageEnum.MachineFramePage), true);

    private readonly ButtonViewModel _materialSlider = new(EnumUtil.GetDescription(PageEnum.MaterialSliderPage), true);

    private readonly ButtonViewModel _pressureBar = new(EnumUtil.GetDescription(PageEnum.PressureBarPage), true);

    private readonly ButtonViewModel _liftingTable = new(EnumUtil.GetDescription(PageEnum.LiftingTablePage), true);

    private readonly ButtonViewModel _vacuumFeed = new(EnumUtil.GetDescription(PageEnum.VacuumFeedPage), true);

    private readonly ButtonViewModel _turnTable = new(EnumUtil.GetDescription(PageEnum.TurnTablePage), true);

    /// <summary>
    /// Each Description string is the text sent with "SetPage". It repeats the member name, so
    /// renaming a member does not change that text unless its attribute is changed too.
    /// </summary>
    public enum PageEnum
    {
        [Description("SwitchCabinetPage")]
        SwitchCabinetPage,

        [Description("ControlBoardPage")]
        ControlBoardPage,

        [Description("SawCarriagePage")]
        SawCarriagePage,

        [Description("MachineFramePage")]
        MachineFramePage,

        [Description("MaterialSliderPage")]
        MaterialSliderPage,

        [Description("PressureBarPage")]
        PressureBarPage,

        [Description("LiftingTablePage")]
        LiftingTablePage,

        [Description("VacuumFeedPage")]
        VacuumFeedPage,

        [Description("TurnTablePage")]
        TurnTablePage,
    }
}
