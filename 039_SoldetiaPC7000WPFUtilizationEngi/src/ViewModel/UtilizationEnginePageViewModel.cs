/*
 * Runs the utilization page as a menu with maintenance and statistic navigation buttons. A
 * notification query decides whether each button is visible. Visible buttons get digit and numpad
 * shortcuts numbered in order, and running a command sends a SetPage notification naming the
 * target page.
 */
namespace Soldetia.PC7000.WPF.UtilizationEnginePage.ViewModel;

using System.ComponentModel;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
/// <summary>
/// Seitenspezifische ViewModelklasse mit Commands.
/// </summary>
public class UtilizationEnginePageViewModel : PageViewModel
{
    public UtilizationEnginePageViewModel() { return; }
    #region properties
    /// <summary>
    /// The enum member's Description text is passed to the button and is also the page name sent
    /// when navigating.
    /// </summary>
    private readonly ButtonViewModel _maintenance = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.MaintenancePage), true);
    public ICommand MaintenanceCommand { get; set; }
    public ButtonViewModel Maintenance => _maintenance;

    private readonly ButtonViewModel _statistic = new ButtonViewModel(EnumUtil.GetDescription(PageEnum.StatisticPage), true);
    public ICommand StatisticCommand { get; set; }
    public ButtonViewModel Statistic => _statistic;
    #endregion
    #region methodes
    protected override void InitializeProperties()
    {
        base.InitializeProperties();
        // Visibility is whatever the receiver of the GetMaintenanceStatus notification answers.
        _maintenance.IsVisible = SendNotificationMessageAction<bool>("GetMaintenanceStatus");
        _statistic.IsVisible = SendNotificationMessageAction<bool>("GetStatisticStatus");
        return;
    }
    protected override void InitializeCommands()
    {
        base.InitializeCommands();
        MaintenanceCommand = new RelayCommand(OnMaintenanceCommand, canExecuteMaintenanceCommand);
        StatisticCommand = new RelayCommand(OnStatisticCommand, canExecuteStatisticCommand);
        // Key.D0 is 34 in the WPF Key enum, so after each pre-increment, subtracting 34 gives the
        // shortcut digit: statistic takes 1 when visible, and maintenance takes the next free
        // digit.
        var element = Key.D0;
        var elementNumpad = Key.NumPad0;
        if (_statistic.IsVisible)
        {
            Commands.Add(++element, StatisticCommand);
            Commands.Add(++elementNumpad, StatisticCommand);
            _statistic.Id = (int)(element) - 34;
        }
        if (_maintenance.IsVisible)
        {
            Commands.Add(++element, MaintenanceCommand);
            Commands.Add(++elementNumpad, MaintenanceCommand);
            _maintenance.Id = (int)(element) - 34;
        }
        // This equals the count of visible buttons: with both visible element is D2, so 36 - 34 =
        // 2, and with none it stays D0, giving 0.
        VisualCount = (int)(element) - 34;

        SendNotificationMessage("SetPageHeaderDetail", string.Empty);
        return;
    }
    private void OnMaintenanceCommand() { SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.MaintenancePage)); return; }
    private bool canExecuteMaintenanceCommand() { return true; }
    private void OnStatisticCommand() { SendNotificationMessage("SetPage", EnumUtil.GetDescription(PageEnum.StatisticPage)); return; }
    private bool canExecuteStatisticCommand() { return true; }
    #endregion
    #region Definition
    enum PageEnum
    {
        [Description("MaintenancePage")]
        MaintenancePage,
        [Description("StatisticPage")]
        StatisticPage,
    }
    #endregion
}
