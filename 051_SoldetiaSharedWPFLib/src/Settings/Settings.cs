/*
 * Aggregates nineteen settings groups into one object, each created by a field initializer and
 * exposed through a read-write property. The constructor registers the groups in a collection, and
 * SetDefault re-registers them from the current property values before calling each group's
 * SetDefault in registration order, so a full reset covers groups swapped in after construction.
 * The constructor itself resets nothing: groups start with whatever state their own constructors
 * give them. Settings is itself an ISettings, so it can be reset the same way as any of its
 * groups.
 */
using System.Collections.Generic;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    /// <summary>
    /// Implements IFileBase as well as ISettings; none of this class's own members read or write a
    /// file.
    /// </summary>
    public class Settings : IFileBase, ISettings
    {
        /// <summary>
        /// Holds the group instances the properties return. SetDefault rebuilds this list from the
        /// current properties, so a group assigned through a property setter is the one reset.
        /// </summary>
        private readonly ICollection<ISettings> _settings = new System.Collections.ObjectModel.Collection<ISettings>();

        /// <summary>
        /// Each initializer runs before the constructor body, so every group exists when
        /// RegisterSettings reads the properties. Groups such as ParamSettings and StripSettings
        /// call SetDefault in their own constructors, so they already hold defaults.
        /// </summary>
        private GuiSettings _guiSettings = new GuiSettings();
        private ConnectionSettings _connectionSettings = new ConnectionSettings();
        private LanguageSettings _languageSettings = new LanguageSettings();
        private ParamSettings _paramSettings = new ParamSettings();
        private PlanProcessSettings _planProcessSettings = new PlanProcessSettings();
        private SingleCutSettings _singleCutSettings = new SingleCutSettings();
        private StripSettings _stripSettings = new StripSettings();
        private RabbetSettings _rabbetSettings = new RabbetSettings();
        private MiterCutSettings _miterCutSettings = new MiterCutSettings();
        private LabelPrinterSettings _labelPrinterSettings = new LabelPrinterSettings();
        private FormatSettings _formatSettings = new FormatSettings();
        private CutoutsSettings _cutoutsSettings = new CutoutsSettings();
        private ManuelCuttingPlanSettings _manuelCuttingPlanSettings = new ManuelCuttingPlanSettings();
        private MaintenanceSettings _maintenanceSettings = new MaintenanceSettings();
        private TechDataSettings _techDataSettings = new TechDataSettings();
        private FeedSettings _feedSettings = new FeedSettings();
        private PostformingDataSettings _postformingDataSettings = new PostformingDataSettings();
        private SawAxisDataSettings _sawAxisDataSettings = new SawAxisDataSettings();
        private FeedDataSettings _feedDataSettings = new FeedDataSettings();

        public GuiSettings GuiSettings
        {
            get
            {
                return _guiSettings;
            }
            // Every setter only swaps the field; the collection keeps the old instance until the
            // next SetDefault re-registers, and null is accepted here but makes SetDefault throw
            // NullReferenceException when it reaches that group.
            set
            {
                _guiSettings = value;
            }
        }

        public ConnectionSettings ConnectionSettings
        {
            get
            {
                return _connectionSettings;
            }
            set
            {
                _connectionSettings = value;
            }
        }

        public LanguageSettings LanguageSettings
        {
            get
            {
                return _languageSettings;
            }
            set
            {
                _languageSettings = value;
            }
        }

        public ParamSettings ParamSettings
        {
            get
            {
                return _paramSettings;
            }
            set
            {
                _paramSettings = value;
            }
        }

        public PlanProcessSettings PlanProcessSettings
        {
            get
            {
                return _planProcessSettings;
            }
            set
            {
                _planProcessSettings = value;
            }
        }

        public SingleCutSettings SingleCutSettings
        {
            get
            {
                return _singleCutSettings;
            }
            set
            {
                _singleCutSettings = value;
            }
        }

        public StripSettings StripSettings
        {
            get
            {
                return _stripSettings;
            }
            set
            {
                _stripSettings = value;
            }
        }

        public RabbetSettings RabbetSettings
        {
            get
            {
                return _rabbetSettings;
            }
            set
            {
                _rabbetSettings = value;
            }
        }

        public MiterCutSettings MiterCutSettings
        {
            get
            {
                return _miterCutSettings;
            }
            set
            {
                _miterCutSettings = value;
            }
        }

        public LabelPrinterSettings LabelPrinterSettings
        {
            get
            {
                return _labelPrinterSettings;
            }
            set
            {
                _labelPrinterSettings = value;
            }
        }

        public FormatSettings FormatSettings
        {
            get
            {
                return _formatSettings;
            }
            set
            {
                _formatSettings = value;
            }
        }

        public CutoutsSettings CutoutsSettings
        {
            get
            {
                return _cutoutsSettings;
            }
            set
            {
                _cutoutsSettings = value;
            }
        }

        public ManuelCuttingPlanSettings ManuelCuttingPlanSettings
        {
            get
            {
                return _manuelCuttingPlanSettings;
            }
            set
            {
                _manuelCuttingPlanSettings = value;
            }
        }

        public MaintenanceSettings MaintenanceSettings
        {
            get
            {
                return _maintenanceSettings;
            }
            set
            {
                _maintenanceSettings = value;
            }
        }

        public TechDataSettings TechDataSettings
        {
            get
            {
                return _techDataSettings;
            }
            set
            {
                _techDataSettings = value;
            }
        }

        public FeedSettings FeedSettings
        {
            get
            {
                return _feedSettings;
            }
            set
            {
                _feedSettings = value;
            }
        }

        /// <summary>
        /// PostformingDataSettings and TechDataSettings each hold a separate SawCarriageSpeed
        /// wrapper; this object exposes both, and writing one leaves the other unchanged.
        /// </summary>
        public PostformingDataSettings PostformingDataSettings
        {
            get
            {
                return _postformingDataSettings;
            }
            set
            {
                _postformingDataSettings = value;
            }
        }

        public SawAxisDataSettings SawAxisDataSettings
        {
            get
            {
                return _sawAxisDataSettings;
            }
            set
            {
                _sawAxisDataSettings = value;
            }
        }

        public FeedDataSettings FeedDataSettings
        {
            get
            {
                return _feedDataSettings;
            }
            set
            {
                _feedDataSettings = value;
            }
        }

        /// <summary>
        /// Registers each group. This order, not the field order, is the order in which groups
        /// are reset. MiterCutSettings and CutoutsSettings come after TechDataSettings. A group
        /// left out of this list is never reset by SetDefault.
        /// </summary>
        public Settings()
        {
            RegisterSettings();
        }

        /// <summary>
        /// Reads every group through its property, not its field, so the instance registered is the
        /// one callers currently see.
        /// </summary>
        private void RegisterSettings()
        {
            // Clear keeps repeated calls from stacking entries: without it, the first SetDefault
            // after construction would hold 38 entries and reset every group twice, and each later
            // call would add 19 more.
            _settings.Clear();
            // Collection<T>.Add accepts null, so a property set to null is registered without
            // error and only fails later in the reset loop.
            _settings.Add(GuiSettings);
            _settings.Add(ConnectionSettings);
            _settings.Add(LanguageSettings);
            _settings.Add(ParamSettings);
            _settings.Add(PlanProcessSettings);
            _settings.Add(SingleCutSettings);
            _settings.Add(StripSettings);
            _settings.Add(RabbetSettings);
            _settings.Add(LabelPrinterSettings);
            _settings.Add(FormatSettings);
            _settings.Add(ManuelCuttingPlanSettings);
            _settings.Add(MaintenanceSettings);
            _settings.Add(TechDataSettings);
            // When adding a group, add a field, a property and a line here; this list is the only
            // link SetDefault has to the groups.
            _settings.Add(MiterCutSettings);
            _settings.Add(CutoutsSettings);
            _settings.Add(FeedSettings);
            _settings.Add(PostformingDataSettings);
            _settings.Add(SawAxisDataSettings);
            _settings.Add(FeedDataSettings);
        }

        /// <summary>
        /// Resets all nineteen registered groups, each group deciding its own defaults.
        /// TechDataSettings, FeedDataSettings and PostformingDataSettings have empty SetDefault
        /// methods, so their values survive a full reset; ParamSettings, by contrast, rebuilds
        /// BackupPath from the documents folder, the manufacturer and the localized application
        /// name.
        /// </summary>
        public void SetDefault()
        {
            RegisterSettings();
            foreach (var setting in _settings)
            {
                // Calls run in registration order, so a group whose SetDefault reads another
                // group's state sees it already reset only if that group is registered earlier; an
                // exception here stops the loop and leaves later groups unreset.
                setting.SetDefault();
            }
        }
    }
}
