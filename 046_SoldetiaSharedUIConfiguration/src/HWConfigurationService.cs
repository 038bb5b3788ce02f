/*
 * Translates a flat hardware configuration list into location modules for the UI and back into
 * XML. Config items flow from a file or XML string into _hwConfiguration, and AllLocationModules
 * rebuilds _locationModules from it, turning items without a module type into location entries and
 * the rest into hardware channels. SetHardwareConfiguration goes the other way, flattening the
 * modules into _hwConfiguration and serialising it. Both fields, and the file name kept by the
 * handler, persist between calls.
 */
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;

namespace Soldetia.Shared.UIConfiguration
{

    [Export(typeof(IHWConfigurationService))]
    public class HWConfigurationService : IHWConfigurationService
    {
        #region Field

        private HWConfiguration _hwConfiguration = new HWConfiguration();
        private readonly LocationModuls _locationModules = new LocationModuls();
        private readonly HWConfigurationFileHandler _configurationFile = new HWConfigurationFileHandler();

        #endregion

        #region Public methods


        /// <summary>
        /// Parses the XML only while no modules are cached; if parsing yields no modules, a default
        /// configuration is built in demo mode. Once modules exist, the argument is ignored and the
        /// cached list is returned.
        /// </summary>
        public LocationModuls GetAllLocationModules(string xmlStream)
        {
            if (_locationModules.Count == 0 && GetHardwareConfiguration(xmlStream, true).Count == 0)
            {
                _hwConfiguration.InitializeDefault();
                AllLocationModules(_hwConfiguration, true);
            }
            return _locationModules;
        }

        private LocationModuls AllLocationModules(HWConfiguration configuration, bool demoMode)
        {
            // Rebuilds from scratch, so modules added earlier through AddHardwareModul are
            // discarded.
            _locationModules.Clear();

            foreach (var item in configuration)
            {
                AddHardwareModul(item, demoMode);
            }

            return _locationModules;
        }

        public LocationModuls LoadHardwareConfiguration(string filename = null)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                _configurationFile.FileInfo = new FileInfo(filename);
            }
            var fileContent = _configurationFile.Load();
            _hwConfiguration = fileContent.FileContent;

            // Modules loaded from a file are created with demo mode off.
            return AllLocationModules(_hwConfiguration, false);
        }

        public void SaveHardwareConfiguration(string filename = null)
        {
            var fileContent = new HWConfigurationFile()
            {
                FileContent = _hwConfiguration
            };

            if (!string.IsNullOrEmpty(filename))
            {
                _configurationFile.FileInfo = new FileInfo(filename);
            }
            _configurationFile.Save(fileContent);
        }

        public LocationModuls GetHardwareConfiguration(string xmlStream, bool demoMode)
        {
            // With an empty string the configuration stays empty, so the module list is cleared
            // and returned empty.
            _hwConfiguration.Clear();
            if (!string.IsNullOrEmpty(xmlStream))
            {
                using (var stream = xmlStream.ToStream())
                {
                    _hwConfiguration = stream.LoadFromXml<HWConfiguration>();
                }
            }
            return AllLocationModules(_hwConfiguration, demoMode);
        }

        public string SetHardwareConfiguration(LocationModuls items)
        {
            _hwConfiguration.Clear();

            foreach (var locationInfo in items)
            {
                // Locations without data are skipped; a location's own item is kept only when it
                // has no module type, followed by the item of each of its tasks.
                if (locationInfo.Data != null)
                {
                    if (locationInfo.Data.HWConfigItem.ModulType == ModulType.No)
                    {
                        _hwConfiguration.Add(locationInfo.Data.HWConfigItem);
                    }
                    foreach (var task in locationInfo.Data.Items)
                    {
                        _hwConfiguration.Add(task.HWConfigItem);
                    }
                }
            }
            // Calls the Collection<HWConfigItem> overload, which serialises the rebuilt list.
            return SetHardwareConfiguration(_hwConfiguration);
        }

        public string SetHardwareConfiguration(Collection<HWConfigItem> items)
        {
            var result = "";
            using (var stream = new MemoryStream())
            {
                // The serialised XML bytes are decoded as UTF-8 into the returned string.
                stream.SaveToXml(items);
                // In einen String umwandeln
                result = Encoding.UTF8.GetString(stream.ToArray());
            }

            return result;
        }

        public void AddHardwareModul(HWConfigItem item, bool demoMode)
        {
            if (item.ModulType == ModulType.No)
            {
                // Location-only items create an entry and apply their parameters to it; the
                // parameters are set only when Add returns an entry.
                var info = _locationModules.Add(item.LocationType);
                if (info != null)
                {
                    info.HWConfigItem.SetUnitParam(item.LocationType, item.Param);
                }
            }
            else
            {
                // Other items become hardware channels for the given demo mode; an item that
                // yields no channel is dropped.
                var wrapper = item.CreateHardwareModul(demoMode);
                if (wrapper != null)
                {
                    AddHardwareModul(item.LocationType, wrapper);
                }
            }
        }

        public void AddHardwareModul(LocationType type, HardwareChannelItem item)
        {
            // Attaches the channel to the entry Add returns for that location type.
            _locationModules.Add(type).AddItem(item);
        }
        
        public void DeleteAllLocationModuls()
        {

            _locationModules.Clear();
        }

        public string GetFileName()
        {
            var fileName = "";
            if (_configurationFile.FileInfo != null)
            {
                fileName = _configurationFile.FileInfo.FullName;
            }
            return fileName;
        }

        #endregion
        
    }
}
