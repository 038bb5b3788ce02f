using System.Xml.Serialization;

namespace Soldetia.Shared.Common.IO
{
    /// <summary>
    /// The envelope written to a file: the content plus the file's default name and type. The
    /// content is created with the envelope, so a new file already holds default values.
    /// </summary>
    public class FileBase<T> where T : new()
    {
        public FileBase()
        {
            FileContent = new T();
        }

        public T FileContent { get; set; }

        /// <summary>
        /// Name of the file inside the handler's folder.
        /// </summary>
        public string FileName { get; set; }

        public string FileType { get; set; }

        /// <summary>
        /// Set when the handler found no file and handed out these default values instead.
        /// </summary>
        [XmlIgnore]
        public bool IsDefault { get; internal set; }

        /// <summary>
        /// Set by <see cref="FileHandler{TFile,TContent}.LoadNew"/> when the file does not exist.
        /// </summary>
        [XmlIgnore]
        public bool NewFileNotFound { get; internal set; }
    }
}
