/*
 * Defines the fixed set of string tokens that the library's messaging code uses to name
 * notifications, so that a sender and a receiver can refer to one shared name instead of each
 * typing its own literal. The class holds nothing but public string constants in one region. The
 * early tokens stand alone, several with no matching Get, and most of the rest come in Set and Get
 * pairs, one pair per setting or status. There is no method, shared state or call order here. A
 * token has meaning only through the code that sends it or registers for it, and the two sides of
 * an exchange agree only when both use the same constant.
 */
namespace Soldetia.Shared.WPF.Lib.Messaging
{
    /// <summary>
    /// Being static, the class cannot be instantiated or derived from, and its members are reached
    /// as Notifications.Name. Every member is a const, so the C# compiler copies each value into
    /// each assembly that uses it. Changing a value here therefore reaches another assembly only
    /// after that assembly is rebuilt against this one; until then the two sides hold different
    /// strings.
    /// </summary>
    public static class Notifications
    {
        #region Notifications
        /// <summary>
        /// The tokens from here down to BackPage have no Get partner. ConfirmShutdown, Shutdown and
        /// NotifyShutdown are three different strings, so code that matches one exact value is not
        /// reached when either of the other two is sent. Code that takes part in a shutdown
        /// sequence has to register separately for each of these tokens it needs.
        /// </summary>
        public const string ConfirmShutdown = "ConfirmShutdown";
        /// <summary>
        /// UpdateTechData shares the words TechData with SetTechData, GetTechData,
        /// SetTechDataSelection and SetTechDataSettings further down, but that link exists only in
        /// the names. Compared by value they are unrelated strings.
        /// </summary>
        public const string UpdateTechData = "UpdateTechData";
        public const string ChangeKeyLayout = "ChangeKeyLayout";
        public const string ChangeDefaultStepcut = "ChangeDefaultStepcut";
        /// <summary>
        /// A token fixes no payload type. Whatever object travels with SaveSettings or
        /// LoadSettings, if any, is agreed only between the code that sends it and the code that
        /// reads it, so changing that object's type means changing both ends together.
        /// </summary>
        public const string SaveSettings = "SaveSettings";
        public const string LoadSettings = "LoadSettings";
        public const string Shutdown = "Shutdown";
        public const string NotifyShutdown = "NotifyShutdown";
        /// <summary>
        /// The value keeps the mixed-case Ui. Ordinal comparison, which string == and
        /// string.Equals(string) use by default, would treat a hand-typed "NotifyUIWorkflow" as a
        /// different token, which is one reason to refer to the constant rather than to a literal.
        /// </summary>
        public const string NotifyUiWorkflow = "NotifyUiWorkflow";
        /// <summary>
        /// ResetOutputMessage pairs with SetOutputMessage instead of with a Get token. The two
        /// differ across the whole leading word, so a test such as StartsWith("Set") picks up only
        /// the first of them.
        /// </summary>
        public const string SetOutputMessage = "SetOutputMessage";
        public const string ResetOutputMessage = "ResetOutputMessage";
        /// <summary>
        /// SetCuttingItemsMessage and SetCuttingItemsPanelInfoMessage both begin with
        /// "SetCuttingItems". A StartsWith("SetCuttingItems") test would match both of them, while
        /// exact equality keeps them apart.
        /// </summary>
        public const string SetCuttingItemsMessage = "SetCuttingItemsMessage";
        public const string SetCuttingInfoMessage = "SetCuttingInfoMessage";
        public const string SetCuttingItemsPanelInfoMessage = "SetCuttingItemsPanelInfoMessage";
        /// <summary>
        /// SetPage is a prefix of SetPageHeaderDetail, covering 7 of its 19 characters. Prefix
        /// matching would route SetPageHeaderDetail to a SetPage receiver as well, while
        /// whole-string equality does not.
        /// </summary>
        public const string SetPage = "SetPage";
        public const string SetPageHeaderDetail = "SetPageHeaderDetail";
        /// <summary>
        /// HomePage and BackPage carry neither Set nor Get. Code that groups tokens by that leading
        /// text would place them, like Shutdown and ConfirmShutdown, in neither group.
        /// </summary>
        public const string HomePage = "HomePage";
        public const string BackPage = "BackPage";

        /// <summary>
        /// From here on, most constants come in pairs whose field names differ only in the leading
        /// Set or Get, for example SetIpPort and GetIpPort. Nothing in the language ties a pair
        /// together. Adding a setting therefore means adding both constants by hand with the same
        /// suffix, and both ends of the exchange must agree on the value type carried with them.
        /// </summary>
        public const string SetIpAddress = "SetIpAddress";
        public const string GetIpAddress = "GetIpAddress";
        public const string SetIpPort = "SetIpPort";
        public const string GetIpPort = "GetIpPort";
        /// <summary>
        /// Values have to stay distinct across the whole class. The compiler accepts two constants
        /// holding the same string, and a receiver that matches by value could then not tell the
        /// two notifications apart.
        /// </summary>
        public const string SetConnectionSettings = "SetConnectionSettings";
        public const string GetConnectionSettings = "GetConnectionSettings";
        public const string SetMaintenanceSettings = "SetMaintenanceSettings";
        /// <summary>
        /// SetMaintenanceSettings is unrelated to SetMaintenanceStatus and SetMaintenanceData
        /// further down. Compared by value these are three separate strings despite the shared
        /// word.
        /// </summary>
        public const string GetMaintenanceSettings = "GetMaintenanceSettings";

        /// <summary>
        /// Const strings may be used as switch case labels. If two constants used in the same
        /// switch hold the same value, the compiler rejects the duplicate label, which is one place
        /// where a clash between values would surface.
        /// </summary>
        public const string SetCurrentCultureName = "SetCurrentCultureName";
        public const string GetCurrentCultureName = "GetCurrentCultureName";
        /// <summary>
        /// Index tokens such as this pair only name the setting. Whether the index counts from zero
        /// or from one, and what happens when it falls out of range, is decided by the code that
        /// sends and reads it, not here.
        /// </summary>
        public const string SetListTypeSelectIndex = "SetListTypeSelectIndex";
        public const string GetListTypeSelectIndex = "GetListTypeSelectIndex";

        public const string SetShowErrorMsgType = "SetShowErrorMsgType";
        public const string GetShowErrorMsgType = "GetShowErrorMsgType";

        /// <summary>
        /// The three layout pairs share the shape PlanProcess…Layout and differ only in the middle
        /// word: Overview, Detail, Vacuum. No single token covers all layouts, so a fourth layout
        /// needs a pair of its own.
        /// </summary>
        public const string SetPlanProcessOverviewLayout = "SetPlanProcessOverviewLayout";
        public const string GetPlanProcessOverviewLayout = "GetPlanProcessOverviewLayout";
        public const string SetPlanProcessDetailLayout = "SetPlanProcessDetailLayout";
        public const string GetPlanProcessDetailLayout = "GetPlanProcessDetailLayout";
        public const string SetPlanProcessVacuumLayout = "SetPlanProcessVacuumLayout";
        public const string GetPlanProcessVacuumLayout = "GetPlanProcessVacuumLayout";

        /// <summary>
        /// The longest run of pairs starts here. From SetDemoMode to
        /// GetCutoutsProgSawbladeCorrection, each Set line is directly followed by its Get line,
        /// which makes an unpaired constant easy to spot.
        /// </summary>
        public const string SetDemoMode = "SetDemoMode";
        public const string GetDemoMode = "GetDemoMode";
        public const string SetBackupPath = "SetBackupPath";
        public const string GetBackupPath = "GetBackupPath";
        public const string SetValidConfiguration = "SetValidConfiguration";
        public const string GetValidConfiguration = "GetValidConfiguration";
        /// <summary>
        /// These sawblade pairs are separate from SetCutoutsProgSawbladeDiameter further down and
        /// from the SawBlade tokens such as GetSawBladeType. Under ordinal comparison, "Sawblade"
        /// and "SawBlade" are different text, so a search or match on one spelling misses the
        /// other.
        /// </summary>
        public const string SetSawbladeWidth = "SetSawbladeWidth";
        public const string GetSawbladeWidth = "GetSawbladeWidth";
        public const string SetSawbladeOverhang = "SetSawbladeOverhang";
        public const string GetSawbladeOverhang = "GetSawbladeOverhang";
        public const string SetSawbladeDiameter = "SetSawbladeDiameter";
        public const string GetSawbladeDiameter = "GetSawbladeDiameter";
        public const string SetSawbladeHeight = "SetSawbladeHeight";
        public const string GetSawbladeHeight = "GetSawbladeHeight";
        /// <summary>
        /// Measures such as these travel as payloads whose unit is not fixed here.
        /// SetUnitIsMillimeter and SetMeasureUnit are separate tokens, and nothing in this class
        /// converts a value when the unit setting changes.
        /// </summary>
        public const string SetGaugeCorrection = "SetGaugeCorrection";
        public const string GetGaugeCorrection = "GetGaugeCorrection";
        public const string SetTrimMeasure = "SetTrimMeasure";
        public const string GetTrimMeasure = "GetTrimMeasure";
        public const string SetZeroPointOffset = "SetZeroPointOffset";
        public const string GetZeroPointOffset = "GetZeroPointOffset";
        /// <summary>
        /// The lower and upper limits are separate tokens, so nothing here keeps the lower value
        /// below the upper. Any rule about that range has to live in the code that handles the two
        /// notifications.
        /// </summary>
        public const string SetLowerCriticalMass = "SetLowerCriticalMass";
        public const string GetLowerCriticalMass = "GetLowerCriticalMass";
        public const string SetUpperCriticalMass = "SetUpperCriticalMass";
        public const string GetUpperCriticalMass = "GetUpperCriticalMass";
        /// <summary>
        /// The two plate-count pairs differ only in their ending, SideBySide versus OverEachOther.
        /// They are independent settings with no combined token.
        /// </summary>
        public const string SetNumberPlatesSideBySide = "SetNumberPlatesSideBySide";
        public const string GetNumberPlatesSideBySide = "GetNumberPlatesSideBySide";
        public const string SetNumberPlatesOverEachOther = "SetNumberPlatesOverEachOther";
        public const string GetNumberPlatesOverEachOther = "GetNumberPlatesOverEachOther";
        /// <summary>
        /// SetPlanIndex is a different string from SetPlanCopyEnable and from the PlanProcess
        /// tokens. A receiver registered on SetPlanIndex is not reached by those, even though all
        /// of them begin with SetPlan.
        /// </summary>
        public const string SetPlanIndex = "SetPlanIndex";
        public const string GetPlanIndex = "GetPlanIndex";
        public const string SetTensionCutOut = "SetTensionCutOut";
        public const string GetTensionCutOut = "GetTensionCutOut";
        public const string SetCuttingHeightController = "SetCuttingHeightController";
        public const string GetCuttingHeightController = "GetCuttingHeightController";
        public const string SetUnitIsMillimeter = "SetUnitIsMillimeter";
        public const string GetUnitIsMillimeter = "GetUnitIsMillimeter";
        public const string SetCutPlansSetZeroPoint = "SetCutPlansSetZeroPoint";
        public const string GetCutPlansSetZeroPoint = "GetCutPlansSetZeroPoint";
        public const string SetCutPlansRemainingPieceBack = "SetCutPlansRemainingPieceBack";
        public const string GetCutPlansRemainingPieceBack = "GetCutPlansRemainingPieceBack";
        /// <summary>
        /// SetNotConfirm and GetNotConfirm hold the setting's name, not its value. Whatever true or
        /// false meaning the receiver gives them comes from the payload sent with the token.
        /// </summary>
        public const string SetNotConfirm = "SetNotConfirm";
        public const string GetNotConfirm = "GetNotConfirm";
        public const string SetPrinterEnable = "SetPrinterEnable";
        public const string GetPrinterEnable = "GetPrinterEnable";
        public const string SetPrintingTest = "SetPrintingTest";
        public const string GetPrintingTest = "GetPrintingTest";
        public const string SetOptimizerEnable = "SetOptimizerEnable";
        public const string GetOptimizerEnable = "GetOptimizerEnable";
        /// <summary>
        /// The strip and crosshead processing-order pairs are parallel but separate. Changing one
        /// sends nothing about the other.
        /// </summary>
        public const string SetOrderOfStripProcessing = "SetOrderOfStripProcessing";
        public const string GetOrderOfStripProcessing = "GetOrderOfStripProcessing";
        public const string SetOrderOfCrossheadProcessing = "SetOrderOfCrossheadProcessing";
        public const string GetOrderOfCrossheadProcessing = "GetOrderOfCrossheadProcessing";
        /// <summary>
        /// SetPlanProcessFilePathName begins with the same 18 characters, "SetPlanProcessFile", as
        /// the five folder tokens and the delimiter token further down. A StartsWith test on that
        /// text would therefore catch seven Set tokens, not one.
        /// </summary>
        public const string SetPlanProcessFilePathName = "SetPlanProcessFilePathName";
        public const string GetPlanProcessFilePathName = "GetPlanProcessFilePathName";
        public const string SetSelectedComponentInfo = "SetSelectedComponentInfo";
        public const string GetSelectedComponentInfo = "GetSelectedComponentInfo";
        public const string SetAbsoluteMeasure = "SetAbsoluteMeasure";
        public const string GetAbsoluteMeasure = "GetAbsoluteMeasure";
        public const string SetSingleCutMeasureValue = "SetSingleCutMeasureValue";
        public const string GetSingleCutMeasureValue = "GetSingleCutMeasureValue";

        /// <summary>
        /// The LeftOver pairs here name settings. SetLeftOverReadyClr and SetLeftOverErrorClr at
        /// the end of the class share the word LeftOver but sit among the colour tokens and are
        /// separate values.
        /// </summary>
        public const string SetLeftOverInFront = "SetLeftOverInFront";
        public const string GetLeftOverInFront = "GetLeftOverInFront";     
        public const string SetLeftOverMeasureValue = "SetLeftOverMeasureValue";
        public const string GetLeftOverMeasureValue = "GetLeftOverMeasureValue";     
        /// <summary>
        /// The pairs from here to GetScoringUnitInfoFilePathName all end in FilePathName. These
        /// tokens name which path is meant; the path itself travels as whatever payload the sending
        /// code attaches.
        /// </summary>
        public const string SetStripProgListFilePathName = "SetStripProgListFilePathName";
        public const string GetStripProgListFilePathName = "GetStripProgListFilePathName";
        public const string SetRabbetProgListFilePathName = "SetRabbetProgListFilePathName";
        public const string GetRabbetProgListFilePathName = "GetRabbetProgListFilePathName";
        public const string SetOptimizeFilePathName = "SetOptimizeFilePathName";
        public const string GetOptimizeFilePathName = "GetOptimizeFilePathName";
        public const string SetLabelPrinterListFilePathName = "SetLabelPrinterListFilePathName";
        public const string GetLabelPrinterListFilePathName = "GetLabelPrinterListFilePathName";
        public const string SetRemainderLabelFilePathName = "SetRemainderLabelFilePathName";
        public const string GetRemainderLabelFilePathName = "GetRemainderLabelFilePathName";
        /// <summary>
        /// Single, Strip, Rabbet, Format and PlanProcess each get their own
        /// ProgSettingsLabelFilePathName pair, and Cutouts has one further down. A search by that
        /// suffix finds six pairs, each a distinct string.
        /// </summary>
        public const string SetSingleProgSettingsLabelFilePathName = "SetSingleProgSettingsLabelFilePathName";
        public const string GetSingleProgSettingsLabelFilePathName = "GetSingleProgSettingsLabelFilePathName";
        public const string SetStripProgSettingsLabelFilePathName = "SetStripProgSettingsLabelFilePathName";
        public const string GetStripProgSettingsLabelFilePathName = "GetStripProgSettingsLabelFilePathName";
        public const string SetRabbetProgSettingsLabelFilePathName = "SetRabbetProgSettingsLabelFilePathName";
        public const string GetRabbetProgSettingsLabelFilePathName = "GetRabbetProgSettingsLabelFilePathName";
        public const string SetFormatProgSettingsLabelFilePathName = "SetFormatProgSettingsLabelFilePathName";
        public const string GetFormatProgSettingsLabelFilePathName = "GetFormatProgSettingsLabelFilePathName"; 
        public const string SetPlanProcessProgSettingsLabelFilePathName = "SetPlanProcessProgSettingsLabelFilePathName";
        public const string GetPlanProcessProgSettingsLabelFilePathName = "GetPlanProcessProgSettingsLabelFilePathName";       
        public const string SetScoringUnitInfoFilePathName = "SetScoringUnitInfoFilePathName";
        public const string GetScoringUnitInfoFilePathName = "GetScoringUnitInfoFilePathName";
        public const string SetShowSizer = "SetShowSizer";
        public const string GetShowSizer = "GetShowSizer";
        /// <summary>
        /// SetLabelPrintCount and the later SetLabelPrintTime and SetLabelPrintStatus use
        /// "LabelPrint", while this pair and SetLabelPrinterOptionSettings use "LabelPrinter". A
        /// text search for "LabelPrinter" misses the first group.
        /// </summary>
        public const string SetLabelPrinterSettings = "SetLabelPrinterSettings";
        public const string GetLabelPrinterSettings = "GetLabelPrinterSettings";       
        public const string SetLabelPrintCount = "SetLabelPrintCount";
        public const string GetLabelPrintCount = "GetLabelPrintCount";
        public const string SetLabelPrinterOptionSettings = "SetLabelPrinterOptionSettings";
        public const string GetLabelPrinterOptionSettings = "GetLabelPrinterOptionSettings";
        /// <summary>
        /// SetPrinterFilePathName, SetPrinterEnable and SetPrinterType are three unrelated tokens.
        /// A receiver for one is not reached by a message sent under another.
        /// </summary>
        public const string SetPrinterFilePathName = "SetPrinterFilePathName";
        public const string GetPrinterFilePathName = "GetPrinterFilePathName";
        public const string SetMeasureUnit = "SetMeasureUnit";
        public const string GetMeasureUnit = "GetMeasureUnit";
        /// <summary>
        /// SetScoringDepth stands apart from the other Scoring tokens: ActivateScoring,
        /// ScoringRevolutionMin and Max, and CalibrateScoringUnitStatus. Each is its own string
        /// with its own pair.
        /// </summary>
        public const string SetScoringDepth = "SetScoringDepth";
        public const string GetScoringDepth = "GetScoringDepth";
        public const string SetCuttingOverlap = "SetCuttingOverlap";
        public const string GetCuttingOverlap = "GetCuttingOverlap";      
        /// <summary>
        /// The FormatProg pairs from here to GetFormatProgIsLengthSelected all start with
        /// "SetFormatProg" or "GetFormatProg". SetFormatProgSettingsLabelFilePathName above shares
        /// that prefix too, so prefix matching would include it.
        /// </summary>
        public const string SetFormatProgListFilePathName = "SetFormatProgListFilePathName";
        public const string GetFormatProgListFilePathName = "GetFormatProgListFilePathName";
        public const string SetFormatProgSettingsFilePathName = "SetFormatProgSettingsFilePathName";
        public const string GetFormatProgSettingsFilePathName = "GetFormatProgSettingsFilePathName";    
        public const string SetFormatProgManuelInput = "SetFormatProgManuelInput";
        public const string GetFormatProgManuelInput = "GetFormatProgManuelInput";
        public const string SetFormatProgVeneerLengthPosition = "SetFormatProgVeneerLengthPosition";
        public const string GetFormatProgVeneerLengthPosition = "GetFormatProgVeneerLengthPosition";   
        public const string SetFormatProgVeneerWidthPosition = "SetFormatProgVeneerWidthPosition";
        public const string GetFormatProgVeneerWidthPosition = "GetFormatProgVeneerWidthPosition";
        /// <summary>
        /// SetFormatProgIsLengthSelected and SetCutoutsProgIsLengthSelected are separate tokens. A
        /// change sent for one program is not seen by a receiver that matches the other.
        /// </summary>
        public const string SetFormatProgIsLengthSelected = "SetFormatProgIsLengthSelected";
        public const string GetFormatProgIsLengthSelected = "GetFormatProgIsLengthSelected";
        /// <summary>
        /// The Cutouts pairs run to GetCutoutsProgSawbladeCorrection. GetCutoutsProgStatus, much
        /// further down, belongs to the status block and keeps the same "Cutouts" spelling.
        /// </summary>
        public const string SetCutoutsProgSettingsFilePathName = "SetCutoutsProgSettingsFilePathName";
        public const string GetCutoutsProgSettingsFilePathName = "GetCutoutsProgSettingsFilePathName";
        public const string SetCutoutsProgIsLengthSelected = "SetCutoutsProgIsLengthSelected";
        public const string GetCutoutsProgIsLengthSelected = "GetCutoutsProgIsLengthSelected"; 
        public const string SetCutoutsProgSettingsLabelFilePathName = "SetCutoutsProgSettingsLabelFilePathName";
        public const string GetCutoutsProgSettingsLabelFilePathName = "GetCutoutsProgSettingsLabelFilePathName";
        public const string SetCutoutsProgSawbladeDiameter = "SetCutoutsProgSawbladeDiameter";
        public const string GetCutoutsProgSawbladeDiameter = "GetCutoutsProgSawbladeDiameter";      
        public const string SetCutoutsProgSawbladeCorrection = "SetCutoutsProgSawbladeCorrection";
        public const string GetCutoutsProgSawbladeCorrection = "GetCutoutsProgSawbladeCorrection";

        /// <summary>
        /// In this pair and the next, Get is declared before Set, while the next few pairs go back
        /// to Set first. Declaration order has no effect on const values or on how they compare.
        /// </summary>
        public const string GetConfigBtnIndex = "GetConfigBtnIndex";
        public const string SetConfigBtnIndex = "SetConfigBtnIndex";

        public const string GetAutomaticJumpToNextPlan = "GetAutomaticJumpToNextPlan";
        public const string SetAutomaticJumpToNextPlan = "SetAutomaticJumpToNextPlan";
        /// <summary>
        /// The three "From…PlansBool" pairs are independent strings. Nothing here makes them
        /// exclusive of one another; if only one may be true at a time, that rule belongs to the
        /// code that sets them.
        /// </summary>
        public const string SetFromManualCuttingPlansBool = "SetFromManualCuttingPlansBool";
        public const string GetFromManualCuttingPlansBool = "GetFromManualCuttingPlansBool";
        public const string SetFromSydevanPlansBool = "SetFromSydevanPlansBool";
        public const string GetFromSydevanPlansBool = "GetFromSydevanPlansBool";
        public const string SetSydevanFilePathName = "SetSydevanFilePathName";
        public const string GetSydevanFilePathName = "GetSydevanFilePathName";
        public const string SetFromTransferPlansBool = "SetFromTransferPlansBool";
        public const string GetFromTransferPlansBool = "GetFromTransferPlansBool";
        public const string SetTransferFilePathName = "SetTransferFilePathName";
        public const string GetTransferFilePathName = "GetTransferFilePathName";
        /// <summary>
        /// The five folder pairs (Original, Working, Finished, Transfer, Scanner) and the delimiter
        /// pair each name one setting. No token here ties them to a common root folder.
        /// </summary>
        public const string SetPlanProcessFileOriginalFolder = "SetPlanProcessFileOriginalFolder";
        public const string GetPlanProcessFileOriginalFolder = "GetPlanProcessFileOriginalFolder";
        public const string SetPlanProcessFileWorkingFolder = "SetPlanProcessFileWorkingFolder";
        public const string GetPlanProcessFileWorkingFolder = "GetPlanProcessFileWorkingFolder";
        public const string SetPlanProcessFileFinishedFolder = "SetPlanProcessFileFinishedFolder";
        public const string GetPlanProcessFileFinishedFolder = "GetPlanProcessFileFinishedFolder";
        public const string SetPlanProcessFileTransferFolder = "SetPlanProcessFileTransferFolder";
        public const string GetPlanProcessFileTransferFolder = "GetPlanProcessFileTransferFolder";
        public const string SetPlanProcessFileScannerFolder = "SetPlanProcessFileScannerFolder";
        public const string GetPlanProcessFileScannerFolder = "GetPlanProcessFileScannerFolder";
        public const string SetPlanProcessFileDelimiter = "SetPlanProcessFileDelimiter";
        public const string GetPlanProcessFileDelimiter = "GetPlanProcessFileDelimiter";
        /// <summary>
        /// SetCurrentMaterial and SetCurrentPostforming share the "SetCurrent" shape and share it
        /// with SetCurrentCultureName above. They are three unrelated values.
        /// </summary>
        public const string SetCurrentMaterial = "SetCurrentMaterial";
        public const string GetCurrentMaterial = "GetCurrentMaterial";
        public const string SetTechDataSelection = "SetTechDataSelection";
        public const string GetTechDataSelection = "GetTechDataSelection";
        public const string SetTechDataSettings = "SetTechDataSettings";
        public const string GetTechDataSettings = "GetTechDataSettings";
        public const string SetMiterCutSettings = "SetMiterCutSettings";
        public const string GetMiterCutSettings = "GetMiterCutSettings";
        public const string SetFeedSettings = "SetFeedSettings";
        public const string GetFeedSettings = "GetFeedSettings";
        /// <summary>
        /// The Postforming data pairs are distinct from GetPostformingStatus further down. A
        /// receiver for the status token is not reached by these.
        /// </summary>
        public const string SetCurrentPostforming = "SetCurrentPostforming";
        public const string GetCurrentPostforming = "GetCurrentPostforming";
        public const string SetPostformingDataSelection = "SetPostformingDataSelection";
        public const string GetPostformingDataSelection = "GetPostformingDataSelection";
        public const string SetPostformingDataSettings = "SetPostformingDataSettings";
        public const string GetPostformingDataSettings = "GetPostformingDataSettings";
        public const string SetPlanCopyEnable = "SetPlanCopyEnable";
        public const string GetPlanCopyEnable = "GetPlanCopyEnable";
        public const string SetDefaultValuesLoaded = "SetDefaultValuesLoaded";
        public const string GetDefaultValuesLoaded = "GetDefaultValuesLoaded";
        /// <summary>
        /// "AutoTurnTable" here and "AutomaticTurnTable" in GetAutomaticTurnTableStatus are
        /// different text. A search for one spelling does not find the other.
        /// </summary>
        public const string SetMinimumWidthForAutoTurnTable = "SetMinimumWidthForAutoTurnTable";
        public const string GetMinimumWidthForAutoTurnTable = "GetMinimumWidthForAutoTurnTable";

        /// <summary>
        /// SetFeedDataSettings differs from SetFeedSettings above only by the word Data, and the
        /// two are separate tokens. A receiver for one is not reached by the other.
        /// </summary>
        public const string SetFeedDataSettings = "SetFeedDataSettings";
        public const string GetFeedDataSettings = "GetFeedDataSettings";
        public const string SetWasteFlapWidth = "SetWasteFlapWidth";
        public const string GetWasteFlapWidth = "GetWasteFlapWidth";
        public const string SetWasteShreddingActive = "SetWasteShreddingActive";
        public const string GetWasteShreddingActive = "GetWasteShreddingActive";
        public const string SetLabelPrintTime = "SetLabelPrintTime";
        public const string GetLabelPrintTime = "GetLablePrintTime";
        public const string SetForceTrimming = "SetForceTrimming";
        public const string GetForceTrimming = "GetForceTrimming";
        /// <summary>
        /// SetToasterDelay names a delay setting only. Its unit and valid range are not fixed here
        /// and come from the code that handles it.
        /// </summary>
        public const string SetToasterDelay = "SetToasterDelay";
        public const string GetToasterDelay = "GetToasterDelay";
        public const string SetDestackingConveyorWidth = "SetDestackingConveyorWidth";
        public const string GetDestackingConveyorWidth = "GetDestackingConveyorWidth";
        /// <summary>
        /// SetResetTechDataToManual carries both Set and Reset in its name. This sets it apart from
        /// ResetOutputMessage and ResetStatisticData, which have no Set or Get form at all.
        /// </summary>
        public const string SetResetTechDataToManual = "SetResetTechDataToManual";
        public const string GetResetTechDataToManual = "GetResetTechDataToManual";

        /// <summary>
        /// From here through GetCalculateStatisticData, each Get is declared before its Set, the
        /// reverse of most lines above. These constants are only names; nothing in this class
        /// stores the settings they refer to.
        /// </summary>
        public const string GetCommonCustomer = "GetCommonCustomer";
        public const string SetCommonCustomer = "SetCommonCustomer";
        public const string GetCommonType = "GetCommonType";
        public const string SetCommonType = "SetCommonType";
        public const string GetCommonMachineNr = "GetCommonMachineNr";
        public const string SetCommonMachineNr = "SetCommonMachineNr";
        public const string GetCommonYearBuild = "GetCommonYearBuild";
        public const string SetCommonYearBuild = "SetCommonYearBuild";
        public const string GetServicePassword = "GetServicePassword";
        public const string SetServicePassword = "SetServicePassword";
        public const string GetBrandingType = "GetBrandingType";
        public const string SetBrandingType = "SetBrandingType";
        public const string GetPasswordSelType = "GetPasswordSelType";
        public const string SetPasswordSelType = "SetPasswordSelType";
        /// <summary>
        /// GetTableHeigth and GetTableWidth begin with the same "GetTable" as GetTableData and the
        /// later table colour tokens. Only whole-string equality separates them.
        /// </summary>
        public const string GetTableHeigth = "GetTableHeigth";
        public const string SetTableHeigth = "SetTableHeigth";
        public const string GetTableWidth = "GetTableWidth";
        public const string SetTableWidth = "SetTableWidth";
        public const string GetLateralPresserMaximum = "GetLateralPresserMaximum";
        public const string SetLateralPresserMaximum = "SetLateralPresserMaximum";
        /// <summary>
        /// GetSawAxisData and GetSawAxisDataSettings further down differ only by the trailing word
        /// Settings. A StartsWith("GetSawAxisData") test would match both.
        /// </summary>
        public const string GetCommunication = "GetCommunication";
        public const string SetCommunication = "SetCommunication";
        public const string GetTechData = "GetTechData";
        public const string SetTechData = "SetTechData";
        public const string GetTableData = "GetTableData";
        public const string SetTableData = "SetTableData";
        public const string GetPostProcess = "GetPostProcess";
        public const string SetPostProcess = "SetPostProcess";
        public const string GetSawAxisData = "GetSawAxisData";
        public const string SetSawAxisData = "SetSawAxisData";
        /// <summary>
        /// The trimming-related names are spread over separate pairs: BtnAutoTrimming,
        /// ForceTrimming, TrimmingLimit, TrimAfterCut and TrimMeasure. No token changes more than
        /// one of them.
        /// </summary>
        public const string GetBtnAutoTrimming = "GetBtnAutoTrimming";
        public const string SetBtnAutoTrimming = "SetBtnAutoTrimming";
        /// <summary>
        /// These path tokens put "Path" first, unlike the earlier ones that end in "FilePathName".
        /// A search by either pattern alone misses the other group.
        /// </summary>
        public const string GetPathMiniOptimizer = "GetPathMiniOptimizer";
        public const string SetPathMiniOptimizer = "SetPathMiniOptimizer";
        public const string GetPathOptimizer = "GetPathOptimizer";
        public const string SetPathOptimizer = "SetPathOptimizer";
        public const string GetPathOptimizerArchive = "GetPathOptimizerArchive";
        public const string SetPathOptimizerArchive = "SetPathOptimizerArchive";
        public const string GetPathOptimizerFormat = "GetPathOptimizerFormat";
        public const string SetPathOptimizerFormat = "SetPathOptimizerFormat";
        public const string GetPathOptimizerDone = "GetPathOptimizerDone";
        public const string SetPathOptimizerDone = "SetPathOptimizerDone";
        public const string GetPathCoWin = "GetPathCoWin";
        public const string SetPathCoWin = "SetPathCoWin";
        public const string GetPathCoWinData = "GetPathCoWinData";
        public const string SetPathCoWinData = "SetPathCoWinData";
        public const string GetPathLabelLayout = "GetPathLabelLayout";
        public const string SetPathLabelLayout = "SetPathLabelLayout";
        /// <summary>
        /// The warehouse tokens write "Filename" with a lower-case n, while the earlier tokens use
        /// "FilePathName". As strings these spellings never collide, but a case-sensitive text
        /// search for one does not find the other.
        /// </summary>
        public const string GetWarehouseStatus = "GetWarehouseStatus";
        public const string SetWarehouseStatus = "SetWarehouseStatus";
        public const string GetWarehouseDrive = "GetWarehouseDrive";
        public const string SetWarehouseDrive = "SetWarehouseDrive";
        public const string GetWarehousePath = "GetWarehousePath";
        public const string SetWarehousePath = "SetWarehousePath";
        public const string GetWarehouseFilename = "GetWarehouseFilename";
        public const string SetWarehouseFilename = "SetWarehouseFilename";
        /// <summary>
        /// The status pairs from SingleCutProg to CuttingPlan follow the shape Get or Set, plus a
        /// name, plus Status. GetStripeProgStatus uses "Stripe" while SetStripProgListFilePathName
        /// uses "Strip", so the two families share no prefix.
        /// </summary>
        public const string GetSingleCutProgStatus = "GetSingleCutProgStatus";
        public const string SetSingleCutProgStatus = "SetSingleCutProgStatus";
        public const string GetStripeProgStatus = "GetStripeProgStatus";
        public const string SetStripeProgStatus = "SetStripeProgStatus";
        public const string GetFormatProgStatus = "GetFormatProgStatus";
        public const string SetFormatProgStatus = "SetFormatProgStatus";
        public const string GetNutProgStatus = "GetNutProgStatus";
        public const string SetNutProgStatus = "SetNutProgStatus";
        public const string GetMiterCutProgStatus = "GetMiterCutProgStatus";
        public const string SetMiterCutProgStatus = "SetMiterCutProgStatus";
        public const string GetCutoutsProgStatus = "GetCutoutsProgStatus";
        public const string SetCutoutsProgStatus = "SetCutoutsProgStatus";
        public const string GetManualCuttingPlanStatus = "GetManualCuttingPlanStatus";
        public const string SetManualCuttingPlanStatus = "SetManualCuttingPlanStatus";
        public const string GetManualCuttingPlanExtensionStatus = "GetManualCuttingPlanExtensionStatus";
        public const string SetManualCuttingPlanExtensionStatus = "SetManualCuttingPlanExtensionStatus";
        public const string GetOptimizeStatus = "GetOptimizeStatus";
        public const string SetOptimizeStatus = "SetOptimizeStatus";
        public const string GetCuttingPlanStatus = "GetCuttingPlanStatus";
        public const string SetCuttingPlanStatus = "SetCuttingPlanStatus";
        /// <summary>
        /// IntelligentStripeStacking and the later StripeStacking pair are separate tokens. The
        /// longer name contains the shorter one, which a Contains test would treat as a match.
        /// </summary>
        public const string GetIntelligentStripeStackingStatus = "GetIntelligentStripeStackingStatus";
        public const string SetIntelligentStripeStackingStatus = "SetIntelligentStripeStackingStatus";
        public const string GetAutomaticTurnTableStatus = "GetAutomaticTurnTableStatus";
        public const string SetAutomaticTurnTableStatus = "SetAutomaticTurnTableStatus";
        public const string GetAutomaticPlanProcess = "GetAutomaticPlanProcess";
        public const string SetAutomaticPlanProcess = "SetAutomaticPlanProcess";
        /// <summary>
        /// GetChippingAvailable and GetChippingEnabled further down are independent pairs. Nothing
        /// here keeps one in step with the other.
        /// </summary>
        public const string GetChippingAvailable = "GetChippingAvailable";
        public const string SetChippingAvailable = "SetChippingAvailable";
        public const string GetBarcodeScannerAvailable = "GetBarcodeScannerAvailable";
        public const string SetBarcodeScannerAvailable = "SetBarcodeScannerAvailable";
        /// <summary>
        /// Tensionfree appears in several unrelated pairs: TensionfreeImersion,
        /// EdgeForTensionfreeImersion, MaxRestTensionfree and TensionfreeType. GetTensionCutOut
        /// above uses "Tension" alone and is yet another value.
        /// </summary>
        public const string GetTensionfreeImersion = "GetTensionfreeImersion";
        public const string SetTensionfreeImersion = "SetTensionfreeImersion";
        public const string GetEdgeForTensionfreeImersion = "GetEdgeForTensionfreeImersion";
        public const string SetEdgeForTensionfreeImersion = "SetEdgeForTensionfreeImersion";
        public const string GetLabelPrintStatus = "GetLabelPrintStatus";
        public const string SetLabelPrintStatus = "SetLabelPrintStatus";
        public const string GetPrinterType = "GetPrinterType";
        public const string SetPrinterType = "SetPrinterType";
        /// <summary>
        /// The SawBladeJutout pairs (Type, AxisDistance, Resolution, and Maximum further down)
        /// share a prefix and nothing more. Each value is sent and stored on its own.
        /// </summary>
        public const string GetSawBladeJutoutType = "GetSawBladeJutoutType";
        public const string SetSawBladeJutoutType = "SetSawBladeJutoutType";
        public const string GetSawBladeType = "GetSawBladeType";
        public const string SetSawBladeType = "SetSawBladeType";
        public const string GetSawBladeJutoutAxisDistance = "GetSawBladeJutoutAxisDistance";
        public const string SetSawBladeJutoutAxisDistance = "SetSawBladeJutoutAxisDistance";
        public const string GetSawBladeJutoutResolution = "GetSawBladeJutoutResolution";
        public const string SetSawBladeJutoutResolution = "SetSawBladeJutoutResolution";
        /// <summary>
        /// CalibrateStatus and CalibrateScoringUnitStatus differ by the inserted words ScoringUnit.
        /// GetCalibrateMass, GetLiftingTableCalibrateMass and GetMaterialSliderCalibrateRangeValue
        /// are further separate calibration tokens.
        /// </summary>
        public const string GetCalibrateStatus = "GetCalibrateStatus";
        public const string SetCalibrateStatus = "SetCalibrateStatus";
        public const string GetCalibrateScoringUnitStatus = "GetCalibrateScoringUnitStatus";
        public const string SetCalibrateScoringUnitStatus = "SetCalibrateScoringUnitStatus";
        public const string GetPostformingStatus = "GetPostformingStatus";
        public const string SetPostformingStatus = "SetPostformingStatus";
        public const string GetMaintenanceStatus = "GetMaintenanceStatus";
        public const string SetMaintenanceStatus = "SetMaintenanceStatus";
        public const string GetLiftingTableStatus = "GetLiftingTableStatus";
        public const string SetLiftingTableStatus = "SetLiftingTableStatus";
        public const string GetLiftingTableAlignmentCrosswise = "GetLiftingTableAlignmentCrosswise";
        public const string SetLiftingTableAlignmentCrosswise = "SetLiftingTableAlignmentCrosswise";
        public const string GetStatisticStatus = "GetStatisticStatus";
        public const string SetStatisticStatus = "SetStatisticStatus";
        public const string GetDiagnoseStatus = "GetDiagnoseStatus";
        public const string SetDiagnoseStatus = "SetDiagnoseStatus";
        public const string GetTechDatabaseStatus = "GetTechDatabaseStatus";
        public const string SetTechDatabaseStatus = "SetTechDatabaseStatus";
        /// <summary>
        /// Vacuum, Robot, Manuel and Multi each have their own FeedStatus pair, as the names stand.
        /// GetVacuumFeedPlaceCount is a count setting next to them, not a status.
        /// </summary>
        public const string GetVacuumFeedStatus = "GetVacuumFeedStatus";
        public const string SetVacuumFeedStatus = "SetVacuumFeedStatus";
        public const string GetVacuumFeedPlaceCount = "GetVacuumFeedPlaceCount";
        public const string SetVacuumFeedPlaceCount = "SetVacuumFeedPlaceCount";
        public const string GetRobotFeedStatus = "GetRobotFeedStatus";
        public const string SetRobotFeedStatus = "SetRobotFeedStatus";
        public const string GetManuelFeedStatus = "GetManuelFeedStatus"; 
        public const string SetManuelFeedStatus = "SetManuelFeedStatus"; 
        public const string GetMultiFeedStatus = "GetMultiFeedStatus";
        public const string SetMultiFeedStatus = "SetMultiFeedStatus";
        /// <summary>
        /// GetSoftkeysConfiguration and GetHardwareConfiguration are unrelated to
        /// SetValidConfiguration above. All three end in Configuration but compare as different
        /// strings.
        /// </summary>
        public const string GetSoftkeysConfiguration = "GetSoftkeysConfiguration";
        public const string SetSoftkeysConfiguration = "SetSoftkeysConfiguration";
        public const string GetHardwareConfiguration = "GetHardwareConfiguration";
        public const string SetHardwareConfiguration = "SetHardwareConfiguration";
        /// <summary>
        /// GetMiterCuts, GetMiterCutSettings and GetMiterCutProgStatus are three tokens.
        /// "GetMiterCut" is a prefix of all three, so only exact equality tells them apart.
        /// </summary>
        public const string GetMiterCuts = "GetMiterCuts";
        public const string SetMiterCuts = "SetMiterCuts";
        /// <summary>
        /// "GetSawbladeOverhang" from the earlier block is a prefix of "GetSawbladeOverhangType",
        /// so StartsWith matching on the shorter token would also catch this one.
        /// </summary>
        public const string GetSawbladeOverhangType = "GetSawbladeOverhangType";
        public const string SetSawbladeOverhangType = "SetSawbladeOverhangType";
        /// <summary>
        /// The stick-out pair and its resolution pair differ only by the trailing word Resolution.
        /// GetRotationDistance below is a separate setting.
        /// </summary>
        public const string GetRotationAxisStickOut = "GetRotationAxisStickOut";
        public const string SetRotationAxisStickOut = "SetRotationAxisStickOut";
        public const string GetRotationAxisStickOutResolution = "GetRotationAxisStickOutResolution";
        public const string SetRotationAxisStickOutResolution = "SetRotationAxisStickOutResolution";
        public const string GetActivateScoring = "GetActivateScoring";
        public const string SetActivateScoring = "SetActivateScoring";
        public const string GetAdjacentSide = "GetAdjacentSide";
        public const string SetAdjacentSide = "SetAdjacentSide";
        public const string GetCalibrateMass = "GetCalibrateMass";
        public const string SetCalibrateMass = "SetCalibrateMass";
        public const string GetRotationDistance = "GetRotationDistance";
        public const string SetRotationDistance = "SetRotationDistance";
        public const string GetInsertRabbet = "GetInsertRabbet";
        public const string SetInsertRabbet = "SetInsertRabbet";
        public const string GetCoWinReportComponent = "GetCoWinReportComponent";
        public const string SetCoWinReportComponent = "SetCoWinReportComponent";
        public const string GetCoWinReportRemainderComponent = "GetCoWinReportRemainderComponent";
        public const string SetCoWinReportRemainderComponent = "SetCoWinReportRemainderComponent";
        public const string GetCoWinReportRemainderStripe = "GetCoWinReportRemainderStripe";
        public const string SetCoWinReportRemainderStripe = "SetCoWinReportRemainderStripe";
        public const string GetTrimmingLimit = "GetTrimmingLimit";
        public const string SetTrimmingLimit = "SetTrimmingLimit";
        /// <summary>
        /// The deviation activate and value pairs are split by SetSawCarriageDirectionRightLeft.
        /// They are still two separate pairs, and nothing here requires the value to be sent before
        /// or after the activate flag.
        /// </summary>
        public const string GetSawBladeDeviationActivate = "GetSawBladeDeviationActivate";
        public const string SetSawBladeDeviationActivate = "SetSawBladeDeviationActivate";
        public const string GetSawCarriageDirectionRightLeft = "GetSawCarriageDirectionRightLeft";
        public const string SetSawCarriageDirectionRightLeft = "SetSawCarriageDirectionRightLeft";
        public const string GetSawBladeDeviationValue = "GetSawBladeDeviationValue";
        public const string SetSawBladeDeviationValue = "SetSawBladeDeviationValue";
        public const string GetMaterialSliderMinus = "GetMaterialSliderMinus";
        public const string SetMaterialSliderMinus = "SetMaterialSliderMinus";
        /// <summary>
        /// The rated and overload current pairs are separate tokens. Any rule that overload must
        /// exceed rated lives with the receiving code, not here.
        /// </summary>
        public const string GetSawCurrentRated = "GetSawCurrentRated";
        public const string SetSawCurrentRated = "SetSawCurrentRated";
        public const string GetSawCurrentOverload = "GetSawCurrentOverload";
        public const string SetSawCurrentOverload = "SetSawCurrentOverload";
        /// <summary>
        /// SawRevolutionMin/Max here and ScoringRevolutionMin/Max below use the same Min and Max
        /// endings but are four independent pairs. Nothing here keeps a minimum at or below its
        /// maximum.
        /// </summary>
        public const string GetSawRevolutionMin = "GetSawRevolutionMin";
        public const string SetSawRevolutionMin = "SetSawRevolutionMin";
        public const string GetSawRevolutionMax = "GetSawRevolutionMax";
        public const string SetSawRevolutionMax = "SetSawRevolutionMax";
        /// <summary>
        /// The digits are part of the values. GetForwardSpeedMin1 and GetForwardSpeedMin2 are
        /// unrelated strings, and the plain GetForwardSpeed pair is a fifth, separate token.
        /// </summary>
        public const string GetForwardSpeed = "GetForwardSpeed";
        public const string SetForwardSpeed = "SetForwardSpeed";
        public const string GetForwardSpeedMin1 = "GetForwardSpeedMin1";
        public const string SetForwardSpeedMin1 = "SetForwardSpeedMin1";
        public const string GetForwardSpeedMax1 = "GetForwardSpeedMax1";
        public const string SetForwardSpeedMax1 = "SetForwardSpeedMax1";
        public const string GetForwardSpeedMin2 = "GetForwardSpeedMin2";
        public const string SetForwardSpeedMin2 = "SetForwardSpeedMin2";
        public const string GetForwardSpeedMax2 = "GetForwardSpeedMax2";
        public const string SetForwardSpeedMax2 = "SetForwardSpeedMax2";
        /// <summary>
        /// Klemmer and Press each get a pressure pair, with names used as they stand. The Klemmer
        /// pressure token is unrelated to the numbered Klemmer pairs below.
        /// </summary>
        public const string GetPreassureKlemmer = "GetPreassureKlemmer";
        public const string SetPreassureKlemmer = "SetPreassureKlemmer";
        public const string GetPreassurePress = "GetPreassurePress";
        public const string SetPreassurePress = "SetPreassurePress";
        public const string GetScoringRevolutionMin = "GetScoringRevolutionMin";
        public const string SetScoringRevolutionMin = "SetScoringRevolutionMin";
        public const string GetScoringRevolutionMax = "GetScoringRevolutionMax";
        public const string SetScoringRevolutionMax = "SetScoringRevolutionMax";
        /// <summary>
        /// GetCutOut, with a capital O, differs from the Cutouts tokens in both case and length, so
        /// it never matches them under ordinal comparison.
        /// </summary>
        public const string GetControllerType = "GetControllerType";
        public const string SetControllerType = "SetControllerType";
        public const string GetCutOut = "GetCutOut";
        public const string SetCutOut = "SetCutOut";
        /// <summary>
        /// GetKlemmerLength and GetKlemmerWidth begin with "GetKlemmer", as do the fifteen numbered
        /// pairs that follow. Only exact equality separates them.
        /// </summary>
        public const string GetCuttingLengthMax = "GetCuttingLengthMax";
        public const string SetCuttingLengthMax = "SetCuttingLengthMax";
        public const string GetKlemmerLength = "GetKlemmerLength";
        public const string SetKlemmerLength = "SetKlemmerLength";
        public const string GetKlemmerWidth = "GetKlemmerWidth";
        public const string SetKlemmerWidth = "SetKlemmerWidth";
        /// <summary>
        /// There are fifteen numbered pairs, from 1 to 15, with no token for a sixteenth. Held as
        /// object and compared with ==, C# compares references: two uses of GetKlemmer3 share one
        /// interned literal, but "GetKlemmer" + 3 built at run time has the same value without
        /// being the same reference. String == compares by value and matches either way.
        /// </summary>
        public const string GetKlemmer1 = "GetKlemmer1";
        public const string SetKlemmer1 = "SetKlemmer1";
        public const string GetKlemmer2 = "GetKlemmer2";
        public const string SetKlemmer2 = "SetKlemmer2";
        public const string GetKlemmer3 = "GetKlemmer3";
        public const string SetKlemmer3 = "SetKlemmer3";
        public const string GetKlemmer4 = "GetKlemmer4";
        public const string SetKlemmer4 = "SetKlemmer4";
        public const string GetKlemmer5 = "GetKlemmer5";
        public const string SetKlemmer5 = "SetKlemmer5";
        public const string GetKlemmer6 = "GetKlemmer6";
        public const string SetKlemmer6 = "SetKlemmer6";
        public const string GetKlemmer7 = "GetKlemmer7";
        public const string SetKlemmer7 = "SetKlemmer7";
        public const string GetKlemmer8 = "GetKlemmer8";
        public const string SetKlemmer8 = "SetKlemmer8";
        public const string GetKlemmer9 = "GetKlemmer9";
        public const string SetKlemmer9 = "SetKlemmer9";
        public const string GetKlemmer10 = "GetKlemmer10";
        public const string SetKlemmer10 = "SetKlemmer10";
        public const string GetKlemmer11 = "GetKlemmer11";
        public const string SetKlemmer11 = "SetKlemmer11";
        public const string GetKlemmer12 = "GetKlemmer12";
        public const string SetKlemmer12 = "SetKlemmer12";
        public const string GetKlemmer13 = "GetKlemmer13";
        public const string SetKlemmer13 = "SetKlemmer13";
        public const string GetKlemmer14 = "GetKlemmer14";
        public const string SetKlemmer14 = "SetKlemmer14";
        public const string GetKlemmer15 = "GetKlemmer15";
        public const string SetKlemmer15 = "SetKlemmer15";
        /// <summary>
        /// The AluSaw block holds ten pairs, from Activate to NoCut. StartBanLong and StartBanShort
        /// differ only in their last word.
        /// </summary>
        public const string GetActivateAluSaw = "GetActivateAluSaw";
        public const string SetActivateAluSaw = "SetActivateAluSaw";
        public const string GetAluSawType = "GetAluSawType";
        public const string SetAluSawType = "SetAluSawType";
        public const string GetAluSawDistance = "GetAluSawDistance";
        public const string SetAluSawDistance = "SetAluSawDistance";
        public const string GetAluSawSlot = "GetAluSawSlot";
        public const string SetAluSawSlot = "SetAluSawSlot";
        public const string GetAluSawCuttingCorrection = "GetAluSawCuttingCorrection";
        public const string SetAluSawCuttingCorrection = "SetAluSawCuttingCorrection";
        public const string GetAluSawCutMinimal = "GetAluSawCutMinimal";
        public const string SetAluSawCutMinimal = "SetAluSawCutMinimal";
        public const string GetAluSawCutOptimal = "GetAluSawCutOptimal";
        public const string SetAluSawCutOptimal = "SetAluSawCutOptimal";
        public const string GetAluSawStartBanLong = "GetAluSawStartBanLong";
        public const string SetAluSawStartBanLong = "SetAluSawStartBanLong";
        public const string GetAluSawStartBanShort = "GetAluSawStartBanShort";
        public const string SetAluSawStartBanShort = "SetAluSawStartBanShort";
        public const string GetAluSawNoCut = "GetAluSawNoCut";
        public const string SetAluSawNoCut = "SetAluSawNoCut";
        /// <summary>
        /// GetMaterialSliderCalibrateRangeValue and GetLiftingTableCalibrateMass name calibration
        /// settings for two different parts. They are not linked to the general GetCalibrateMass
        /// pair above.
        /// </summary>
        public const string GetMaterialSliderCalibrateRangeValue = "GetMaterialSliderCalibrateRangeValue";
        public const string SetMaterialSliderCalibrateRangeValue = "SetMaterialSliderCalibrateRangeValue";
        public const string GetLiftingTableCalibrateMass = "GetLiftingTableCalibrateMass";
        public const string SetLiftingTableCalibrateMass = "SetLiftingTableCalibrateMass";
        public const string GetLiftingTablePreStopPoint = "GetLiftingTablePreStopPoints";
        public const string SetLiftingTablePreStopPoint = "SetLiftingTablePreStopPoint";
        /// <summary>
        /// GetStripeStacking, GetTrimAfterCut and GetNotePlateSize are independent settings, each
        /// with a Get declared ahead of its Set as throughout this block.
        /// </summary>
        public const string GetStripeStacking = "GetStripeStacking";
        public const string SetStripeStacking = "SetStripeStacking";
        public const string GetTrimAfterCut = "GetTrimAfterCut";
        public const string SetTrimAfterCut = "SetTrimAfterCut";
        public const string GetNotePlateSize = "GetNotePlateSize";
        public const string SetNotePlateSize = "SetNotePlateSize";
        public const string GetSawBladeJutoutMaximum = "GetSawBladeJutoutMaximum";
        public const string SetSawBladeJutoutMaximum = "SetSawBladeJutoutMaximum";
        public const string GetMaximumUndefinedRest = "GetMaximumUndefinedRest";
        public const string SetMaximumUndefinedRest = "SetMaximumUndefinedRest";
        /// <summary>
        /// GetChippingEnabled sits apart from GetChippingAvailable above. Sending one gives no
        /// value for the other.
        /// </summary>
        public const string GetChippingEnabled = "GetChippingEnabled";
        public const string SetChippingEnabled = "SetChippingEnabled";
        /// <summary>
        /// Weight and density are separate tokens. Nothing in this class computes a weight from a
        /// density or checks one against the other.
        /// </summary>
        public const string GetMaximumWeight = "GetMaximumWeight";
        public const string SetMaximumWeight = "SetMaximumWeight";
        public const string GetMaterialDensity = "GetMaterialDensity";
        public const string SetMaterialDensity = "SetMaterialDensity";
        public const string GetMaxRestTensionfree = "GetMaxRestTensionfree";
        public const string SetMaxRestTensionfree = "SetMaxRestTensionfree";
        public const string GetTensionfreeType = "GetTensionfreeType";
        public const string SetTensionfreeType = "SetTensionfreeType";
        /// <summary>
        /// GetSawAxisDataSettings extends GetSawAxisData by one word. Code that matches by prefix
        /// on the shorter token would also pick this one up.
        /// </summary>
        public const string GetSawAxisDataSettings = "GetSawAxisDataSettings";
        public const string SetSawAxisDataSettings = "SetSawAxisDataSettings";
        /// <summary>
        /// The maintenance and statistic data pairs are distinct from their Status counterparts
        /// above. For example, GetStatisticData and GetStatisticStatus compare as different
        /// strings.
        /// </summary>
        public const string GetMaintenanceData = "GetMaintenanceData";
        public const string SetMaintenanceData = "SetMaintenanceData";
        public const string GetStatisticData = "GetStatisticData";
        public const string SetStatisticData = "SetStatisticData";
        /// <summary>
        /// ResetStatisticData stands alone between the statistic pairs and has no Set or Get form.
        /// </summary>
        public const string ResetStatisticData = "ResetStatisticData";
        public const string GetCalculateStatisticData = "GeCalculatetStatisticData";
        public const string SetCalculateStatisticData = "SetCalculateStatisticData";
        /// <summary>
        /// From here to the end, each Set precedes its Get, and most names follow the
        /// element-plus-BgClr, BorderClr, BorderThickness pattern. MatSlider is its own prefix,
        /// distinct from Material further down.
        /// </summary>
        public const string SetMatSliderBgClr = "SetMatSliderBgClr";
        public const string GetMatSliderBgClr = "GetMatSliderBgClr";
        public const string SetMatSliderBorderClr = "SetMatSliderBorderClr";
        public const string GetMatSliderBorderClr = "GetMatSliderBorderClr";
        public const string SetMatSliderBorderThickness = "SetMatSliderBorderThickness";
        public const string GetMatSliderBorderThickness = "GetMatSliderBorderThickness";       
        /// <summary>
        /// The Clamps colour and thickness pairs follow the same three-part pattern as MatSlider.
        /// Nothing here links one element's settings to another's.
        /// </summary>
        public const string SetClampsBgClr = "SetClampsBgClr";
        public const string GetClampsBgClr = "GetClampsBgClr";
        public const string SetClampsBorderClr = "SetClampsBorderClr";
        public const string GetClampsBorderClr = "GetClampsBorderClr";
        public const string SetClampsBorderThickness = "SetClampsBorderThickness";
        public const string GetClampsBorderThickness = "GetClampsBorderThickness";        
        /// <summary>
        /// Table, TableCentral, TableHovercraft and TableSide each get their own BgClr, BorderClr
        /// and BorderThickness pair. "SetTable" starts all of them and also SetTableData and
        /// SetTableHeigth, so only exact equality separates them.
        /// </summary>
        public const string SetTableBgClr = "SetTableBgClr";
        public const string GetTableBgClr = "GetTableBgClr";
        public const string SetTableBorderClr = "SetTableBorderClr";
        public const string GetTableBorderClr = "GetTableBorderClr";
        public const string SetTableBorderThickness = "SetTableBorderThickness";
        public const string GetTableBorderThickness = "GetTableBorderThickness";       
        public const string SetTableCentralBgClr = "SetTableCentralBgClr";
        public const string GetTableCentralBgClr = "GetTableCentralBgClr";
        public const string SetTableCentralBorderClr = "SetTableCentralBorderClr";
        public const string GetTableCentralBorderClr = "GetTableCentralBorderClr";
        public const string SetTableCentralBorderThickness = "SetTableCentralBorderThickness";
        public const string GetTableCentralBorderThickness = "GetTableCentralBorderThickness";
        public const string SetTableHovercraftBgClr = "SetTableHovercraftBgClr";
        public const string GetTableHovercraftBgClr = "GetTableHovercraftBgClr";
        public const string SetTableHovercraftBorderClr = "SetTableHovercraftBorderClr";
        public const string GetTableHovercraftBorderClr = "GetTableHovercraftBorderClr";
        public const string SetTableHovercraftBorderThickness = "SetTableHovercraftBorderThickness";
        public const string GetTableHovercraftBorderThickness = "GetTableHovercraftBorderThickness";
        public const string SetTableSideBgClr = "SetTableSideBgClr";
        public const string GetTableSideBgClr = "GetTableSideBgClr";
        public const string SetTableSideBorderClr = "SetTableSideBorderClr";
        public const string GetTableSideBorderClr = "GetTableSideBorderClr";
        public const string SetTableSideBorderThickness = "SetTableSideBorderThickness";
        public const string GetTableSideBorderThickness = "GetTableSideBorderThickness";        
        /// <summary>
        /// The Overview and Plan groups replace the background colour with state colours (Done,
        /// OnMachine, InProgress) but keep the BorderClr and BorderThickness pairs.
        /// </summary>
        public const string SetOverviewDoneClr = "SetOverviewDoneClr";
        public const string GetOverviewDoneClr = "GetOverviewDoneClr";
        public const string SetOverviewOnMachineClr = "SetOverviewOnMachineClr";
        public const string GetOverviewOnMachineClr = "GetOverviewOnMachineClr";
        public const string SetOverviewBorderClr = "SetOverviewBorderClr";
        public const string GetOverviewBorderClr = "GetOverviewBorderClr";
        public const string SetOverviewBorderThickness = "SetOverviewBorderThickness";
        public const string GetOverviewBorderThickness = "GetOverviewBorderThickness";      
        public const string SetPlanStatusDoneClr = "SetPlanStatusDoneClr";
        public const string GetPlanStatusDoneClr = "GetPlanStatusDoneClr";
        public const string SetPlanStatusInProgressClr = "SetPlanStatusInProgressClr";
        public const string GetPlanStatusInProgressClr = "GetPlanStatusInProgressClr";
        public const string SetPlanBorderClr = "SetPlanBorderClr";
        public const string GetPlanBorderClr = "GetPlanBorderClr";
        public const string SetPlanBorderThickness = "SetPlanBorderThickness";
        public const string GetPlanBorderThickness = "GetPlanBorderThickness";      
        /// <summary>
        /// SetBackgroundOpacity has no element prefix, so it is not tied by name to any one of the
        /// coloured elements around it.
        /// </summary>
        public const string SetBackgroundOpacity = "SetBackgroundOpacity";
        public const string GetBackgroundOpacity = "GetBackgroundOpacity";        
        /// <summary>
        /// SawLine keeps the three-part BgClr, BorderClr, BorderThickness pattern used for the
        /// table and clamps.
        /// </summary>
        public const string SetSawLineBgClr = "SetSawLineBgClr";
        public const string GetSawLineBgClr = "GetSawLineBgClr";
        public const string SetSawLineBorderClr = "SetSawLineBorderClr";
        public const string GetSawLineBorderClr = "GetSawLineBorderClr";
        public const string SetSawLineBorderThickness = "SetSawLineBorderThickness";
        public const string GetSawLineBorderThickness = "GetSawLineBorderThickness";        
        /// <summary>
        /// SetMaterialBgClr and its border pairs are separate from SetCurrentMaterial and
        /// GetMaterialDensity, which share the word Material but name non-colour settings.
        /// </summary>
        public const string SetMaterialBgClr = "SetMaterialBgClr";
        public const string GetMaterialBgClr = "GetMaterialBgClr";
        public const string SetMaterialBorderClr = "SetMaterialBorderClr";
        public const string GetMaterialBorderClr = "GetMaterialBorderClr";
        public const string SetMaterialBorderThickness = "SetMaterialBorderThickness";
        public const string GetMaterialBorderThickness = "GetMaterialBorderThickness";        
        /// <summary>
        /// The last two pairs give LeftOver a Ready and an Error colour. They share only the word
        /// LeftOver with SetLeftOverInFront and SetLeftOverMeasureValue above.
        /// </summary>
        public const string SetLeftOverReadyClr = "SetLeftOverReadyClr";
        public const string GetLeftOverReadyClr = "GetLeftOverReadyClr";
        public const string SetLeftOverErrorClr = "SetLeftOverErrorClr";
        public const string GetLeftOverErrorClr = "GetLeftOverErrorClr";
        #endregion
    }
}
