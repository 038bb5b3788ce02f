using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.Interfaces.Navigation;

namespace PC7000
{
    /// <summary>
    /// The program's start: composes the Soldetia assemblies beside the executable and the shell's
    /// own services, creates the settings view models that answer the pages' questions, then shows
    /// the main window.
    /// </summary>
    public partial class App : Application
    {
        public static CompositionContainer Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherHelper.Initialize();

            // Every view model subscribes to the language on construction.
            var localization = Soldetia.Shared.WPF.Localization.Localization.Instance;

            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Container = new CompositionContainer(new AggregateCatalog(
                new DirectoryCatalog(baseDirectory, "Soldetia.*.dll"),
                new AssemblyCatalog(typeof(App).Assembly)));
            ApplicationServices.Initialize(Container);
            ApplicationServices.GetService<INavigationService>().Initialize(Container,
                new[] { new DirectorySearchCondition(baseDirectory, "Soldetia.PC7000.WPF.*.dll") });

            // These answer the Get… messages; a page built before them gets only defaults.
            var locator = (ViewModelLocator)Resources["Locator"];
            var settings = new object[]
            {
                locator.SettingsViewModel, locator.ColorsViewModel, locator.MachineConfigViewModel,
                locator.MaintenanceViewModel, locator.StatisticViewModel
            };
            // As the setup writes it; with none there, a default configuration.
            locator.MachineConfigViewModel.OnLoadFromRegistryCommand();

            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// The workflow's worker thread and the machine link live until they are disconnected; a
        /// running workflow holds the thread until it is stopped.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            var workFlowService = ApplicationServices.GetService<IWorkFlowService>();
            workFlowService?.StopCurrentWorkflow();
            workFlowService?.Disconnect();
            base.OnExit(e);
        }
    }
}
