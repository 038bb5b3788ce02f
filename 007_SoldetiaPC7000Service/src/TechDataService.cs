/*
 * Exported through MEF as ITechDataService, this service keeps the technology data file in memory.
 * LoadConfiguration reads the file through TechnologyDataFileHandler and exposes its material
 * list, and SaveConfiguration writes it back, optionally replacing the list first. Lookups match a
 * material by MaterialGroup without regard to case, and GetMaterialData merges the height-specific
 * cutting values with the material's pressures. The current material and the current plan process
 * data are only stored here for callers to set and read.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using Soldetia.Shared.Common.IO;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;

namespace Soldetia.PC7000.Service
{
    [Export(typeof(ITechDataService))]
    public class TechDataService : ITechDataService
    {
        /// <summary>
        /// Keeps the last used file path, so a filename given to load or save also becomes the
        /// default for later calls made without one.
        /// </summary>
        private readonly TechnologyDataFileHandler _techDataFileHandler = new TechnologyDataFileHandler();
        private            TechnologyDatabaseFile  _techDataFile;
        /// <summary>
        /// Starts empty, so lookups made before any load find nothing and return null.
        /// </summary>
        private            Materials               _materials = new Materials();
        private            Material                _currentMaterial;
        private            MaterialData            _currentPlanProcessData;


        /// <summary>
        /// Returns a new collection holding the enabled entries of the current list. An empty list,
        /// or one with nothing enabled, gives an empty collection.
        /// </summary>
        public Materials GetEnabledMaterials()
        {
            var materials = new Materials();
            foreach(var material in Materials)
            {
                if (material.Enable)
                    materials.Add(material);
            }
            
            return materials;
        }
        /// <summary>
        /// returns the current material config, or null if non is selected.
        /// </summary>
        public Material CurrentMaterial => _currentMaterial;

        public Materials Materials => _materials;

        public MaterialData CurrentPlanProcessData
        {
            get { return _currentPlanProcessData; }
            set { _currentPlanProcessData = value; }
        }

        /// <summary>
        /// Filename is optional if already set
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Materials LoadConfiguration(string filename = null)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                _techDataFileHandler.FileInfo = new FileInfo(filename);
            }
            _techDataFile = _techDataFileHandler.Load();
            // _materials now refers to the loaded file's own list, so edits made through Materials
            // are what SaveConfiguration writes.
            _materials = _techDataFile.FileContent.Materials;
            return _materials;
        }

        /// <summary>
        /// Save configuration back, either to source or different file
        /// </summary>
        public void SaveConfiguration(string filename = null, Materials materials = null)
        {
            // Before any load there is nothing to write, so the call silently does nothing.
            if (_techDataFile == null)
            {
                return;
            }
            if (materials != null)
            {
                // The list is copied first because the caller may pass the very list being
                // cleared, for example Materials itself. Clearing before copying would leave it
                // empty.
                var newMaterials = materials.ToList();
                _techDataFile.FileContent.Materials.Clear();
                foreach (var material in newMaterials)
                {
                    _techDataFile.FileContent.Materials.Add(material);
                }
            }

            // A new filename redirects this save and all later saves and loads.
            if (!string.IsNullOrEmpty(filename))
            {
                _techDataFileHandler.FileInfo = new FileInfo(filename);
            }
            if (_techDataFile.FileContent != null)
            {
                // Every material is sorted on each save, whether it changed or not.
                foreach (var m in _techDataFile.FileContent.Materials)
                {
                    m.Sort();
                }
                _techDataFileHandler.Save(_techDataFile);
            }
        }

        /// <summary>
        /// Return material for material Code (case insensitive) or null if none found
        /// </summary>
        public Material GetMaterial(string materialCode)
        {
            return _materials.FirstOrDefault(material =>
                {
                    // Materials without a MaterialGroup never match. With duplicates, the first in
                    // list order wins, and a null code finds nothing.
                    return material.MaterialGroup != null && material.MaterialGroup.Equals(materialCode, System.StringComparison.InvariantCultureIgnoreCase);
                });
        }
        /// <summary>
        /// Set the current Material.
        /// </summary>
        public void SetCurrentMaterial(string materialCode)
        {
            // An unknown code clears any previous selection to null.
            _currentMaterial = GetMaterial(materialCode);
        }
        /// <summary>
        /// Return material data for a given material code and material height or null if none found.
        /// </summary>
        /// <param name="materialCode"></param>
        /// <param name="materialHeight"></param>
        /// <returns></returns>
        public Data GetDataForMaterial(string materialCode, double materialHeight)
        {
            // Stays null when the code is unknown or when Find returns nothing for that height.
            Data data = null;
            var m = GetMaterial(materialCode);
            if (m != null)
            {
                data = m.Find(materialHeight);

            }
            return data;
        }

        /// <summary>
        /// Return material data for a given material code and material height or null if none found.
        /// </summary>
        /// <param name="materialCode"></param>
        /// <param name="materialHeight"></param>
        /// <returns></returns>
        public MaterialData GetMaterialData(string materialCode, double materialHeight)
        {
            MaterialData materialData = null;
            var material = GetMaterial(materialCode);
            if (material != null)
            {
                var data = material.Find(materialHeight);
                if (data != null)
                {
                    // The height-specific overhang, speeds, F1 to F3 and StepCut come from the
                    // Data entry, while the five pressures are taken from the material itself.
                    materialData = new MaterialData(data.MaterialHeight,
                        data.SawbladeOverhang,
                        data.SawCarriageSpeed,
                        data.SawBladeSpeed,
                        data.ScoringSpeed,
                        material.PressureClamp,
                        material.PressureBar,
                        material.PressurePress,
                        material.PressureAlign1,
                        material.PressureAlign2,
                        data.F1,
                        data.F2,
                        data.F3,
                        data.StepCut
                        );
                }
            }
            return materialData;
        }
    }
}
