using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using Soldetia.Shared.Interfaces.Page;

namespace PC7000
{
    /// <summary>
    /// Shows the current page, an <see cref="IPage"/> export found by its name; starts on "MainPage".
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            ShowPage("MainPage");
        }

        public void ShowPage(string name)
        {
            // A left page is dead (its view model unregisters on CanChange), so each visit creates a new one.
            if (PageHost.Content is IPage current && !current.CanChange())
            {
                return;
            }

            var contract = AttributedModelServices.GetContractName(typeof(IPage));
            var import = new ContractBasedImportDefinition(contract, AttributedModelServices.GetTypeIdentity(typeof(IPage)),
                null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.NonShared);
            PageHost.Content = App.Container.GetExports(import)
                .FirstOrDefault(export => Equals(export.Metadata.TryGetValue("Name", out var pageName) ? pageName : null, name))
                ?.Value;
        }
    }
}
