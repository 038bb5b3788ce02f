/*
 * Holds the link text, link address and image resource name for one branding. AboutDialogViewModel
 * keeps one per BrandingType and, when the current branding has an entry, copies these into its
 * link properties and loads both logo sizes from ResPath.
 */
using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class BrandingInfo : ObservableObject
    {
        #region private members

        private string _linkText;
        private string _linkUri;
        private string _resPath;

        #endregion


        #region public properties

        public string LinkText
        {
            get => _linkText;
            set => Set(() => LinkText, ref _linkText, value);
        }

        public string LinkUri
        {
            get => _linkUri;
            set => Set(() => LinkUri, ref _linkUri, value);
        }

        public string ResPath
        {
            get => _resPath;
            set => Set(() => ResPath, ref _resPath, value);
        }

        #endregion


        public BrandingInfo(string linkText, string linkUri, string resPath)
        {
            LinkText = linkText;
            LinkUri = linkUri;
            ResPath = resPath;
        }
    }
}
