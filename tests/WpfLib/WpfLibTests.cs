/*
 * Exercises the WPF library's file handlers, settings, configuration copies and statistic and
 * maintenance collections with xUnit. Each test instance gets its own temporary folder, which
 * Dispose deletes after the test. Machine configuration tests build their handlers through
 * MachineConfigHandler, which registers CryptoService in ApplicationServices before pointing the
 * handler at MachineConfig.xml in that folder. The file tests save with one handler and load with
 * a fresh one, so what they check is read back from disk or the registry rather than from memory.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Registry;
using Soldetia.Shared.Crypto;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Xunit;

namespace Soldetia.Tests.WpfLib
{
    public class WpfLibTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets a folder with a
        /// unique name and tests cannot see each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wpflib-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Some tests never create the folder, so the existence check keeps Dispose from
            // throwing for them; the delete is recursive because saving leaves files such as
            // Num.xml inside.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private MachineConfigFileHandler MachineConfigHandler()
        {
            // This runs each time a handler is built, so every handler is created after a fresh
            // container whose only catalog type is CryptoService.
            ApplicationServices.Initialize(new CompositionContainer(new TypeCatalog(typeof(CryptoService))));
            Directory.CreateDirectory(_folder);
            return new MachineConfigFileHandler { FileInfo = new FileInfo(Path.Combine(_folder, "MachineConfig.xml")) };
        }

        /// <summary>
        /// MailslotEnable is set to true as well as the machine number, so a round trip has to
        /// preserve a nested setting and not just the top-level number.
        /// </summary>
        private static MachineConfigFile Config(string machineNr)
        {
            var file = new MachineConfigFile();
            file.FileContent.MachineNr = machineNr;
            file.FileContent.CommunicationConfigs.MailslotEnable = true;
            return file;
        }

        [Fact]
        public void MaintenanceFileIsSavedUnderTheManufacturerAndLoadedBack()
        {
            var file = new MaintenanceFile();
            file.FileContent.SetDefault();
            // After UpdateTime(3600) the file no longer holds only defaults, so the reloaded copy
            // is expected to report IsDefault as false and LubricateRollers as 3600.
            file.FileContent.Data.UpdateTime(3600);
            new MaintenanceFileHandler { ApplicationDataPath = _folder }.Save(file);

            var handler = new MaintenanceFileHandler { ApplicationDataPath = _folder };
            var loaded = handler.Load();

            // The saved path must contain the manufacturer folder under ApplicationDataPath.
            Assert.Contains("Mellavio", handler.FileInfo.FullName);
            Assert.False(loaded.IsDefault);
            Assert.Equal(10, loaded.FileContent.Data.Count);
            Assert.Equal(3600, loaded.FileContent.Data.GetData(MaintenancePropertyName.LubricateRollers).NextMaintenance);
        }

        [Fact]
        public void SettingsFilesLieInTheFolderTheBackupCollects()
        {
            var param = new ParamSettings();
            param.SetDefault();
            // Separators are normalized and a trailing slash is added so StartsWith matches only a
            // whole folder, not a sibling folder whose name merely begins with the same text.
            var backupFolder = param.BackupPath.Replace('\\', '/') + "/";

            Assert.StartsWith(backupFolder, new SettingsFileHandler().FileInfo.FullName.Replace('\\', '/'));
            Assert.StartsWith(backupFolder, new MaintenanceFileHandler().FileInfo.FullName.Replace('\\', '/'));
            Assert.StartsWith(backupFolder, new StatisticFileHandler().FileInfo.FullName.Replace('\\', '/'));
        }

        [Fact]
        public void MachineConfigIsEncryptedWithItsKeyFileAndLoadedBack()
        {
            using (var handler = MachineConfigHandler())
            {
                handler.Save(Config("4711-00-0001"));
            }

            // The machine number must not appear in the saved file as plain text, and the key file
            // Num.xml must be written next to it.
            Assert.DoesNotContain("4711-00-0001", File.ReadAllText(Path.Combine(_folder, "MachineConfig.xml")));
            Assert.True(File.Exists(Path.Combine(_folder, "Num.xml")));

            using (var handler = MachineConfigHandler())
            {
                var loaded = handler.Load().FileContent;
                Assert.Equal("4711-00-0001", loaded.MachineNr);
                Assert.True(loaded.CommunicationConfigs.MailslotEnable);
            }

            // Another key file does not open it.
            using (var otherKey = new RSACryptoServiceProvider(2048))
            {
                // The key file is overwritten with a newly generated 2048-bit key pair, private
                // part included.
                File.WriteAllText(Path.Combine(_folder, "Num.xml"), otherKey.ToXmlString(true));
            }
            using (var handler = MachineConfigHandler())
            {
                // Loading with the wrong key throws CryptographicException and does not return a
                // default configuration.
                Assert.Throws<CryptographicException>(() => handler.Load());
            }
        }

        [Fact]
        public void MachineConfigIsReadFromTheRegistryKeysTheSetupWrites()
        {
            // Mono keeps its emulated registry under this path, so on Mono the keys written below
            // end up inside the test folder and are deleted with it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_folder, "registry"));
            using (var handler = MachineConfigHandler())
            {
                handler.Save(Config("4711-00-0002"));
            }

            // As the setup's custom dialog does: the file and its key file go to the registry as they are.
            var config = new XmlDocument();
            config.Load(Path.Combine(_folder, "MachineConfig.xml"));
            var key = new XmlDocument();
            key.Load(Path.Combine(_folder, "Num.xml"));
            // Write returns true on success; the configuration and the key are stored as raw XML
            // strings under two separate subkeys.
            Assert.True(new ModifyRegistry { SubKey = @"Software\Mellavio\PC7000" }.Write("Configuration", config.InnerXml));
            Assert.True(new ModifyRegistry { SubKey = @"Software\{141F0557-F406-41B7-8057-E137D9131DC8}" }.Write("ProxyKey", key.InnerXml));

            using (var handler = MachineConfigHandler())
            {
                // The configuration is loaded from the two registry values without reading
                // MachineConfig.xml itself.
                Assert.Equal("4711-00-0002", handler.LoadConfigFromRegistry().FileContent.MachineNr);
            }
        }

        [Fact]
        public void TechDataConfigsCopyIsNotEqualWithAnotherSwitchAndKeepsItsOwnRanges()
        {
            var configs = new TechDataConfigs();
            var copy = configs.CloneObject();
            // A fresh clone equals its source, and changing only F1Enable is enough to make the
            // two unequal.
            Assert.True(configs.Equals(copy));
            copy.F1Enable = true;
            Assert.False(configs.Equals(copy));

            copy.SawBladeSpeed.UpperBound = 5000;
            // Changing the copy's upper bound to 5000 leaves the original at 6000, so the clone
            // does not share the SawBladeSpeed range object.
            Assert.Equal(6000, configs.SawBladeSpeed.UpperBound);
        }

        [Fact]
        public void SettingsDefaultsResetTheGroupsTheyHoldNow()
        {
            var settings = new Settings { ParamSettings = new ParamSettings { OptimizerEnable = true } };
            settings.SetDefault();

            // SetDefault resets the ParamSettings object the Settings holds at that moment, so
            // OptimizerEnable goes from true back to false.
            Assert.False(settings.ParamSettings.OptimizerEnable);
        }

        [Fact]
        public void StatisticsAddWorkingHoursAndOverwriteReadingsAndReportLimits()
        {
            var statistics = new StatisticDataCollection();
            statistics.Init();

            statistics.UpdateActualMeasure(StatisticPropertyName.WorkingHours, 10);
            statistics.UpdateActualMeasure(StatisticPropertyName.WorkingHours, 10);
            statistics.UpdateActualMeasure(StatisticPropertyName.SawBladeRunningTime, 7);
            statistics.UpdateActualMeasure(StatisticPropertyName.SawBladeRunningTime, 5);
            statistics.UpdateActualMeasure(StatisticPropertyName.PressureBarNumberOfStrokes, 1000);

            // Working hours accumulate (10 + 10 = 20), while the saw blade running time is
            // replaced, so 7 followed by 5 gives 5.
            Assert.Equal(20, statistics.GetData(StatisticPropertyName.WorkingHours).ActualMeasure);
            Assert.Equal(5, statistics.GetData(StatisticPropertyName.SawBladeRunningTime).ActualMeasure);
            // The only item reported is the stroke count of 1000, and reporting it is what makes
            // HasErrors true.
            Assert.Equal(new[] { "PressureBarNumberOfStrokes" }, statistics.GetErrorItems().Cast<string>());
            Assert.True(statistics.HasErrors);
        }

        [Fact]
        public void MaintenanceFallsDueWhenItsIntervalIsReached()
        {
            var maintenance = new MaintenanceDataCollection();
            maintenance.Init();

            maintenance.UpdateTime(144000);

            // At 144000, seven of the ten maintenance items are due; CleanMachineBody is among
            // them and CheckDustChannel is not.
            Assert.Equal(7, maintenance.GetErrorItems().Count);
            Assert.True(maintenance.GetData(MaintenancePropertyName.CleanMachineBody).HasError);
            Assert.False(maintenance.GetData(MaintenancePropertyName.CheckDustChannel).HasError);
        }
    }
}
