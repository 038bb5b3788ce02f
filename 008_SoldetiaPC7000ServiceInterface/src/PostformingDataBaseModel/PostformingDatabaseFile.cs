/*
 * Names the postforming database file PostformingDatabase.tdb and tags it with the file type
 * PostformingDatabaseFile.
 */
namespace Soldetia.PC7000.Service.Interface.PostformingDataBaseModel
{
    using Shared.Common.IO;

    public class PostformingDatabaseFile : FileBase<PostformingDatabaseSet>
    {
        public PostformingDatabaseFile()
        {
            FileName = "PostformingDatabase.tdb";
            FileType = "PostformingDatabaseFile";
        }
    }
}
