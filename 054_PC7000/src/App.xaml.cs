using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Soldetia.Shared.Common.Composition;

namespace PC7000
{
    /// <summary>
    /// The program's start: composes the Soldetia assemblies beside the executable, then shows the main window.
    /// </summary>
    public partial class App : Application
    {
        public static CompositionContainer Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            Container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Soldetia.*.dll"));
            ApplicationServices.Initialize(Container);
            base.OnStartup(e);
        }
    }
}
