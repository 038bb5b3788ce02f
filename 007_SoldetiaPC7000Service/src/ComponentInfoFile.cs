/*
 * Describes the component file whose content is a ComponentInfoCollection, setting its default
 * file name and file type.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;

namespace Soldetia.PC7000.Service
{
    public class ComponentInfoFile : FileBase<ComponentInfoCollection>
    {
        public ComponentInfoFile()
        {
            FileName = "Mellavio.may";
            FileType = "MayFile";
        }
    }
}
