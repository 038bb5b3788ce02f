/*
 * Supplies the navigation bar with its six button view models, a logo brush and three home-icon
 * image paths, all chosen by branding. InitializeProperties asks for the branding through a
 * notification message and picks the logo and icon set from it. For Bratelix the logo also depends
 * on the current culture. The three logo brushes are built once per instance and only swapped by
 * reference, and OnLanguageChanged re-picks the logo later using the BrandingType stored at
 * initialization.
 */
using System;
using System.Windows.Media;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Helpers;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.ViewModel
{
    public class NavigationBarViewModel : BaseViewModel
    {
        /// <summary>
        /// All three brushes are loaded when the instance is constructed, each right-aligned,
        /// vertically centred and uniformly stretched, so a language change just selects another
        /// ready brush and loads nothing.
        /// </summary>
        private readonly ImageBrush _ibMellavioLogo = ResourceAccessor.GetImageBrushFromImagePath("Soldetia.Shared.WPF.Resources", "mellavio_logo_black", 0, "png", AlignmentX.Right, AlignmentY.Center, Stretch.Uniform);
        private readonly ImageBrush _ibBratelixLogoDe = ResourceAccessor.GetImageBrushFromImagePath("Soldetia.Shared.WPF.Resources", "format-4-logo_de", 0, "png", AlignmentX.Right, AlignmentY.Center, Stretch.Uniform);
        private readonly ImageBrush _ibBratelixLogoEn = ResourceAccessor.GetImageBrushFromImagePath("Soldetia.Shared.WPF.Resources", "format-4-logo_en", 0, "png", AlignmentX.Right, AlignmentY.Center, Stretch.Uniform);

        /// <summary>
        /// Null until InitializeProperties runs; afterwards the code here sets it only to one of
        /// the three brushes above.
        /// </summary>
        private Brush _logoBackground;
        /// <summary>
        /// Holds the enum's default value until InitializeProperties reads the real branding.
        /// </summary>
        private BrandingType _brandingType;

        /// <summary>
        /// The buttons are created once and exposed through getter-only properties without change
        /// notification, which works because the references never change during the view model's
        /// life.
        /// </summary>
        private readonly ButtonViewModel _home = new ButtonViewModel("Home", true);
        private readonly ButtonViewModel _back = new ButtonViewModel("Back", true);
        private readonly ButtonViewModel _next = new ButtonViewModel("Next", true);
        private readonly ButtonViewModel _shutdown = new ButtonViewModel("Shutdown", true);
        private readonly ButtonViewModel _reconnect = new ButtonViewModel("Reconnect", true);
        private readonly ButtonViewModel _stop = new ButtonViewModel("Stop", true);

        /// <summary>
        /// Relative pack URI strings into the shared resources assembly, null until
        /// InitializeProperties assigns one set.
        /// </summary>
        private string _homeNormalImage;
        private string _homePressedImage;
        private string _homeDisabledImage;

        public ButtonViewModel Home
        {
            get { return _home; }
        }

        public ButtonViewModel Back
        {
            get { return _back; }
        }

        public ButtonViewModel Next
        {
            get { return _next; }
        }

        public ButtonViewModel Shutdown
        {
            get { return _shutdown; }
        }

        public ButtonViewModel Reconnect
        {
            get { return _reconnect; }
        }

        public ButtonViewModel Stop
        {
            get { return _stop; }
        }

        public Brush LogoBackground
        {
            get { return _logoBackground; }
            set { Set(() => LogoBackground, ref _logoBackground, value); }
        }

        public BrandingType BrandingType
        {
            get { return _brandingType; }
            set { Set(() => BrandingType, ref _brandingType, value); }
        }

        public string HomeNormalImage
        {
            get { return _homeNormalImage; }
            set { Set(() => HomeNormalImage, ref _homeNormalImage, value); }
        }

        public string HomePressedImage
        {
            get { return _homePressedImage; }
            set { Set(() => HomePressedImage, ref _homePressedImage, value); }
        }

        public string HomeDisabledImage
        {
            get { return _homeDisabledImage; }
            set { Set(() => HomeDisabledImage, ref _homeDisabledImage, value); }
        }

        /// <summary>
        /// Calls the base first and then fills the branding-dependent properties in dependency
        /// order: branding, then logo, then home icons.
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Branding is read first because both the logo and the home icon set below depend on
            // it. The int from the message is cast directly, so a value outside BrandingType
            // yields an undefined enum value and falls to the Mellavio branch.
            BrandingType = (BrandingType)SendNotificationMessageAction<int>("GetBrandingType");

            // The culture is matched by exact name, so only "de-DE" gets the German logo; for
            // example, "de-AT", "de" or "en-US" all get the English one.
            var culture = Localization.Instance.CurrentCultureInfo;
            // Example: Bratelix with culture "de-DE" gives the German brush, Bratelix with "fr-FR"
            // gives the English brush, and any other branding gives the Mellavio brush whatever
            // the culture.
            LogoBackground = BrandingType == BrandingType.Bratelix
                ? culture.Name.Equals("de-DE") ? _ibBratelixLogoDe : _ibBratelixLogoEn
                : _ibMellavioLogo;

            // Any branding other than Bratelix uses the Mellavio icon set.
            if (BrandingType == BrandingType.Bratelix)
            {
                // Each path has the form "/Assembly;component/Images/file.png", which resolves to
                // an image compiled into that referenced assembly.
                HomeNormalImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomeActive.png";
                HomePressedImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomePressed.png";
                HomeDisabledImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomeInactive.png";
            }
            else
            {
                HomeNormalImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomeActiveMellavio.png";
                HomePressedImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomePressedMellavio.png";
                HomeDisabledImage = "/Soldetia.Shared.WPF.Resources;component/Images/Icon_HomeInactiveMellavio.png";
            }
        }

        /// <summary>
        /// Only the Bratelix logo is language-dependent, so other brandings ignore language
        /// changes. The home icons never change here.
        /// </summary>
        protected override void OnLanguageChanged(object sender, EventArgs e)
        {
            // Example: with Bratelix branding, switching from "de-DE" to "en-US" replaces the
            // German brush with the English one, and the setter notifies the bound view.
            if (BrandingType == BrandingType.Bratelix)
            {
                var culture = Localization.Instance.CurrentCultureInfo;
                LogoBackground = culture.Name.Equals("de-DE") ? _ibBratelixLogoDe : _ibBratelixLogoEn;
            }
        }
    }
}
