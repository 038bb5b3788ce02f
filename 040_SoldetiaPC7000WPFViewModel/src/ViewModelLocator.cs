/*
 * Registers the application's view models in the SimpleIoc default container and exposes each
 * through a property that resolves it via the common service locator, so views can bind to them.
 * The static constructor creates Instance, which runs all registration the first time the type is
 * used. Registration does not create instances; each one is built on its first resolve and then
 * cached, so later calls return the same object. Cleanup sends a CleanUp message and then
 * unregisters every type registered here.
 */
using Soldetia.Shared.WPF.Lib;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;

namespace Soldetia.PC7000.WPF.ViewModel
{
    public class ViewModelLocator
    {
        public static ViewModelLocator Instance { get; private set; }

        static ViewModelLocator()
        {
            // Running the instance constructor here ensures that registration has happened before
            // any code reads Instance.
            Instance = new ViewModelLocator();
        }

        public ViewModelLocator()
        {
            // This must come before any getter runs, because ServiceLocator.Current resolves
            // through this provider.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Register does not build the object yet; it is created on the first GetInstance call
            // and then reused by later calls.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<NavigationBarViewModel>();
            SimpleIoc.Default.Register<QuickLaunchBarViewModel>();
            SimpleIoc.Default.Register<QuickViewBarViewModel>();
            SimpleIoc.Default.Register<StatusBarViewModel>();
            SimpleIoc.Default.Register<Shared.WPF.ViewModel.SettingsViewModel>();
            SimpleIoc.Default.Register<Shared.WPF.ViewModel.ColorsViewModel>();
            SimpleIoc.Default.Register<Shared.WPF.ViewModel.MachineConfigViewModel>();
            SimpleIoc.Default.Register<Shared.WPF.ViewModel.MaintenanceViewModel>();
            SimpleIoc.Default.Register<Shared.WPF.ViewModel.StatisticViewModel>();
        }

        public MainViewModel Main
        {
            // Every getter goes through the container on each call, so repeated reads return the
            // same cached instance rather than a new one.
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }

        public NavigationBarViewModel NavigationBarViewModel
        {
            get { return ServiceLocator.Current.GetInstance<NavigationBarViewModel>(); }
        }

        public QuickLaunchBarViewModel QuickLaunchBarViewModel
        {
            get { return ServiceLocator.Current.GetInstance<QuickLaunchBarViewModel>(); }
        }

        public QuickViewBarViewModel QuickViewBarViewModel
        {
            get { return ServiceLocator.Current.GetInstance<QuickViewBarViewModel>(); }
        }

        public StatusBarViewModel StatusBarViewModel
        {
            get { return ServiceLocator.Current.GetInstance<StatusBarViewModel>(); }
        }

        public Shared.WPF.ViewModel.SettingsViewModel SettingsViewModel
        {
            get { return ServiceLocator.Current.GetInstance<Shared.WPF.ViewModel.SettingsViewModel>(); }
        }

        public Shared.WPF.ViewModel.ColorsViewModel ColorsViewModel
        {
            get { return ServiceLocator.Current.GetInstance<Shared.WPF.ViewModel.ColorsViewModel>(); }
        }

        public Shared.WPF.ViewModel.MachineConfigViewModel MachineConfigViewModel
        {
            get { return ServiceLocator.Current.GetInstance<Shared.WPF.ViewModel.MachineConfigViewModel>(); }
        }

        public Shared.WPF.ViewModel.MaintenanceViewModel MaintenanceViewModel
        {
            get { return ServiceLocator.Current.GetInstance<Shared.WPF.ViewModel.MaintenanceViewModel>(); }
        }

        public Shared.WPF.ViewModel.StatisticViewModel StatisticViewModel
        {
            get { return ServiceLocator.Current.GetInstance<Shared.WPF.ViewModel.StatisticViewModel>(); }
        }

        public static void Cleanup()
        {
            // The message is sent while the view models are still registered, and the container
            // entries are removed only afterwards.
            Messenger.Default.Send(new CleanUp());

            // Each type registered in the constructor is unregistered here, so a new type added
            // above also needs a matching line here.
            SimpleIoc.Default.Unregister<MainViewModel>();
            SimpleIoc.Default.Unregister<NavigationBarViewModel>();
            SimpleIoc.Default.Unregister<QuickLaunchBarViewModel>();
            SimpleIoc.Default.Unregister<QuickViewBarViewModel>();
            SimpleIoc.Default.Unregister<StatusBarViewModel>();
            SimpleIoc.Default.Unregister<Shared.WPF.ViewModel.SettingsViewModel>();
            SimpleIoc.Default.Unregister<Shared.WPF.ViewModel.ColorsViewModel>();
            SimpleIoc.Default.Unregister<Shared.WPF.ViewModel.MachineConfigViewModel>();
            SimpleIoc.Default.Unregister<Shared.WPF.ViewModel.MaintenanceViewModel>();
            SimpleIoc.Default.Unregister<Shared.WPF.ViewModel.StatisticViewModel>();
        }
    }
}
