/*
 * Root of the postforming database file: a Postformings list serialized as a Postformings element
 * with Postforming children.
 */
namespace Soldetia.PC7000.Service.Interface.PostformingDataBaseModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using Shared.Common.IO;

    public class PostformingDatabaseSet : IFileBase
    {
        [XmlArray("Postformings")]
        [XmlArrayItem("Postforming", typeof(Postforming))]
        public Postformings Postformings { get => _postformings; set => _postformings = value; }

        private Postformings _postformings = new Postformings();

        /// <summary>
        /// Appends one entry named Default with Profil P1 and Stack 1; calling it again adds
        /// another entry with the same name.
        /// </summary>
        public void SetDefault()
        {
            var postforming = new Postforming
            {
                Description = "Default",
                Profil = "P1",
                Stack = 1
            };
            _postformings.Add(postforming);
        }

    }
}
