/*
 * Builds the data shown in an about dialog. The constructor collects the name, versions and linker
 * timestamp of the main assembly and of every assembly in the application's composition catalog,
 * then fills in the title, version, description, product, configuration, runtime version and user
 * name. Each text comes from an assembly attribute read by reflection, and falls back to an XPath
 * query into the XML of the application resource "aboutProvider". InitializeProperties composes
 * the imported clipboard, reads host values through notification messages and applies the branding
 * table's link and logo. The commands close the dialog, open the link or copy a text summary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.Clipboards;
using Soldetia.Shared.WPF.Lib.Helpers;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed.")]
    public class AboutDialogViewModel : BaseViewModel
    {
        #region private members

        /// <summary>
        /// Link and logo data per branding, filled in InitializeProperties. A branding type with no
        /// entry keeps the link read from the XML resource and gets no logo.
        /// </summary>
        private readonly Dictionary<BrandingType, BrandingInfo> _brandingInfos =
            new Dictionary<BrandingType, BrandingInfo>();

        private readonly Assembly _mainAppAssembly;
        private AssemblyInfo _assemblyInfo = new AssemblyInfo();
        private ObservableCollection<AssemblyInfo> _assemblyInfos = new ObservableCollection<AssemblyInfo>();
        private BrandingType _brandingType;
        private string _company;
        private string _configuration;
        private string _copyRight;
        private string _description;
        private ImageSource _imageSource;
        private ImageSource _imageSourceLogo;
        private string _linkText;
        private string _linkUri;
        private string _netFrameworkVersion;
        private string _product;
        private string _productTitle;
        private string _propertyLicenseeName;
        private string _userName;
        private string _version;
        /// <summary>
        /// Cached XML from the "aboutProvider" resource. It stays null until a lookup succeeds, so
        /// a failed lookup is tried again on the next access.
        /// </summary>
        private XmlDocument _xmlDoc;

        #endregion


        #region construction

        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "Reviewed.")]
        public AboutDialogViewModel(Assembly mainAppAssembly)
        {
            // Both locals are passed by ref into every version lookup below and serve each
            // assembly in turn.
            var productVersion = "";
            var fileVersion = "";

            // A null argument falls back to the assembly that contains this view model.
            _mainAppAssembly = mainAppAssembly ?? Assembly.GetExecutingAssembly();

            // AssemblyVersions
            foreach (var assemblyCatalog in ApplicationServices.GetAssemblyCatalog())
            {
                // One AssemblyInfo per catalog entry, named by its manifest module file name, with
                // the linker timestamp formatted in the current culture.
                VersionHelper.GetAssemblyVersions(assemblyCatalog.Assembly, ref productVersion, ref fileVersion);
                AssemblyInfos.Add(new AssemblyInfo(
                    assemblyCatalog.Assembly.ManifestModule.Name,
                    productVersion,
                    fileVersion,
                    VersionHelper.GetLinkerTimestamp(assemblyCatalog.Assembly.Location)
                        .ToString(CultureInfo.CurrentCulture)));
            }

            // The main assembly is kept apart from the catalog list in AssemblyInfo, so the
            // clipboard text lists it before the catalog assemblies.
            VersionHelper.GetAssemblyVersions(_mainAppAssembly, ref productVersion, ref fileVersion, false);
            AssemblyInfo = new AssemblyInfo(_mainAppAssembly.ManifestModule.Name, productVersion, fileVersion,
                VersionHelper.GetLinkerTimestamp(_mainAppAssembly.Location).ToString(CultureInfo.CurrentCulture));
            Version = GetVersion();
            ProductTitle = GetProductTitle();
            // Joins the assembly description with values from the host. For example, description
            // "Saw control", type "T1", machine number "42" and year "Y" give "Saw control - Type:
            // T1 - MachineNr: 42 - YearBuild: Y", with the labels localized through Phrase2String.
            Description = CalculatePropertyValue<AssemblyDescriptionAttribute>(propertyNameDescription,
                              xPathDescription) + " - "
                          + "{0}: {1} - {2}: {3} - {4}: {5}".FormatWith(
                              Phrase2String.GetString("Type"),
                              SendNotificationMessageAction<string>("GetCommonType"),
                              Phrase2String.GetString("MachineNr"),
                              SendNotificationMessageAction<string>("GetCommonMachineNr"),
                              Phrase2String.GetString("YearBuild"),
                              SendNotificationMessageAction<string>("GetCommonYearBuild"));
            Product = CalculatePropertyValue<AssemblyProductAttribute>(propertyNameProduct, xPathProduct);
            Configuration =
                CalculatePropertyValue<AssemblyConfigurationAttribute>(propertyNameConfiguration, xPathConfiguration);
            // Combines the runtime version the entry assembly was built against with the version
            // the helper reads from the registry, joined by a comma.
            NetFrameworkVersion = "{0}, {1}".FormatWith(Assembly.GetEntryAssembly().ImageRuntimeVersion,
                VersionHelper.Get45VersionFromRegistry());
            UserName = WindowsIdentity.GetCurrent().Name;

            if (_brandingType == BrandingType.Melsator)
            {
                Copyright = null;
                Company = LinkText;
            }
            else
            {
                Copyright = CalculatePropertyValue<AssemblyCopyrightAttribute>(propertyNameCopyright, xPathCopyright);
                Company = CalculatePropertyValue<AssemblyCompanyAttribute>(propertyNameCompany, xPathCompany);
            }
        }

        #endregion

                
        #region public properties

        public bool DialogResult { get; set; }

        public string ProductTitle
        {
            get => _productTitle;
            set => Set(() => ProductTitle, ref _productTitle, value);
        }

        public string Version
        {
            get => _version;
            set => Set(() => Version, ref _version, value);
        }

        public string UserName
        {
            get => _userName;
            set => Set(() => UserName, ref _userName, value);
        }

        public AssemblyInfo AssemblyInfo
        {
            get => _assemblyInfo;
            set => Set(() => AssemblyInfo, ref _assemblyInfo, value);
        }

        public string Description
        {
            get => _description;
            set => Set(() => Description, ref _description, value);
        }

        public string Product
        {
            get => _product;
            set => Set(() => Product, ref _product, value);
        }

        public string Copyright
        {
            get => _copyRight;
            set => Set(() => Copyright, ref _copyRight, value);
        }

        public string Company
        {
            get => _company;
            set => Set(() => Company, ref _company, value);
        }

        public string Configuration
        {
            get => _configuration;
            set => Set(() => Configuration, ref _configuration, value);
        }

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


        public ImageSource ImageSourceLogo
        {
            get => _imageSourceLogo;
            set => Set(() => ImageSourceLogo, ref _imageSourceLogo, value);
        }
        

        public string NetFrameworkVersion
        {
            get => _netFrameworkVersion;
            set => Set(() => NetFrameworkVersion, ref _netFrameworkVersion, value);
        }

        public string LicenseeName
        {
            get => _propertyLicenseeName;
            set => Set(() => LicenseeName, ref _propertyLicenseeName, value);
        }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set => Set(() => ImageSource, ref _imageSource, value);
        }

        public ObservableCollection<AssemblyInfo> AssemblyInfos
        {
            get => _assemblyInfos;
            set => Set(() => AssemblyInfos, ref _assemblyInfos, value);
        }
        
        #endregion

        #region MEF import properties

        [Import]
        public IClipboard Clipboard { get; set; }

        #endregion

        #region public commands

        public ICommand CommandButtonOk { get; set; }
        public ICommand CommandClickLink { get; set; }
        public ICommand CommandCopyToClipboard { get; set; }

        #endregion

        #region override ViewModelBase

        /// <summary>
        /// Each command can always execute.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
            CommandClickLink = new RelayCommand(OnCommandClickLink, () => true);
            CommandCopyToClipboard = new RelayCommand(OnCommandCopyToClipboard, () => true);
        }

        /// <summary>
        /// ComposeParts satisfies the [Import] Clipboard that OnCommandCopyToClipboard needs. The
        /// branding table is filled with Add, so this must run only once per instance, or the
        /// duplicate key throws.
        /// </summary>
        protected override void InitializeProperties()
        {
            ApplicationServices.ComposeParts(this);

            base.InitializeProperties();

            // The messaged integer is cast without a check; a value with no entry in
            // _brandingInfos keeps the resource defaults below.
            _brandingType = (BrandingType) SendNotificationMessageAction<int>("GetBrandingType");

            _brandingInfos.Add(BrandingType.Mellavio,
                new BrandingInfo(
                    "Northwind Cutting",
                    "http://www.brand-a.example",
                    "Icon_MellavioPC7000_256"
                ));

            _brandingInfos.Add(BrandingType.Melsator,
                new BrandingInfo(
                    "Contoso Panels",
                    "http://www.brand-b.example",
                    "Icon_Melsator_256"
                ));

            // The XML values are read first as defaults. A branding entry then overrides both link
            // values and supplies the logo images.
            LinkText = GetLogicalResourceString(xPathLink);
            LinkUri = GetLogicalResourceString(xPathLinkUri);

            BrandingInfo value;
            if (_brandingInfos.TryGetValue(_brandingType, out value) && value != null)
            {
                LinkText = value.LinkText;
                LinkUri = value.LinkUri;
                // The same resource name yields the full logo and a 32-size image for ImageSource.
                ImageSourceLogo = ResourceAccessor.GetFromImagePath("Soldetia.Shared.WPF.Resources", value.ResPath);
                ImageSource = ResourceAccessor.GetFromImagePath("Soldetia.Shared.WPF.Resources", value.ResPath, 32);
            }

            // LicenseeName is also written into the clipboard text.
            LicenseeName = SendNotificationMessageAction<string>("GetCommonCustomer");
        }

        #endregion


        #region private command handlers

        /// <summary>
        /// DialogResult is set before the close request, so it already holds true when the window
        /// closes.
        /// </summary>
        private void OnCommandButtonOk()
        {
            DialogResult = true;

            OnWindowClose();
        }

        /// <summary>
        /// LinkUri must hold an absolute URI, because the Uri constructor throws on empty or
        /// relative text. The address is then passed to Process.Start.
        /// </summary>
        private void OnCommandClickLink()
        {
            var uri = new Uri(LinkUri);
            if (!string.IsNullOrEmpty(uri.OriginalString))
            {
                Process.Start(new ProcessStartInfo(uri.OriginalString));
            }
        }

        /// <summary>
        /// Writes one line each for the description, the licensee, the runtime version, the main
        /// assembly and every catalog assembly, using AssemblyInfo.ToString for the assembly lines.
        /// Clipboard must have been composed first.
        /// </summary>
        private void OnCommandCopyToClipboard()
        {
            var sb = new StringBuilder();

            sb.AppendLine(Description);
            sb.AppendLine(
                "{0}: {1}".FormatWith(Phrase2String.GetString("LicensedTo"), LicenseeName)
            );
            sb.AppendLine("{0}: {1}"
                .FormatWith(".NET Version", NetFrameworkVersion)
            );
            sb.AppendLine(AssemblyInfo.ToString());

            foreach (var item in AssemblyInfos)
            {
                sb.AppendLine(item.ToString());
            }

            Clipboard.SetText(sb.ToString());
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads the named public property of the first attribute of type T on the main assembly,
        /// for example Title from AssemblyTitleAttribute. When there is no attribute or no such
        /// property, or the value is an empty string, it returns the text at the XPath instead. A
        /// null property value is not equal to string.Empty, so null is returned without the
        /// fallback.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery)
        {
            string result = string.Empty;

            var atts = _mainAppAssembly.GetCustomAttributes(typeof (T), false);
            if (atts.Length > 0)
            {
                // Only the first matching attribute is used, and the property is looked up by name
                // on its runtime type.
                var descriptionAttribute = (T) atts[0];
                PropertyInfo property =
                    descriptionAttribute.GetType()
                        .GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (property != null)
                {
                    result = property.GetValue(atts[0], null) as string;
                }
            }
            if (result == string.Empty) result = GetLogicalResourceString(xpathQuery);

            return result;
        }

        /// <summary>
        /// Loads the document lazily from the application resource "aboutProvider", which must be
        /// an XmlDataProvider; any other resource type leaves it null. A missing key is logged at
        /// debug level and yields null, so callers get empty strings.
        /// </summary>
        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                if (_xmlDoc == null)
                {
                    try
                    {
                        var provider = Application.Current.FindResource("aboutProvider") as XmlDataProvider;
                        if (provider != null)
                        {
                            _xmlDoc = provider.Document;
                        }
                    }
                    catch (ResourceReferenceKeyNotFoundException ex)
                    {
                        Loggers.GetLoggerFor(typeof (AboutDialogViewModel)).Debug.Write(
                            "Resource: <{0}> not found".FormatWith(ex));
                    }
                }
                return _xmlDoc;
            }
        }

        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string result = string.Empty;
            XmlDocument xd = ResourceXmlDocument;

            if (xd != null)
            {
                XmlNode node = xd.SelectSingleNode(xpathQuery);
                if (node != null)
                {
                    if (node is XmlAttribute)
                        result = node.Value;
                    else
                        result = node.InnerText;
                }
            }

            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
        private string GetVersion()
        {
            string inputVersion;
            var version = _mainAppAssembly.GetName().Version;
            if (version != null)
            {
                inputVersion = version.ToString();
            }
            else
            {
                inputVersion = GetLogicalResourceString(xPathVersion);
            }

            return "{0}, {1} {2}".FormatWith(inputVersion,
                VersionHelper.GetLinkerTimestamp(_mainAppAssembly.Location),
                SendNotificationMessageAction<bool>("GetDemoMode") ? Phrase2String.GetString("DemoMode") : "");
        }

        private string GetProductTitle()
        {
            string productTitle = CalculatePropertyValue<AssemblyTitleAttribute>(propertyNameTitle, xPathTitle);

            if (string.IsNullOrEmpty(productTitle))
            {
                productTitle = Path.GetFileNameWithoutExtension(_mainAppAssembly.CodeBase);
            }

            if (SendNotificationMessageAction<bool>("GetDemoMode"))
            {
                productTitle += " [{0}]".FormatWith(Phrase2String.GetString("DemoMode"));
            }

            return productTitle;
        }

        #endregion

        #region private constants

        /// <summary>
        /// Property names read by reflection from the matching assembly attributes.
        /// </summary>
        private const string propertyNameTitle = "Title";
        private const string propertyNameDescription = "Description";
        private const string propertyNameProduct = "Product";
        private const string propertyNameCopyright = "Copyright";
        private const string propertyNameCompany = "Company";
        private const string propertyNameConfiguration = "Configuration";

        /// <summary>
        /// XPath queries into the "aboutProvider" XML. Each one is tried when the matching
        /// attribute text is empty.
        /// </summary>
        private const string xPathRoot = "ApplicationInfo/";
        private const string xPathTitle = "ApplicationInfo/Title";
        private const string xPathVersion = "ApplicationInfo/Version";
        private const string xPathDescription = "ApplicationInfo/Description";
        private const string xPathProduct = "ApplicationInfo/Product";
        private const string xPathCopyright = "ApplicationInfo/Copyright";
        private const string xPathCompany = "ApplicationInfo/Company";
        private const string xPathConfiguration = "ApplicationInfo/Configuration";
        private const string xPathLink = "ApplicationInfo/Link";
        private const string xPathLinkUri = "ApplicationInfo/Link/@Uri";

        #endregion
    }
}
