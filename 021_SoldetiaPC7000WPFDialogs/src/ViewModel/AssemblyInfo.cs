using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class AssemblyInfo : ObservableObject
    {
        private string _productVersion;
        private string _fileVersion;
        private string _name;
        private string _fileBuild;

        public AssemblyInfo(string name = null, string productVersion = null, string fileVersion = null, string fileBuild = null)
        {
            Name = name;
            ProductVersion = productVersion;
            FileVersion = fileVersion;
            FileBuild = fileBuild;
        }

        public string ProductVersion
        {
            get { return _productVersion; }
            set { Set(() =>ProductVersion, ref _productVersion, value); }
        }

        public string FileVersion
        {
            get { return _fileVersion; }
            set { Set(() => FileVersion, ref _fileVersion, value); }
        }

        public string Name
        {
            get { return _name; }
            set { Set(() => Name, ref _name, value); }
        }

        public string FileBuild
        {
            get { return _fileBuild; }
            set { Set(() => FileBuild, ref _fileBuild, value); }
        }

        public override string ToString()
        {
            return "{0}, {1}:{2}, {3}:{4}, {5}:{6}"
                .FormatWith(Name,
                    Phrase2String.GetString("ProductVersion"), ProductVersion,
                    Phrase2String.GetString("FileVersion"), FileVersion,
                    Phrase2String.GetString("FileBuild"), FileBuild);
        }
    }
}
