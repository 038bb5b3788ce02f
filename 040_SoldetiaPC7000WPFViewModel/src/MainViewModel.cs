/*
 * Drives the main window. InitializeProperties loads the shared data services, connects the
 * machine controller and then shows the start page, in that order. Every page change ends in
 * ChangePage, whether it comes from a navigation bar command or from a page's message. ChangePage
 * asks the shown page for leave, moves the navigation service, and fetches the new page by the
 * service's current name. Pages reach this model only through the default Messenger, matched by
 * notification text; texts it does not know are ignored.
 */
using System.Reflection;
using System.Windows.Input;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Interfaces.Navigation;
using Soldetia.Shared.Interfaces.Page;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.PC7000.WPF.ViewModel
{
    /// <summary>
    /// The main window's model: shows the current page, answers the pages' SetPage, BackPage,
    /// SetPageHeaderDetail, Shutdown and ConfirmShutdown messages and holds the commands of the navigation bar.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Name of the page shown at start and by Home; ShowPage does nothing if the navigation
        /// service does not list it.
        /// </summary>
        private const string StartPage = "MainPage";

        private object _currentPage;
        private string _pageHeaderDetail;

        /// <summary>
        /// The command lambdas read these properties only when they run, so they see the services
        /// that InitializeProperties stores.
        /// </summary>
        private INavigationService NavigationService { get; set; }
        private IWorkFlowService WorkFlowService { get; set; }

        public ICommand HomeCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand ShutdownCommand { get; private set; }
        public ICommand ReconnectCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand AboutCommand { get; private set; }

        /// <summary>
        /// The shown page, an <see cref="IPage"/> created anew on each visit.
        /// </summary>
        public object CurrentPage
        {
            get { return _currentPage; }
            set { Set(() => CurrentPage, ref _currentPage, value); }
        }

        public string PageHeaderDetail
        {
            get { return _pageHeaderDetail; }
            set { Set(() => PageHeaderDetail, ref _pageHeaderDetail, value); }
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Both services must be fetched before Connect and ShowPage below, which use them.
            NavigationService = ApplicationServices.GetService<INavigationService>();
            WorkFlowService = ApplicationServices.GetService<IWorkFlowService>();
            // The material and postforming databases are read once; every page shares them.
            ApplicationServices.GetService<ITechDataService>()?.LoadConfiguration();
            ApplicationServices.GetService<IPostformingDataService>()?.LoadConfiguration();
            // Connect returns at once when no workflow service is registered, so the start page
            // still shows.
            Connect();
            ShowPage(StartPage);
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            HomeCommand = new RelayCommand(() => ShowPage(StartPage));
            // Back and Next are enabled from the navigation history; ChangePage refreshes that
            // state after each move.
            BackCommand = new RelayCommand(BackPage, () => NavigationService.HasPrevPages());
            NextCommand = new RelayCommand(NextPage, () => NavigationService.HasNextPages());
            ShutdownCommand = new RelayCommand(() => ShutdownService.RequestShutdown(this));
            // Reconnect and Stop stay disabled when no workflow service was found.
            ReconnectCommand = new RelayCommand(Connect, () => WorkFlowService != null);
            StopCommand = new RelayCommand(() => WorkFlowService.StopCurrentWorkflow(), () => WorkFlowService != null);
            AboutCommand = new RelayCommand(() => ApplicationServices.GetService<IAboutDialogService>()?.OpenDialog(Assembly.GetEntryAssembly()));
        }

        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            // Three OnMessage overloads, one per message type; each is removed in
            // UnregisterMessages under the same type.
            Messenger.Default.Register<NotificationMessage<string>>(this, OnMessage);
            Messenger.Default.Register<NotificationMessage>(this, OnMessage);
            Messenger.Default.Register<NotificationMessageAction<bool>>(this, OnMessage);
        }

        protected override void UnregisterMessages()
        {
            Messenger.Default.Unregister<NotificationMessage<string>>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessage>(this, OnMessage);
            Messenger.Default.Unregister<NotificationMessageAction<bool>>(this, OnMessage);
            base.UnregisterMessages();
        }

        private void OnMessage(NotificationMessage<string> msg)
        {
            switch (msg.Notification)
            {
                case "SetPage":
                    // SetPage passes through the same leave check as Home, with the page name as
                    // its content.
                    ShowPage(msg.Content);
                    break;
                case "SetPageHeaderDetail":
                    PageHeaderDetail = msg.Content;
                    break;
            }
        }

        private void OnMessage(NotificationMessage msg)
        {
            switch (msg.Notification)
            {
                case "BackPage":
                    BackPage();
                    break;
                case "Shutdown":
                    // Shutdown is requested on behalf of the page that sent the message, not of
                    // this model.
                    ShutdownService.RequestShutdown(msg.Sender);
                    break;
            }
        }

        /// <summary>
        /// Shutdown asks the shown page, which refuses (true aborts) while it holds unsaved work.
        /// </summary>
        private void OnMessage(NotificationMessageAction<bool> msg)
        {
            if (msg.Notification == "ConfirmShutdown")
            {
                // Answers true when a page is shown and refuses to change. With no IPage shown the
                // answer is false and shutdown goes on.
                msg.Execute(CurrentPage is IPage page && !page.CanChange());
            }
        }

        private void ShowPage(string name)
        {
            // An unknown name makes the move impossible, so the shown page is not even asked.
            ChangePage(NavigationService.GetAllPageNames().Contains(name), () => NavigationService.CurrentPage = name);
        }

        private void BackPage()
        {
            ChangePage(NavigationService.HasPrevPages(), NavigationService.PrevPage);
        }

        private void NextPage()
        {
            ChangePage(NavigationService.HasNextPages(), NavigationService.NextPage);
        }

        /// <summary>
        /// A page that is left cleans up its view model (CanChange), so the page moved to is always
        /// a new instance. Nothing changes when the move is impossible or the shown page refuses.
        /// </summary>
        private void ChangePage(bool possible, System.Action move)
        {
            // The && binds tighter than ||, so CanChange is asked only when the move is possible.
            // For example, Back with no history leaves the shown page and its view model
            // untouched.
            if (!possible || CurrentPage is IPage page && !page.CanChange())
            {
                return;
            }

            move();
            // Cleared before the new page is fetched, so the old page's detail never shows over
            // the new page.
            PageHeaderDetail = string.Empty;
            CurrentPage = NavigationService.GetPageByName(NavigationService.CurrentPage);
            // Makes WPF query CanExecute again, so Back and Next reflect the new history at once.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Connects the machine controller at the address, port and connection settings of the
        /// settings and the hardware configuration of the machine configuration.
        /// </summary>
        private void Connect()
        {
            if (WorkFlowService == null)
            {
                return;
            }

            // A null answer falls back to a default ConnectionSettings.
            var settings = SendNotificationMessageAction<ConnectionSettings>("GetConnectionSettings") ?? new ConnectionSettings();
            // Port, address and hardware configuration each come from their own message; the int
            // port is passed as a short.
            WorkFlowService.Connect((short)SendNotificationMessageAction<int>("GetIpPort"),
                SendNotificationMessageAction<string>("GetIpAddress"),
                settings.WaitPingTime, settings.ReadRefreshTime, settings.EventNotification, settings.WriteRefreshTime,
                settings.CheckValueWritten, settings.WriteCommandBlock, settings.WaitTimeout,
                SendNotificationMessageAction<string>("GetHardwareConfiguration"));
        }
    }
}
