/*
 * Names the technology database file TechnologyDatabase.tdb and tags it with the file type
 * TechnologyDatabaseFile.
 */
namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using Shared.Common.IO;

    public class TechnologyDatabaseFile : FileBase<TechnologyDatabaseSet>
    {
        public TechnologyDatabaseFile()
        {
            FileName = "TechnologyDatabase.tdb";
            FileType = "TechnologyDatabaseFile";
        }
    }
}
