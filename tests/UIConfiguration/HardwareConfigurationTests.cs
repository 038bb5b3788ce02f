/*
 * Checks that the hardware configuration service turns its XML back into modules grouped by
 * location, and that the file dialog service round-trips the quick launch bar through XML. Every
 * XML input comes from the same service's Set method, so each test exercises a write followed by a
 * read. The Location helper asserts that a location is present before a test looks at its modules.
 * An empty string or a null input falls back to a fixed default layout, and an unsupported module
 * type throws on read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Soldetia.Shared.UIConfiguration;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Xunit;

namespace Soldetia.Tests.UIConfiguration
{
    public class HardwareConfigurationTests
    {
        /// <summary>
        /// Serializes three modules through the service's own writer: slots 1 and 2 go in the
        /// switch cabinet and slot 3 goes on the control board. Only the analog module carries a
        /// parameter string.
        /// </summary>
        private static string ConfigXml()
        {
            return new HWConfigurationService().SetHardwareConfiguration(new Collection<HWConfigItem>
            {
                new HWConfigItem(LocationType.SwitchCabinet, 1, ModulType.XODI9371),
                new HWConfigItem(LocationType.SwitchCabinet, 2, ModulType.XOAI2622, "10V;420MA"),
                new HWConfigItem(LocationType.ControlBoard, 3, ModulType.XODC1196),
            });
        }

        /// <summary>
        /// Fails the test when the location is missing rather than handing back null, and returns
        /// the module group stored in that location's Data.
        /// </summary>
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

            // The three items name two distinct location types, so exactly two location entries
            // come back.
            Assert.Equal(2, moduls.Count);
            var cabinet = Location(moduls, LocationType.SwitchCabinet);
            Assert.Equal("SwitchCabinet", cabinet.Name);
            var inputs = Assert.IsType<XODI9371>(cabinet.Items[0]);
            // Each module's Tag refers back to the location object that holds it, not to a copy.
            Assert.Same(cabinet, inputs.Tag);
            Assert.Equal(0, inputs.CurrentValue);
            Assert.Equal("Schaltschrank.Steckplatz_01", inputs.HWConfigItem.GetPviVariableName());
            var analog = Assert.IsType<XOAI2622>(cabinet.Items[1]);
            // The single analog module exposes two channels, and the second one reads 20.0 to six
            // decimal places.
            Assert.Equal(2, analog.Items.Count);
            Assert.Equal(20.0, analog[1].Value, 6);
            Assert.IsType<XODC1196>(Location(moduls, LocationType.ControlBoard).Items.Single());
        }

        [Fact]
        public void EmptyXmlGivesNoModulesButAllLocationModulesFallsBackToTheDefaultLayout()
        {
            var service = new HWConfigurationService();
            // Reading an empty string gives an empty collection and no exception.
            Assert.Empty(service.GetHardwareConfiguration("", false));

            // Passing null yields the default layout with three locations in this fixed order.
            var moduls = service.GetAllLocationModules(null);

            Assert.Equal(new[] { "SwitchCabinet", "ControlBoard", "SawCarriage" }, moduls.Select(m => m.Data.Name));
            var board1 = Location(moduls, LocationType.SwitchCabinet);
            Assert.Equal(10, board1.Items.Count);
            var pressure = Assert.IsType<XOAI2622>(board1.Items[0]);
            Assert.Equal("10V;020MA;", pressure.ConfigItem.Param);
            Assert.Equal(82, ((XODI9371)board1.Items[2]).CurrentValue);
        }

        [Fact]
        public void UnknownModulTypeIsNotSupported()
        {
            var xml = new HWConfigurationService().SetHardwareConfiguration(new Collection<HWConfigItem>
            {
                new HWConfigItem(LocationType.SwitchCabinet, 1, ModulType.CPU)
            });

            // Module types that have no module class, such as CPU, make the read throw, while
            // writing them succeeds.
            Assert.Throws<NotSupportedException>(() => new HWConfigurationService().GetHardwareConfiguration(xml, false));
        }

        [Fact]
        public void QuickLaunchBarConfigurationRoundTripsThroughXml()
        {
            var service = new FileDialogService();
            // Serializes every item the service offers, so the round trip covers the full set.
            var keys = new Collection<QuickLaunchBarConfigurationItem>(service.GetAllQuickLaunchBarItems().ToList());
            var xml = service.SetQuickLaunchBarConfiguration(keys);

            var items = new FileDialogService().GetQuickLaunchBarConfiguration(xml).ToList();

            // The three comparisons together show that order, type, state and marker number all
            // survive the XML round trip.
            Assert.Equal(keys.Select(k => k.SoftkeyType), items.Select(k => k.SoftkeyType));
            Assert.Equal(keys.Select(k => (int)k.SoftkeyState), items.Select(k => (int)k.SoftkeyState));
            Assert.Equal(keys.Select(k => k.MarkerNr), items.Select(k => k.MarkerNr));
            var feed = items.Single(k => k.SoftkeyType == SoftkeyType.Feed);
            Assert.Equal(SoftkeyState.TwoStates, feed.SoftkeyState);
            Assert.Equal(776, feed.MarkerNr);
            Assert.Equal("/Soldetia.Shared.WPF.Resources;component/Images/SK_Vorschub_auto.png", feed.FirstState.ImagePath);
        }
    }
}
