/*
 * Root of the technology database file: a Materials list serialized as a Materials element with
 * Material children.
 */
namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using System.Xml.Serialization;

    using Shared.Common.IO;

    public class TechnologyDatabaseSet : IFileBase
    {
        [XmlArray("Materials")]
        [XmlArrayItem("Material", typeof(Material))]
        public Materials Materials { get => _materials; set => _materials = value; }

        private Materials _materials = new Materials();

        public TechnologyDatabaseSet()
        {
        }

        /// <summary>
        /// Appends one Material named Default with a single default Data row, and its pressures
        /// stay 0. Each further call adds another material with the same name.
        /// </summary>
        public void SetDefault()
        {
            var material = new Material
            {
                MaterialGroup = "Default"
            };

            material.AddDefaultValues();

            _materials.Add(material);
        }
    }
}
