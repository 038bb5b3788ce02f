/*
 * Loads and saves a component file by passing its full path to an injected file data service,
 * which reads and writes the records and collects any errors. The constructor must compose the
 * import before any load, save or error query.
 */
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.IO;
using System.ComponentModel.Composition;
using System.Text;

namespace Soldetia.PC7000.Service
{
    public class ComponentInfoFileHandler :
        FileHandler<ComponentInfoFile, ComponentInfoCollection>
    {
        [Import]
        private IFileDataService FileDataService { get; set; }

        public void SetFileSeparator(string separator)
        {
            if (FileDataService != null)
                FileDataService.SetFileSeparator(separator);
        }


        public ComponentInfoFileHandler()
        {
            ApplicationServices.ComposeParts(this);
            // Builds a relative folder from manufacturer, localized application name and cutting
            // plan path, joined by backslashes.
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}",
                Shared.WPF.Lib.Configs.ConfigHelper.Instance.Manufacturer,
                Shared.WPF.Localization.Phrase2String.GetString("AppName"), Shared.WPF.Lib.Properties.Resource.CuttingPlanPath);
        }

        protected override ComponentInfoFile LoadInner()
        {
            var file = new ComponentInfoFile();
            // Copies the records read from the file's full path into a new file object's content.
            file.FileContent.CopyFrom(FileDataService.ReadComponentData(FileInfo.FullName));
            return file;
        }

        protected override void SaveInner(ComponentInfoFile file)
        {
            FileDataService.WriteComponentData(FileInfo.FullName, file.FileContent);
        }

        public bool HasErrors()
        {
            return FileDataService.HasErrors();
        }

        public StringBuilder GetErrors()
        {
            return FileDataService.GetErrors();
        }
    }
}
