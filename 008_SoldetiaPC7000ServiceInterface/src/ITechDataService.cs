/*
 * Gives access to the material configuration: the whole list, the enabled materials, one material
 * by code and its data for a given height, plus loading and saving.
 */
namespace Soldetia.PC7000.Service.Interface
{
    using TechnologyDataBaseModel;

    /// <summary>
    /// Technology database: the materials and their cutting data.
    /// </summary>
    public interface ITechDataService
    {
        Material CurrentMaterial { get; }
        /// <summary>
        /// The only member with a setter, so callers can replace the data in use directly, while
        /// CurrentMaterial changes only through SetCurrentMaterial.
        /// </summary>
        MaterialData CurrentPlanProcessData { get; set; }
        Materials Materials { get; }
        Materials GetEnabledMaterials();
        Material GetMaterial(string materialCode);
        MaterialData GetMaterialData(string materialCode, double materialHeight);
        void SetCurrentMaterial(string materialCode);
        Materials LoadConfiguration(string filename = null);
        void SaveConfiguration(string filename = null, Materials materials = null);
    }
}
