using System.Collections.ObjectModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    /// <summary>
    /// Machine config.
    /// </summary>
    public class MachineConfig : IFileBase, ISettings
    {
        /// <summary>
        /// Base path.
        /// </summary>
        private const string BasePath = @"C:/ProgramData/Mellavio/PC7000";

        /// <summary>
        /// Configs.
        /// </summary>
        private readonly System.Collections.Generic.ICollection<ISettings> _configs = 
          new Collection<ISettings>();

        /// <summary>
        /// Branding type.
        /// </summary>
        private string _brandingType = EnumUtil.GetDescription(Soldetia.Shared.Common.BrandingType.Mellavio);

        /// <summary>
        /// Password type.
        /// </summary>
        private string _passwordSelType = EnumUtil.GetDescription(Soldetia.Shared.Common.PasswordSelType.Sepcific);

        /// <summary>
        /// Material slider calibrate range value.
        /// </summary>
        private RangeValue<double> _materialSliderCalibrateRangeValue = new RangeValue<double>(-999.9, 999.9, 36.0);

        /// <summary>
        /// Printer type.
        /// </summary>
        private string _printerType = EnumUtil.GetDescription(Soldetia.Shared.Common.PrinterType.Thermo);

        /// <summary>
        /// Com configs.
        /// </summary>
        private CommunicationConfigs _comConfigs = new CommunicationConfigs();

        /// <summary>
        /// Tech data configs.
        /// </summary>
        private TechDataConfigs _techDataConfigs = new TechDataConfigs();

        /// <summary>
        /// Table configs.
        /// </summary>
        private TableConfigs _tableConfigs = new TableConfigs();

        /// <summary>
        /// Post process configs.
        /// </summary>
        private PostProcessConfigs _postProcessConfigs = new PostProcessConfigs();

        /// <summary>
        /// Saw axis configs.
        /// </summary>
        private SawAxisConfigs _sawAxisConfigs = new SawAxisConfigs();

        /// <summary>
        /// Saw blade jutout type.
        /// </summary>
        private string _sawBladeJutoutType = EnumUtil.GetDescription(Soldetia.Shared.Common.SawBladeJutoutType.WithPawls);

        /// <summary>
        /// Saw blade type.
        /// </summary>
        private string _sawBladeType = EnumUtil.GetDescription(Soldetia.Shared.Common.SawBladeType.MG40);

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineConfig"/> class.
        /// </summary>
        public MachineConfig()
        {
            // Until SetDefault runs, only fields with initializers have set values; the
            // auto-properties stay null, 0 or false.
            RegisterConfigs();
        }

        /// <summary>
        /// Fills the list with the sub-config objects the properties return now. SetDefault calls
        /// this first, so a sub-config assigned through its setter is the one reset.
        /// </summary>
        private void RegisterConfigs()
        {
            _configs.Clear();
            _configs.Add(CommunicationConfigs);
            _configs.Add(TechDataConfigs);
            _configs.Add(TableConfigs);
            _configs.Add(PostProcessConfigs);
            _configs.Add(SawAxisConfigs);
        }

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>The customer.</value>
        public string Customer { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the machine nr.
        /// </summary>
        /// <value>The machine nr.</value>
        public string MachineNr { get; set; }

        /// <summary>
        /// Gets or sets the year build.
        /// </summary>
        /// <value>The year build.</value>
        public string YearBuild { get; set; }

        /// <summary>
        /// Gets or sets the service password.
        /// </summary>
        /// <value>The service password.</value>
        public string ServicePassword { get; set; }

        /// <summary>
        /// Gets or sets the password for every function
        /// </summary>
        /// <value>The passwords.</value>
        public string Passwords { get; set; }


        /// <summary>
        /// Gets or sets the demo mode.
        /// </summary>
        /// <value>The demo mode.</value>
        public bool DemoMode { get; set; }

        /// <summary>
        /// Gets or sets the type of the branding.
        /// </summary>
        /// <value>The type of the branding.</value>
        public string BrandingType
        {
            // The setter does no checking. Any string is stored as given, including null or text
            // that matches no BrandingType description, and the same holds for the other
            // string-typed selections.
            get { return _brandingType; }
            set
            {
                _brandingType = value;
            }
        }

        /// <summary>
        /// Gets or sets the password type
        /// </summary>
        /// <value>The password type to use.</value>
        public string PasswordSelType
        {
            get { return _passwordSelType; }
            set
            {
                _passwordSelType = value;
            }
        }

        /// <summary>
        /// Gets or sets the table heigth.
        /// </summary>
        /// <value>The table heigth.</value>
        public double TableHeigth { get; set; }

        /// <summary>
        /// Gets or sets the width of the table.
        /// </summary>
        /// <value>The width of the table.</value>
        public double TableWidth { get; set; }

        /// <summary>
        /// Gets or sets the lateral presser maximum.
        /// </summary>
        /// <value>The lateral presser maximum.</value>
        public double LateralPresserMaximum { get; set; }

        /// <summary>
        /// Gets or sets the path mini optimizer.
        /// </summary>
        /// <value>The path mini optimizer.</value>
        public string PathMiniOptimizer { get; set; }

        /// <summary>
        /// Gets or sets the path optimizer.
        /// </summary>
        /// <value>The path optimizer.</value>
        public string PathOptimizer { get; set; }

        /// <summary>
        /// Gets or sets the path optimizer archive.
        /// </summary>
        /// <value>The path optimizer archive.</value>
        public string PathOptimizerArchive { get; set; }

        /// <summary>
        /// Gets or sets the path optimizer format.
        /// </summary>
        /// <value>The path optimizer format.</value>
        public string PathOptimizerFormat { get; set; }

        /// <summary>
        /// Gets or sets the path optimizer done.
        /// </summary>
        /// <value>The path optimizer done.</value>
        public string PathOptimizerDone { get; set; }

        /// <summary>
        /// Gets or sets the path co win.
        /// </summary>
        /// <value>The path co win.</value>
        public string PathCoWin { get; set; }

        /// <summary>
        /// Gets or sets the path co win data.
        /// </summary>
        /// <value>The path co win data.</value>
        public string PathCoWinData { get; set; }

        /// <summary>
        /// Gets or sets the path label layout.
        /// </summary>
        /// <value>The path label layout.</value>
        public string PathLabelLayout { get; set; }

        /// <summary>
        /// Gets or sets the warehouse status.
        /// </summary>
        /// <value>The warehouse status.</value>
        public bool WarehouseStatus { get; set; }

        /// <summary>
        /// Gets or sets the warehouse drive.
        /// </summary>
        /// <value>The warehouse drive.</value>
        public string WarehouseDrive { get; set; }

        /// <summary>
        /// Gets or sets the warehouse path.
        /// </summary>
        /// <value>The warehouse path.</value>
        public string WarehousePath { get; set; }

        /// <summary>
        /// Gets or sets the warehouse filename.
        /// </summary>
        /// <value>The warehouse filename.</value>
        public string WarehouseFilename { get; set; }

        /// <summary>
        /// Gets or sets the single cut prog status.
        /// </summary>
        /// <value>The single cut prog status.</value>
        public bool SingleCutProgStatus { get; set; }

        /// <summary>
        /// Gets or sets the stripe prog status.
        /// </summary>
        /// <value>The stripe prog status.</value>
        public bool StripeProgStatus { get; set; }

        /// <summary>
        /// Gets or sets the format prog status.
        /// </summary>
        /// <value>The format prog status.</value>
        public bool FormatProgStatus { get; set; }

        /// <summary>
        /// Gets or sets the nut prog status.
        /// </summary>
        /// <value>The nut prog status.</value>
        public bool NutProgStatus { get; set; }

        /// <summary>
        /// Gets or sets the miter cut prog status.
        /// </summary>
        /// <value>The miter cut prog status.</value>
        public bool MiterCutProgStatus { get; set; }

        /// <summary>
        /// Gets or sets the cutouts prog status.
        /// </summary>
        /// <value>The cutouts prog status.</value>
        public bool CutoutsProgStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [manual cutting plan status].
        /// </summary>
        /// <value><c>true</c> if [manual cutting plan status]; otherwise, <c>false</c>.</value>
        public bool ManualCuttingPlanStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [manual cutting plan extension status].
        /// </summary>
        /// <value><c>true</c> if [manual cutting plan extension status]; otherwise, <c>false</c>.</value>
        public bool ManualCuttingPlanExtensionStatus { get; set; }
        /// <summary>
        /// Gets or sets the optimize status.
        /// </summary>
        /// <value>The optimize status.</value>
        public bool OptimizeStatus { get; set; }

        /// <summary>
        /// Gets or sets the cutting plan status.
        /// </summary>
        /// <value>The cutting plan status.</value>
        public bool CuttingPlanStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic turn table status].
        /// </summary>
        /// <value><c>true</c> if [automatic turn table status]; otherwise, <c>false</c>.</value>
        public bool AutomaticTurnTableStatus { get; set; }

        /// <summary>
        /// Gets or sets IntelligentStripeStackingStatus.
        /// </summary>
        /// <value><c>true</c> if [IntelligentStripeStacking status]; otherwise, <c>false</c>.</value>
        public bool IntelligentStripeStackingStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic plan process].
        /// </summary>
        /// <value><c>true</c> if [automatic plan process]; otherwise, <c>false</c>.</value>
        public bool AutomaticPlanProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [chipping available].
        /// </summary>
        /// <value><c>true</c> if [chipping available]; otherwise, <c>false</c>.</value>
        public bool ChippingAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [tensionfree immersion available].
        /// </summary>
        /// <value><c>true</c> if [tensionfree immersion available]; otherwise, <c>false</c>.</value>
        public bool TensionfreeImersionAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [barcode scanner available].
        /// </summary>
        /// <value><c>true</c> if [barcode scanner available]; otherwise, <c>false</c>.</value>
        public bool BarcodeScannerAvailable { get; set; }

        /// <summary>
        /// Gets or sets the label print status.
        /// </summary>
        /// <value>The label print status.</value>
        public bool LabelPrintStatus { get; set; }

        /// <summary>
        /// Gets or sets the calibrate status.
        /// </summary>
        /// <value>The calibrate status.</value>
        public bool CalibrateStatus { get; set; }

        /// <summary>
        /// Gets or sets the maintenance status.
        /// </summary>
        /// <value>The maintenancestatus.</value>
        public bool MaintenanceStatus { get; set; }

        /// <summary>
        /// Gets or sets the calibrate scoring unit status.
        /// </summary>
        /// <value>The calibrate scoring unit status.</value>
        public bool CalibrateScoringUnitStatus { get; set; }

        /// <summary>
        /// Gets or sets the postforming status.
        /// </summary>
        /// <value>The postforming status.</value>
        public bool PostformingStatus { get; set; }

        /// <summary>
        /// Gets or sets the lifting table status.
        /// </summary>
        /// <value>The lifting table status.</value>
        public bool LiftingTableStatus { get; set; }

        /// <summary>
        /// Gets or sets the lifting table alignment crosswise.
        /// </summary>
        /// <value>The lifting table alignment crosswise.</value>
        public bool LiftingTableAlignmentCrosswise { get; set; }

        /// <summary>
        /// Gets or sets the robot feed status.
        /// </summary>
        /// <value>The robot feed status.</value>
        public bool RobotFeedStatus { get; set; }

        /// <summary>
        /// Gets or sets the manuel feed status.
        /// </summary>
        /// <value>The manuel feed status.</value>
        public bool ManuelFeedStatus { get; set; }

        /// <summary>
        /// Gets or sets the multi feed status.
        /// </summary>
        /// <value>The multi feed status.</value>
        public bool MultiFeedStatus { get; set; }

        /// <summary>
        /// Gets or sets the statistic status.
        /// </summary>
        /// <value>The statistic status.</value>
        public bool StatisticStatus { get; set; }

        /// <summary>
        /// Gets or sets the diagnose status.
        /// </summary>
        /// <value>The diagnose status.</value>
        public bool DiagnoseStatus { get; set; }

        /// <summary>
        /// Gets or sets the tech database status.
        /// </summary>
        /// <value>The tech database status.</value>
        public bool TechDatabaseStatus { get; set; }

        /// <summary>
        /// Gets or sets the vacuum feed status.
        /// </summary>
        /// <value>The vacuum feed status.</value>
        public bool VacuumFeedStatus { get; set; }

        /// <summary>
        /// Gets or sets the number of vacuum places.
        /// </summary>
        /// <value>The number of vacuum places.</value>
        public int VacuumFeedPlaceCount { get; set; }

        /// <summary>
        /// Gets or sets the softkeys configuration.
        /// </summary>
        /// <value>The softkeys configuration.</value>
        public string SoftkeysConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the hardware configuration.
        /// </summary>
        /// <value>The hardware configuration.</value>
        public string HardwareConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the BTN automatic trimming.
        /// </summary>
        /// <value>The BTN automatic trimming.</value>
        public bool BtnAutoTrimming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [miter cuts].
        /// </summary>
        /// <value><c>true</c> if [miter cuts]; otherwise, <c>false</c>.</value>
        public bool MiterCuts { get; set; }

        /// <summary>
        /// Gets or sets the type of the saw blade jutout.
        /// </summary>
        /// <value>The type of the saw blade jutout.</value>
        public string SawBladeJutoutType
        {
            get { return _sawBladeJutoutType; }
            set
            {
                _sawBladeJutoutType = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the saw blade.
        /// </summary>
        /// <value>The type of the saw blade.</value>
        public string SawBladeType
        {
            get { return _sawBladeType; }
            set
            {
                _sawBladeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the sawbladeoverhangtype.
        /// </summary>
        /// <value>The sawbladeoverhangtype.</value>
        public bool SawbladeOverhangType { get; set; }

        /// <summary>
        /// Gets or sets the rotation axis stick out.
        /// </summary>
        /// <value>The rotation axis stick out.</value>
        public double RotationAxisStickOut { get; set; }

        /// <summary>
        /// Gets or sets the rotation axis stick out resolution.
        /// </summary>
        /// <value>The rotation axis stick out resolution.</value>
        public double RotationAxisStickOutResolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [activate scoring].
        /// </summary>
        /// <value><c>true</c> if [activate scoring]; otherwise, <c>false</c>.</value>
        public bool ActivateScoring { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [insert rabbet].
        /// </summary>
        /// <value><c>true</c> if [insert rabbet]; otherwise, <c>false</c>.</value>
        public bool InsertRabbet { get; set; }

        /// <summary>
        /// Gets or sets the adjacent side.
        /// </summary>
        /// <value>The adjacent side.</value>
        public double AdjacentSide { get; set; }

        /// <summary>
        /// Gets or sets the calibrate mass.
        /// </summary>
        /// <value>The calibrate mass.</value>
        public double CalibrateMass { get; set; }

        /// <summary>
        /// Gets or sets the rotation distance.
        /// </summary>
        /// <value>The rotation distance.</value>
        public double RotationDistance { get; set; }

        /// <summary>
        /// Gets or sets the co win report for components.
        /// </summary>
        /// <value>The co win report component.</value>
        public string CoWinReportComponent { get; set; }

        /// <summary>
        /// Gets or sets the co win report for remainder components.
        /// </summary>
        /// <value>The co win report remainder component.</value>
        public string CoWinReportRemainderComponent { get; set; }

        /// <summary>
        /// Gets or sets the co win report for remainder stripes.
        /// </summary>
        /// <value>The co win report remainder stripe.</value>
        public string CoWinReportRemainderStripe { get; set; }
     
        /// <summary>
        /// Gets or sets the trimming limit.
        /// </summary>
        /// <value>The trimming limit.</value>
        public int TrimmingLimit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [saw blade deviation activate].
        /// </summary>
        /// <value><c>true</c> if [saw blade deviation activate]; otherwise, <c>false</c>.</value>
        public bool SawBladeDeviationActivate { get; set; }

        /// <summary>
        /// Gets or sets the saw blade deviation value.
        /// </summary>
        /// <value>The saw blade deviation.</value>
        public int SawBladeDeviationValue { get; set; }

        /// <summary>
        /// Gets or sets the saw blade jutout maximum.
        /// </summary>
        /// <value>The saw blade jutout maximum.</value>
        public double SawBladeJutoutMaximum { get; set; }

        /// <summary>
        /// Gets or sets the saw blade jutout axis distance.
        /// </summary>
        /// <value>The saw blade jutout axis distance.</value>
        public double SawBladeJutoutAxisDistance { get; set; }

        /// <summary>
        /// Gets or sets the saw blade jutout resolution.
        /// </summary>
        /// <value>The saw blade jutout resolution.</value>
        public double SawBladeJutoutResolution { get; set; }

        /// <summary>
        /// Gets or sets the material slider minus.
        /// </summary>
        /// <value>The material slider minus.</value>
        public int MaterialSliderMinus { get; set; }

        /// <summary>
        /// Gets or sets the saw current rated.
        /// </summary>
        /// <value>The saw current rated.</value>
        public int SawCurrentRated { get; set; }

        /// <summary>
        /// Gets or sets the saw current overload.
        /// </summary>
        /// <value>The saw current overload.</value>
        public int SawCurrentOverload { get; set; }

        /// <summary>
        /// Gets or sets the saw revolution min.
        /// </summary>
        /// <value>The saw revolution min.</value>
        public int SawRevolutionMin { get; set; }

        /// <summary>
        /// Gets or sets the saw revolution max.
        /// </summary>
        /// <value>The saw revolution max.</value>
        public int SawRevolutionMax { get; set; }

        /// <summary>
        /// Gets or sets the forward speed.
        /// </summary>
        /// <value>The forward speed.</value>
        public bool ForwardSpeed { get; set; }

        /// <summary>
        /// Gets or sets the forward speed min1.
        /// </summary>
        /// <value>The forward speed min1.</value>
        public double ForwardSpeedMin1 { get; set; }

        /// <summary>
        /// Gets or sets the forward speed max1.
        /// </summary>
        /// <value>The forward speed max1.</value>
        public double ForwardSpeedMax1 { get; set; }

        /// <summary>
        /// Gets or sets the forward speed min2.
        /// </summary>
        /// <value>The forward speed min2.</value>
        public double ForwardSpeedMin2 { get; set; }

        /// <summary>
        /// Gets or sets the forward speed max2.
        /// </summary>
        /// <value>The forward speed max2.</value>
        public double ForwardSpeedMax2 { get; set; }

        /// <summary>
        /// Gets or sets the preassure klemmer.
        /// </summary>
        /// <value>The preassure klemmer.</value>
        public double PreassureKlemmer { get; set; }

        /// <summary>
        /// Gets or sets the preassure press.
        /// </summary>
        /// <value>The preassure press.</value>
        public double PreassurePress { get; set; }

        /// <summary>
        /// Gets or sets the scoring revolution min.
        /// </summary>
        /// <value>The scoring revolution min.</value>
        public int ScoringRevolutionMin { get; set; }

        /// <summary>
        /// Gets or sets the scoring revolution max.
        /// </summary>
        /// <value>The scoring revolution max.</value>
        public int ScoringRevolutionMax { get; set; }

        /// <summary>
        /// Gets or sets the type of the controller.
        /// </summary>
        /// <value>The type of the controller.</value>
        public string ControllerType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [tension cut out].
        /// </summary>
        /// <value><c>true</c> if [tension cut out]; otherwise, <c>false</c>.</value>
        public bool TensionCutOut { get; set; }

        /// <summary>
        /// Gets or sets the cutting length max.
        /// </summary>
        /// <value>The cutting length max.</value>
        public int CuttingLengthMax { get; set; }

        /// <summary>
        /// Gets or sets the length of the klemmer.
        /// </summary>
        /// <value>The length of the klemmer.</value>
        public int KlemmerLength { get; set; }

        /// <summary>
        /// Gets or sets the width of the klemmer.
        /// </summary>
        /// <value>The width of the klemmer.</value>
        public int KlemmerWidth { get; set; }

        /// <summary>
        /// Gets or sets the klemmer1.
        /// </summary>
        /// <value>The klemmer1.</value>
        public int Klemmer1 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer2.
        /// </summary>
        /// <value>The klemmer2.</value>
        public int Klemmer2 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer3.
        /// </summary>
        /// <value>The klemmer3.</value>
        public int Klemmer3 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer4.
        /// </summary>
        /// <value>The klemmer4.</value>
        public int Klemmer4 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer5.
        /// </summary>
        /// <value>The klemmer5.</value>
        public int Klemmer5 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer6.
        /// </summary>
        /// <value>The klemmer6.</value>
        public int Klemmer6 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer7.
        /// </summary>
        /// <value>The klemmer7.</value>
        public int Klemmer7 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer8.
        /// </summary>
        /// <value>The klemmer8.</value>
        public int Klemmer8 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer9.
        /// </summary>
        /// <value>The klemmer9.</value>
        public int Klemmer9 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer10.
        /// </summary>
        /// <value>The klemmer10.</value>
        public int Klemmer10 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer11.
        /// </summary>
        /// <value>The klemmer11.</value>
        public int Klemmer11 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer12.
        /// </summary>
        /// <value>The klemmer12.</value>
        public int Klemmer12 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer13.
        /// </summary>
        /// <value>The klemmer13.</value>
        public int Klemmer13 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer14.
        /// </summary>
        /// <value>The klemmer14.</value>
        public int Klemmer14 { get; set; }

        /// <summary>
        /// Gets or sets the klemmer15.
        /// </summary>
        /// <value>The klemmer15.</value>
        public int Klemmer15 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [activate alu saw].
        /// </summary>
        /// <value><c>true</c> if [activate alu saw]; otherwise, <c>false</c>.</value>
        public bool ActivateAluSaw { get; set; }

        /// <summary>
        /// Gets or sets the type of the alu saw.
        /// </summary>
        /// <value>The type of the alu saw.</value>
        public string AluSawType { get; set; }

        /// <summary>
        /// Gets or sets the alu saw distance.
        /// </summary>
        /// <value>The alu saw distance.</value>
        public int AluSawDistance { get; set; }

        /// <summary>
        /// Gets or sets the alu saw slot.
        /// </summary>
        /// <value>The alu saw slot.</value>
        public double AluSawSlot { get; set; }

        /// <summary>
        /// Gets or sets the alu saw cutting correction.
        /// </summary>
        /// <value>The alu saw cutting correction.</value>
        public double AluSawCuttingCorrection { get; set; }

        /// <summary>
        /// Gets or sets the alu saw cut minimal.
        /// </summary>
        /// <value>The alu saw cut minimal.</value>
        public double AluSawCutMinimal { get; set; }

        /// <summary>
        /// Gets or sets the alu saw cut optimal.
        /// </summary>
        /// <value>The alu saw cut optimal.</value>
        public double AluSawCutOptimal { get; set; }

        /// <summary>
        /// Gets or sets the alu saw start ban long.
        /// </summary>
        /// <value>The alu saw start ban long.</value>
        public int AluSawStartBanLong { get; set; }

        /// <summary>
        /// Gets or sets the alu saw start ban short.
        /// </summary>
        /// <value>The alu saw start ban short.</value>
        public int AluSawStartBanShort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [alu saw no cut].
        /// </summary>
        /// <value><c>true</c> if [alu saw no cut]; otherwise, <c>false</c>.</value>
        public bool AluSawNoCut { get; set; }

        /// <summary>
        /// Gets or sets the material slider calibrate range value.
        /// </summary>
        /// <value>The material slider calibrate range value.</value>
        public RangeValue<double> MaterialSliderCalibrateRangeValue
        {
            get { return _materialSliderCalibrateRangeValue; }
            set
            {
                _materialSliderCalibrateRangeValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [saw carriage direction right left].
        /// </summary>
        /// <value><c>true</c> if [saw carriage direction right left]; otherwise, <c>false</c>.</value>
        public bool SawCarriageDirectionRightLeft { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [calculate statistic data].
        /// </summary>
        /// <value><c>true</c> if [calculate statistic data]; otherwise, <c>false</c>.</value>
        public bool CalculateStatisticData { get; set; }
        /// <summary>
        /// Gets or sets the type of the printer.
        /// </summary>
        /// <value>The type of the printer.</value>
        public string PrinterType
        {
            get { return _printerType; }
            set
            {
                _printerType = value;
            }
        }

        /// <summary>
        /// Gets or sets the com configs.
        /// </summary>
        /// <value>The com configs.</value>
        public CommunicationConfigs CommunicationConfigs
        {
            get { return _comConfigs; }
            set
            {
                _comConfigs = value;
            }
        }

        /// <summary>
        /// Gets or sets the technical data configs.
        /// </summary>
        /// <value>The technical data configs.</value>
        public TechDataConfigs TechDataConfigs
        {
            get { return _techDataConfigs; }
            set
            {
                _techDataConfigs = value;
            }
        }

        /// <summary>
        /// Gets or sets the table configs.
        /// </summary>
        /// <value>The table configs.</value>
        public TableConfigs TableConfigs
        {
            get { return _tableConfigs; }
            set
            {
                _tableConfigs = value;
            }
        }

        /// <summary>
        /// Gets or sets the post process configs.
        /// </summary>
        /// <value>The post process configs.</value>
        public PostProcessConfigs PostProcessConfigs
        {
            get { return _postProcessConfigs; }
            set
            {
                _postProcessConfigs = value;
            }
        }

        /// <summary>
        /// Gets or sets the saw axis configs.
        /// </summary>
        /// <value>The saw axis configs.</value>
        public SawAxisConfigs SawAxisConfigs
        {
            get { return _sawAxisConfigs; }
            set
            {
                _sawAxisConfigs = value;
            }
        }
        /// <summary>
        /// Restores factory values, first in the sub-configs and then in this object's own
        /// properties. PasswordSelType, SawBladeType and CalibrateMass are not assigned here and
        /// keep whatever value they had. If a sub-config's SetDefault throws, the loop stops and
        /// none of the properties below are reset.
        /// </summary>
        public void SetDefault()
        {
            // Each sub-config resets its own values through ISettings.SetDefault; this method does
            // not set anything inside them.
            RegisterConfigs();
            foreach (ISettings config in _configs)
            {
                config.SetDefault();
            }

            Customer = "Mellavio";
            Type = "PS80";
            MachineNr = "0000-00-0000";
            YearBuild = "00-0000";
            ServicePassword = "";
            Passwords = "";
            DemoMode = false;
            // Stored as the enum member's description text rather than the enum value, so
            // comparisons have to use EnumUtil.GetDescription on the same member. This matches the
            // field initializer.
            BrandingType = EnumUtil.GetDescription(Soldetia.Shared.Common.BrandingType.Mellavio);
            TableHeigth = 3200;
            TableWidth = 3250;
            LateralPresserMaximum = 1200;

            // Pfade
            PathMiniOptimizer = "Default";
            // The file name contains a space, so a caller that puts this path on a command line
            // has to quote it. BasePath uses forward slashes while WarehousePath uses a backslash;
            // Windows file APIs accept both.
            PathOptimizer = BasePath+"/sydevan/win cowin.exe";
            PathOptimizerArchive = BasePath + "/archiv";
            // PathOptimizerFormat and PathOptimizerDone are built from PathOptimizerArchive, so
            // the archive line must run first. With the default archive they become BasePath +
            // "/archiv/format" and BasePath + "/archiv/fertig".
            PathOptimizerFormat = PathOptimizerArchive + "/format";
            PathOptimizerDone = PathOptimizerArchive + "/fertig";

            WarehouseStatus = false;
            WarehouseDrive = "c:";
            WarehousePath = @"c:\temp";
            WarehouseFilename = "Lager.dat";

            // Programmauswahl

            SingleCutProgStatus = true;
            StripeProgStatus = true;
            FormatProgStatus = true;
            NutProgStatus = true;
            MiterCutProgStatus = false;
            CutoutsProgStatus = false;
            ManualCuttingPlanStatus = false;
            ManualCuttingPlanExtensionStatus = false;

            OptimizeStatus = false;
            CuttingPlanStatus = false;
            IntelligentStripeStackingStatus = false;

            AutomaticTurnTableStatus = false;
            AutomaticPlanProcess = false;
            ChippingAvailable = false;
            TensionfreeImersionAvailable = false;
            BarcodeScannerAvailable = false;

            CalibrateStatus = false;
            MaintenanceStatus = false;
            CalibrateScoringUnitStatus = false;
            PostformingStatus = false;

            LiftingTableStatus = false;
            LiftingTableAlignmentCrosswise = false;
            RobotFeedStatus = false;
            ManuelFeedStatus = false;
            MultiFeedStatus = false;
            StatisticStatus = false;
            DiagnoseStatus = false;
            TechDatabaseStatus = false;

            VacuumFeedStatus = false;
            // The count defaults to one place even though VacuumFeedStatus defaults to false.
            VacuumFeedPlaceCount = 1;

            SoftkeysConfiguration = "";
            HardwareConfiguration = "";

            SawBladeDeviationActivate = false;
            SawBladeDeviationValue = 0;

            SawBladeJutoutMaximum = 100;
            SawBladeJutoutAxisDistance = 545;
            SawBladeJutoutResolution = 602;

            MaterialSliderMinus = 0;

            BtnAutoTrimming = false;
            TrimmingLimit = 100;
            // Uses the same arguments as the field initializer, so a reset object matches a
            // freshly constructed one. A new instance is assigned, so code that still holds the
            // previous RangeValue keeps the old object.
            MaterialSliderCalibrateRangeValue = new RangeValue<double>(-999.9, 999.9, 36.0);

            LabelPrintStatus = false;

            //cowin
            CoWinReportComponent = "Default";
            CoWinReportRemainderComponent = "Default";
            CoWinReportRemainderStripe = "Default";
            PathCoWin = BasePath + "/sydevan";
            // Built from PathCoWin on the line above, giving BasePath + "/sydevan/data". Placed
            // before that line, it would use the previous PathCoWin value; if that value were
            // null, string concatenation would leave just "/data".
            PathCoWinData = PathCoWin + "/data";
            PathLabelLayout = BasePath + "/etikette";

            MiterCuts = false;
            SawbladeOverhangType = false;
            RotationAxisStickOut = 714;
            RotationAxisStickOutResolution = 187.5;

            ActivateScoring = false;
            InsertRabbet = false;
            AdjacentSide = 378.8;
            RotationDistance = 516;

            CuttingLengthMax = 3200;
            KlemmerLength = 200;
            KlemmerWidth = 90;
            // Klemmer1 to Klemmer7 rise from 80 to 2790, all below the CuttingLengthMax of 3200.
            Klemmer1 = 80;
            Klemmer2 = 290;
            Klemmer3 = 490;
            Klemmer4 = 780;
            Klemmer5 = 1160;
            Klemmer6 = 1980;
            Klemmer7 = 2790;
            // Klemmer8 to Klemmer15 default to 0.
            Klemmer8 = 0;
            Klemmer9 = 0;
            Klemmer10 = 0;
            Klemmer11 = 0;
            Klemmer12 = 0;
            Klemmer13 = 0;
            Klemmer14 = 0;
            Klemmer15 = 0;

            //Sägeaggregat
            SawCurrentRated = 34;
            // The overload value of 45 stays above the rated value of 34.
            SawCurrentOverload = 45;
            // The minimum of 1000 stays below the maximum of 4000.
            SawRevolutionMin = 1000;
            SawRevolutionMax = 4000;
            ForwardSpeed = false;
            // Band 1 runs from 0.2 to 10 and band 2 from 5 to 100, so the two bands overlap
            // between 5 and 10. Each minimum stays below its maximum.
            ForwardSpeedMin1 = 0.2;
            ForwardSpeedMax1 = 10;
            ForwardSpeedMin2 = 5;
            ForwardSpeedMax2 = 100;
            PreassureKlemmer = 0;
            PreassurePress = 0;

            //Nuter
            ScoringRevolutionMin = 1000;
            // The scoring pair uses the same 1000 to 4000 span as the saw revolutions.
            ScoringRevolutionMax = 4000;

            ControllerType = "CP570";
            TensionCutOut = false;

            ActivateAluSaw = false;
            AluSawType = "ALU200";
            AluSawDistance = 238;
            AluSawSlot = 7;
            AluSawCuttingCorrection = 0.2;
            // The minimal value of 0.4 stays below the optimal value of 0.8.
            AluSawCutMinimal = 0.4;
            AluSawCutOptimal = 0.8;
            AluSawStartBanLong = 5000;
            AluSawStartBanShort = 2000;
            AluSawNoCut = true;
            SawCarriageDirectionRightLeft = false;

            CalculateStatisticData = false;

            // Both match their field initializers, so a reset and a fresh construction give the
            // same text.
            PrinterType = EnumUtil.GetDescription(Soldetia.Shared.Common.PrinterType.Thermo);
            SawBladeJutoutType = EnumUtil.GetDescription(Soldetia.Shared.Common.SawBladeJutoutType.WithPawls);
        }
    }

}
