using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Soldetia.Shared.UIConfiguration;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Xunit;

namespace Soldetia.Tests.UIConfiguration
{
    public class HardwareConfigurationTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "hwconfig-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private static string ConfigXml()
        {
            return new HWConfigurationService().SetHardwareConfiguration(new Collection<HWConfigItem>
            {
                new HWConfigItem(LocationType.SwitchCabinet, 1, ModulType.XODI9371),
                new HWConfigItem(LocationType.SwitchCabinet, 2, ModulType.XOAI2622, "10V;420MA"),
                new HWConfigItem(LocationType.ControlBoard, 3, ModulType.XODC1196),
            });
        }

        private static LocationModul Location(LocationModuls moduls, LocationType type)
        {
            LocationInfo info;
            Assert.True(moduls.TryGetValue(type, out info));
            return info.Data;
        }

        [Fact]
        public void ConfigurationXmlBuildsTheModulesOfEachLocation()
        {
            var moduls = new HWConfigurationService().GetHardwareConfiguration(ConfigXml(), false);

            Assert.Equal(2, moduls.Count);
            var cabinet = Location(moduls, LocationType.SwitchCabinet);
            Assert.Equal("SwitchCabinet", cabinet.Name);
            var inputs = Assert.IsType<XODI9371>(cabinet.Items[0]);
            Assert.Same(cabinet, inputs.Tag);
            Assert.Equal(0, inputs.CurrentValue);
            Assert.Equal("Schaltschrank.Steckplatz_01", inputs.HWConfigItem.GetPviVariableName());
            var analog = Assert.IsType<XOAI2622>(cabinet.Items[1]);
            Assert.Equal(2, analog.Items.Count);
            Assert.Equal(20.0, analog[1].Value, 6);
            Assert.IsType<XODC1196>(Location(moduls, LocationType.ControlBoard).Items.Single());
        }

        [Fact]
        public void DemoModeFillsSampleValuesIntoTheModules()
        {
            var moduls = new HWConfigurationService().GetHardwareConfiguration(ConfigXml(), true);

            var inputs = (XODI9371)Location(moduls, LocationType.SwitchCabinet).Items[0];
            Assert.Equal(82, inputs.CurrentValue);
            Assert.Equal(864, inputs.ErrorValue);
            Assert.True(inputs[1].Value);
            Assert.False(inputs[0].Value);
            Assert.Equal(32768, ((XODC1196)Location(moduls, LocationType.ControlBoard).Items[0])[0].Value);
        }

        [Fact]
        public void EmptyXmlGivesNoModulesButAllLocationModulesFallsBackToTheDefaultLayout()
        {
            var service = new HWConfigurationService();
            Assert.Empty(service.GetHardwareConfiguration("", false));

            var moduls = service.GetAllLocationModules(null);

            Assert.Equal(new[] { "SwitchCabinet", "ControlBoard", "SawCarriage" }, moduls.Select(m => m.Data.Name));
            var board1 = Location(moduls, LocationType.SwitchCabinet);
            Assert.Equal(10, board1.Items.Count);
            var pressure = Assert.IsType<XOAI2622>(board1.Items[0]);
            Assert.Equal("10V;020MA;", pressure.ConfigItem.Param);
            Assert.Equal(82, ((XODI9371)board1.Items[2]).CurrentValue);
            Assert.Same(moduls, service.GetAllLocationModules(ConfigXml()));
        }

        [Fact]
        public void UnknownModulTypeIsNotSupported()
        {
            var xml = new HWConfigurationService().SetHardwareConfiguration(new Collection<HWConfigItem>
            {
                new HWConfigItem(LocationType.SwitchCabinet, 1, ModulType.CPU)
            });

            Assert.Throws<NotSupportedException>(() => new HWConfigurationService().GetHardwareConfiguration(xml, false));
        }

        [Fact]
        public void MovingAModulToAnotherSlotRenamesItsChannels()
        {
            var moduls = new HWConfigurationService().GetHardwareConfiguration(ConfigXml(), false);
            var cabinet = Location(moduls, LocationType.SwitchCabinet);
            var analog = (XOAI2622)cabinet.Items[1];

            cabinet.RemoveItem(0);

            Assert.Equal(0, analog.Slot);
            Assert.Equal("SwitchCabinet[0].DAC:12Bit[2]", analog[1].Description);
            Assert.Equal("Schaltschrank.Steckplatz_00", analog.HWConfigItem.GetPviVariableName());
        }

        [Fact]
        public void SavedConfigurationLoadsBackAsTheSameModules()
        {
            var file = Path.Combine(_folder, "HWConfiguration.xml");
            var service = new HWConfigurationService();
            service.GetHardwareConfiguration(ConfigXml(), true);
            service.SaveHardwareConfiguration(file);

            var loader = new HWConfigurationService();
            var moduls = loader.LoadHardwareConfiguration(file);

            Assert.Equal(file, loader.GetFileName());
            var cabinet = Location(moduls, LocationType.SwitchCabinet);
            Assert.Equal(new[] { typeof(XODI9371), typeof(XOAI2622) }, cabinet.Items.Select(i => i.GetType()));
            Assert.Equal("10V;420MA;", ((XOAI2622)cabinet.Items[1]).ConfigItem.Param);
            // Loaded moduls are built without demo values.
            Assert.Equal(0, ((XODI9371)cabinet.Items[0]).CurrentValue);
        }

        [Fact]
        public void QuickLaunchBarConfigurationRoundTripsThroughXmlAndFile()
        {
            var file = Path.Combine(_folder, "UIConfiguration.xml");
            var service = new FileDialogService();
            var keys = new Collection<QuickLaunchBarConfigurationItem>(service.GetAllQuickLaunchBarItems().ToList());
            var xml = service.SetQuickLaunchBarConfiguration(keys);
            service.SaveQuickLaunchBarConfiguration(file);

            var fromXml = new FileDialogService().GetQuickLaunchBarConfiguration(xml).ToList();
            var fromFile = new FileDialogService().LoadQuickLaunchBarConfiguration(file).ToList();

            foreach (var items in new[] { fromXml, fromFile })
            {
                Assert.Equal(keys.Select(k => k.SoftkeyType), items.Select(k => k.SoftkeyType));
                Assert.Equal(keys.Select(k => (int)k.SoftkeyState), items.Select(k => (int)k.SoftkeyState));
                Assert.Equal(keys.Select(k => k.MarkerNr), items.Select(k => k.MarkerNr));
            }
            var feed = fromFile.Single(k => k.SoftkeyType == SoftkeyType.Feed);
            Assert.Equal(SoftkeyState.TwoStates, feed.SoftkeyState);
            Assert.Equal(776, feed.MarkerNr);
            Assert.Equal("/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorschub_auto.png", feed.FirstState.ImagePath);
        }

        [Fact]
        public void FilteredQuickLaunchBarItemsLeaveOutTheKeysAlreadyPlaced()
        {
            var service = new FileDialogService();
            var placed = service.GetAllQuickLaunchBarItems().Where(k => k.SoftkeyType == SoftkeyType.Feed || k.SoftkeyType == SoftkeyType.Chose15).ToList();

            var rest = service.GetAllFilteredQuickLaunchBarItems(placed).ToList();

            Assert.Equal(service.GetAllQuickLaunchBarItems().Count() - 2, rest.Count);
            Assert.DoesNotContain(rest, k => k.SoftkeyType == SoftkeyType.Feed);
        }
    }
}
