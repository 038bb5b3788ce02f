/*
 * Declares a fixed set of PLC variable definitions as static readonly PviBaseDefinition fields.
 * Each is built once when the class is first used and shared by every reader. Each name is a
 * dotted path, some with array indices, and the declared type fixes the boxed zero the constructor
 * stores in InitValue; fields given no type get None and a null InitValue. The class passes itself
 * and PviBaseDefinition as type arguments to GenericEnum. Because DynamicProperty is settable,
 * assigning it on one of these shared instances changes it for every user of that field.
 */
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.Driver.Interface.Definitions
{
    /// <summary>
    /// Names must stay spelled exactly as written. Equals compares them with == and CompareTo
    /// compares them ordinally, both case-sensitive, so a changed letter or case gives a different
    /// definition.
    /// </summary>
    public class PviBaseVars : GenericEnum<PviBaseVars, PviBaseDefinition>
    {
        /// <summary>
        /// UInt type, so InitValue is a boxed uint zero; it must be unboxed as uint, not int.
        /// </summary>
        public static readonly PviBaseDefinition Heartbeat = new PviBaseDefinition("Herzschlag", PviPropertyType.UInt);
        public static readonly PviBaseDefinition Emergency = new PviBaseDefinition("Not_Aus", PviPropertyType.Bool);
        public static readonly PviBaseDefinition EngineHour = new PviBaseDefinition("Statistik_BetriebStdZaehlerAktiv", PviPropertyType.Bool);
        /// <summary>
        /// ByteArray gives this field a fresh eight-byte array as InitValue. That one array is held
        /// by the static field, so anything written into it is seen by every later reader of
        /// InitValue.
        /// </summary>
        public static readonly PviBaseDefinition DeviceMessage = new PviBaseDefinition("SpsMeldung", PviPropertyType.ByteArray);
        /// <summary>
        /// These eight element definitions address indices 0 through 7 of the path above, matching
        /// its eight-byte InitValue. They pass no type, so the constructor's switch matches no case
        /// and InitValue stays null. Their names sort after the whole-array name, because a string
        /// that is a prefix of another compares lower.
        /// </summary>
        public static readonly PviBaseDefinition DeviceMessage0 = new PviBaseDefinition("SpsMeldung[0]");
        public static readonly PviBaseDefinition DeviceMessage1 = new PviBaseDefinition("SpsMeldung[1]");
        public static readonly PviBaseDefinition DeviceMessage2 = new PviBaseDefinition("SpsMeldung[2]");
        public static readonly PviBaseDefinition DeviceMessage3 = new PviBaseDefinition("SpsMeldung[3]");
        public static readonly PviBaseDefinition DeviceMessage4 = new PviBaseDefinition("SpsMeldung[4]");
        public static readonly PviBaseDefinition DeviceMessage5 = new PviBaseDefinition("SpsMeldung[5]");
        public static readonly PviBaseDefinition DeviceMessage6 = new PviBaseDefinition("SpsMeldung[6]");
        public static readonly PviBaseDefinition DeviceMessage7 = new PviBaseDefinition("SpsMeldung[7]");
        /// <summary>
        /// Every field in this group shares one path prefix and is Bool, so each InitValue is a
        /// boxed false.
        /// </summary>
        public static readonly PviBaseDefinition StartCutting = new PviBaseDefinition("Arbeiten.StartGesehen", PviPropertyType.Bool);
        public static readonly PviBaseDefinition CuttingActive = new PviBaseDefinition("Arbeiten.SchnittLaeuft", PviPropertyType.Bool);
        public static readonly PviBaseDefinition CuttingFinished = new PviBaseDefinition("Arbeiten.SchnittFertig", PviPropertyType.Bool);
        public static readonly PviBaseDefinition TrimMeasure = new PviBaseDefinition("Arbeiten.AutobesaeumenNichtAktiv", PviPropertyType.Bool);
        public static readonly PviBaseDefinition FormatCalculation = new PviBaseDefinition("Arbeiten.FormatkorrekturVerrechnen", PviPropertyType.Bool);
        public static readonly PviBaseDefinition ProgramPause = new PviBaseDefinition("Arbeiten.ProgrammUnterbrechung", PviPropertyType.Bool);
        public static readonly PviBaseDefinition TrimMeasureCalculation = new PviBaseDefinition("Arbeiten.BesaeummasspositionVerrechnen", PviPropertyType.Bool);
        public static readonly PviBaseDefinition RemainderCut = new PviBaseDefinition("Arbeiten.RestschnittLaeuft3D", PviPropertyType.Bool);
        public static readonly PviBaseDefinition WithoutBeth = new PviBaseDefinition("Arbeiten.OhneBeth", PviPropertyType.Bool);
        public static readonly PviBaseDefinition StopButtonPushedFromPLC = new PviBaseDefinition("Arbeiten.TasteStoppGedrueckt", PviPropertyType.Bool);

        /// <summary>
        /// Double gives a 0.0 InitValue. The Short field after it starts at a boxed short zero, and
        /// as a short it ranges from -32768 to 32767.
        /// </summary>
        public static readonly PviBaseDefinition CurrentValue = new PviBaseDefinition("Materialschieber.mmIstwert", PviPropertyType.Double);
        public static readonly PviBaseDefinition CurrentValueDigitsPerResolution = new PviBaseDefinition("Materialschieber.DigitProMmAufloesung", PviPropertyType.Short);
        /// <summary>
        /// IntDouble, like UIntDouble and DoubleDouble, starts from the double 0.0, not an integer
        /// zero, so InitValue must be unboxed as double.
        /// </summary>
        public static readonly PviBaseDefinition CurrentValueMinimum = new PviBaseDefinition("Materialschieber.DigitMinimum", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition CurrentValueMaximum = new PviBaseDefinition("Materialschieber.DigitMaximum", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition RemainderCutValue = new PviBaseDefinition("Materialschieber.RestschnittAb", PviPropertyType.Double);
        public static readonly PviBaseDefinition RemainderCutActive = new PviBaseDefinition("Materialschieber.RestschnitteAktiv", PviPropertyType.Bool);
        /// <summary>
        /// These eight definitions all address element [0] of the same indexed path; no other index
        /// of that array is declared in this class.
        /// </summary>
        public static readonly PviBaseDefinition AcoposAvailable = new PviBaseDefinition("Materialschieber.AcoposAchse[0].vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AcoposError = new PviBaseDefinition("Materialschieber.AcoposAchse[0].Fehler", PviPropertyType.Bool);
        /// <summary>
        /// The only Int field in this class, with a boxed int zero as InitValue.
        /// </summary>
        public static readonly PviBaseDefinition AcoposErrorNr = new PviBaseDefinition("Materialschieber.AcoposAchse[0].FehlerNr", PviPropertyType.Int);
        public static readonly PviBaseDefinition AcoposActive = new PviBaseDefinition("Materialschieber.AcoposAchse[0].aktiv", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AcoposCalibrated = new PviBaseDefinition("Materialschieber.AcoposAchse[0].geeicht", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AcoposHalt = new PviBaseDefinition("Materialschieber.AcoposAchse[0].steht", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AcoposMinus = new PviBaseDefinition("Materialschieber.AcoposAchse[0].Minus", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AcoposCurrentValue = new PviBaseDefinition("Materialschieber.AcoposAchse[0].mmIstwert", PviPropertyType.Double);
        /// <summary>
        /// Two Bool flags start at false; the UIntDouble field between them and the last Bool
        /// starts at 0.0.
        /// </summary>
        public static readonly PviBaseDefinition LockMaterial = new PviBaseDefinition("Materialschieber.KlemmerSindZu", PviPropertyType.Bool);
        public static readonly PviBaseDefinition AutoTrimming = new PviBaseDefinition("Materialschieber.AutobesButtonAktivieren", PviPropertyType.Bool);
        /// <summary>
        /// UIntDouble also yields 0.0 as InitValue.
        /// </summary>
        public static readonly PviBaseDefinition MaterialSliderRunningYards = new PviBaseDefinition("Materialschieber.Statistik_LaufMm", PviPropertyType.UIntDouble);
        public static readonly PviBaseDefinition PlateSizeCalculated = new PviBaseDefinition("Materialschieber.PlattenmassErmittelt", PviPropertyType.Bool);


        /// <summary>
        /// Declared Double here, while the path with the same last segment under the earlier prefix
        /// is declared Short; each must be read with its own type.
        /// </summary>
        public static readonly PviBaseDefinition DigitsPerResolution = new PviBaseDefinition("Saegewagen.Schnitthoehe.DigitProMmAufloesung", PviPropertyType.Double);
        public static readonly PviBaseDefinition CutHeight = new PviBaseDefinition("Saegewagen.Schnitthoehe.DigitZaehler", PviPropertyType.IntDouble);
        /// <summary>
        /// The Bool flags in this run start at false, and the Short step count starts at a boxed
        /// short zero.
        /// </summary>
        public static readonly PviBaseDefinition CutHeightEnable = new PviBaseDefinition("Saegewagen.Schnitthoehe.vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition CutHeightControlEnable = new PviBaseDefinition("Saegewagen.Schnitthoehe.SteuerungFreigegeben", PviPropertyType.Bool);
        public static readonly PviBaseDefinition CutHeightOptimization = new PviBaseDefinition("Saegewagen.Schnitthoehe.Optimierung", PviPropertyType.Bool);
        public static readonly PviBaseDefinition CutHeightSteps = new PviBaseDefinition("Saegewagen.Schnitthoehe.Stufenanzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition SawCarriageDown = new PviBaseDefinition("Saegewagen.Schnitthoehe.SaegewagenUnten", PviPropertyType.Bool);
        /// <summary>
        /// UIntDouble, so InitValue is 0.0; the field after it has no type and so a null InitValue.
        /// </summary>
        public static readonly PviBaseDefinition SawCarriageAxis = new PviBaseDefinition("Saegewagen.Achse.mm", PviPropertyType.UIntDouble);
        public static readonly PviBaseDefinition SawCarriageAxisDigits = new PviBaseDefinition("Saegewagen.Achse.Digit0_255");
        public static readonly PviBaseDefinition SawCarriageAxisEnable = new PviBaseDefinition("Saegewagen.Achse.vorhanden", PviPropertyType.Bool);
        /// <summary>
        /// Two Double statistics start at 0.0. The running time after them is UIntUInt, the one
        /// paired type whose InitValue is an integer: a boxed uint zero, not 0.0.
        /// </summary>
        public static readonly PviBaseDefinition SawCarriageRunningYards = new PviBaseDefinition("Saegewagen.Statistik_LaufMm", PviPropertyType.Double);
        public static readonly PviBaseDefinition SawCarriageCuttingYards = new PviBaseDefinition("Saegewagen.Statistik_SchnittMm", PviPropertyType.Double);
        public static readonly PviBaseDefinition SawBladeRunningTime = new PviBaseDefinition("Saegewagen.Statistik_Schnitt100Msek", PviPropertyType.UIntUInt);
        public static readonly PviBaseDefinition SawBladeRunning = new PviBaseDefinition("Saegewagen.SaegeMotorLaeuft", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawCarriageFeedAvailable = new PviBaseDefinition("Saegewagen.Vorschub.vorhanden", PviPropertyType.Bool);
        /// <summary>
        /// Three Short fields; each InitValue is a boxed short zero.
        /// </summary>
        public static readonly PviBaseDefinition SawCarriageFeedSwitch = new PviBaseDefinition("Saegewagen.Vorschub.TDB_SPS_Wahlschalter", PviPropertyType.Short);
        public static readonly PviBaseDefinition SawCarriageFeedSwitchCorrection = new PviBaseDefinition("Saegewagen.Vorschub.TDB_WahlschalterKorrigiert", PviPropertyType.Short);
        public static readonly PviBaseDefinition SawCarriageFeedKeySwitch = new PviBaseDefinition("Saegewagen.Vorschub.TDB_Schluesselschalter", PviPropertyType.Short);
        /// <summary>
        /// UInt, so InitValue is a boxed uint zero, the same as the heartbeat field.
        /// </summary>
        public static readonly PviBaseDefinition SawCarriageFeedSawbladeMotorCurrent = new PviBaseDefinition("Saegewagen.Vorschub.TDB_SaegeblattMotorStromAnalEing", PviPropertyType.UInt);
        public static readonly PviBaseDefinition SawCarriageFeedSawbladeOverloaded = new PviBaseDefinition("Saegewagen.Vorschub.TDB_SaegeblattUeberlastet", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawCarriageFeedSawbladeAvaiable = new PviBaseDefinition("Saegewagen.Vorschub.TDB_SaegeblattRpmVorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawCarriageFeedSawbladeController = new PviBaseDefinition("Saegewagen.Vorschub.TDB_PotentiometerInDigit", PviPropertyType.UInt);


        public static readonly PviBaseDefinition DesktopPanel = new PviBaseDefinition("DesktopSteuerpult.vorhanden", PviPropertyType.Bool);
        /// <summary>
        /// Both use UIntUInt, so each InitValue is a boxed uint zero.
        /// </summary>
        public static readonly PviBaseDefinition Indicator1 = new PviBaseDefinition("DesktopSteuerpult.Merker768bis783", PviPropertyType.UIntUInt);
        public static readonly PviBaseDefinition Indicator2 = new PviBaseDefinition("DesktopSteuerpult.Merker784bis799", PviPropertyType.UIntUInt);

        /// <summary>
        /// Array type, yet the constructor gives it the double 0.0 rather than an array. Its eight
        /// elements are declared separately below.
        /// </summary>
        public static readonly PviBaseDefinition ForwardSpeed = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167", PviPropertyType.Array);

        /// <summary>
        /// Counter7160 through Counter7167 map to indices 0 through 7 in order, so the number in
        /// each field name minus 7160 is its index; for Counter7163 that gives [3]. Like the other
        /// element fields, they carry no type and a null InitValue.
        /// </summary>
        public static readonly PviBaseDefinition Counter7160 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[0]");
        public static readonly PviBaseDefinition Counter7161 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[1]");
        public static readonly PviBaseDefinition Counter7162 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[2]");
        public static readonly PviBaseDefinition Counter7163 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[3]");
        public static readonly PviBaseDefinition Counter7164 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[4]");
        public static readonly PviBaseDefinition Counter7165 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[5]");
        public static readonly PviBaseDefinition Counter7166 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[6]");
        public static readonly PviBaseDefinition Counter7167 = new PviBaseDefinition("DesktopSteuerpult.Counter7160bis7167[7]");


        /// <summary>
        /// Double, Bool and UInt give 0.0, false and a boxed uint zero as InitValue.
        /// </summary>
        public static readonly PviBaseDefinition PressureBarHeight = new PviBaseDefinition("Druckbalken.mm", PviPropertyType.Double);
        public static readonly PviBaseDefinition PressureBarDown = new PviBaseDefinition("Druckbalken.untenFlanke", PviPropertyType.Bool);
        public static readonly PviBaseDefinition PressureBarNumberOfStrokes = new PviBaseDefinition("Druckbalken.Statistik_Hubanzahl", PviPropertyType.UInt);


        /// <summary>
        /// Two Bool flags, then two IntDouble positions that start at 0.0.
        /// </summary>
        public static readonly PviBaseDefinition ScoreAvailable = new PviBaseDefinition("Vorritzer.vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition ScoreWithSpeedControl = new PviBaseDefinition("Vorritzer.mitDrehzahlregelung", PviPropertyType.Bool);
        public static readonly PviBaseDefinition ScoreAxisPosition = new PviBaseDefinition("Vorritzer.PositionAchse", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition ScoreDepthPosition = new PviBaseDefinition("Vorritzer.PositionTiefe", PviPropertyType.IntDouble);

        /// <summary>
        /// The Short fields in this group start as a boxed short zero and the Bool fields as false.
        /// </summary>
        public static readonly PviBaseDefinition LoadingType = new PviBaseDefinition("Beschickung.Art", PviPropertyType.Short);
        public static readonly PviBaseDefinition LoadingCountOfSpacesWithTable = new PviBaseDefinition("Beschickung.AnzahlDerAblageplaetzeMitTisch", PviPropertyType.Short);
        public static readonly PviBaseDefinition LoadingAutomaticMode = new PviBaseDefinition("Beschickung.Automatik", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingMaxBoardWidth = new PviBaseDefinition("Beschickung.mmPlattenbreiteMax", PviPropertyType.Short);
        public static readonly PviBaseDefinition LoadingIsLoaded = new PviBaseDefinition("Beschickung.soebenIstBeladen", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingPlatePutDown = new PviBaseDefinition("Beschickung.PlatteAbgelegt", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingStackList = new PviBaseDefinition("Beschickung.StapelIst", PviPropertyType.Short);
        public static readonly PviBaseDefinition LoadingStackReady = new PviBaseDefinition("Beschickung.StapelGebildet", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingUnloadedPlatePutDown = new PviBaseDefinition("Beschickung.Entladen.PlatteAbgelegt", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingUnloadedIsEmpty = new PviBaseDefinition("Beschickung.Entladen.istLeer", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingVacuumInputPlateCountManuel = new PviBaseDefinition("Beschickung.Vakuumanlage.PlattenanzahlEingebenFuerHand", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingVacuumPlateCountCurrentGet = new PviBaseDefinition("Beschickung.Vakuumanlage.soebenPlattenHolenFuerMaschinNr", PviPropertyType.Short);
        public static readonly PviBaseDefinition LoadingVacuumPlateCountManuel = new PviBaseDefinition("Beschickung.Vakuumanlage.PlattenanzahlUeberF11imPC", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingPreventDataTransmission = new PviBaseDefinition("Beschickung.keineDatenSenden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LoadingStackInterrupt = new PviBaseDefinition("Beschickung.StapelnUnterbrechen", PviPropertyType.Bool);

        /// <summary>
        /// Field numbers run one above the array index: StackingPlace1 is Stapelplatz[0] and
        /// StackingPlace10 is Stapelplatz[9]. Unlike the untyped element fields above, each is
        /// typed Short, so InitValue is a boxed short zero rather than null.
        /// </summary>
        public static readonly PviBaseDefinition StackingPlace1 = new PviBaseDefinition("Beschickung.Stapelplatz[0].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace2 = new PviBaseDefinition("Beschickung.Stapelplatz[1].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace3 = new PviBaseDefinition("Beschickung.Stapelplatz[2].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace4 = new PviBaseDefinition("Beschickung.Stapelplatz[3].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace5 = new PviBaseDefinition("Beschickung.Stapelplatz[4].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace6 = new PviBaseDefinition("Beschickung.Stapelplatz[5].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace7 = new PviBaseDefinition("Beschickung.Stapelplatz[6].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace8 = new PviBaseDefinition("Beschickung.Stapelplatz[7].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace9 = new PviBaseDefinition("Beschickung.Stapelplatz[8].Anzahl", PviPropertyType.Short);
        public static readonly PviBaseDefinition StackingPlace10 = new PviBaseDefinition("Beschickung.Stapelplatz[9].Anzahl", PviPropertyType.Short);

        /// <summary>
        /// Six Bool flags and one Double value share this path prefix.
        /// </summary>
        public static readonly PviBaseDefinition LiftingTableAvailable = new PviBaseDefinition("Beschickung.Hubtisch.vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTableStackingSpaceAvailable = new PviBaseDefinition("Beschickung.Hubtisch.mitVorstapelplatz", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTableLight = new PviBaseDefinition("Beschickung.Hubtisch.Easy", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTableWithLength = new PviBaseDefinition("Beschickung.Hubtisch.mitPlattenlaenge", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTableCrossPlate = new PviBaseDefinition("Beschickung.Hubtisch.PlatteLiegtQuer", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTablePositionControl = new PviBaseDefinition("Beschickung.Hubtisch.Lageregelung", PviPropertyType.Bool);
        public static readonly PviBaseDefinition LiftingTableValue = new PviBaseDefinition("Beschickung.Hubtisch.mm", PviPropertyType.Double);

        /// <summary>
        /// In these paths the segment vorhanden comes first, whereas earlier groups end with it;
        /// the names must be kept exactly as written.
        /// </summary>
        public static readonly PviBaseDefinition TurntableAvailable = new PviBaseDefinition("vorhanden.Drehtisch", PviPropertyType.Bool);
        public static readonly PviBaseDefinition PostformingAvailable = new PviBaseDefinition("vorhanden.Postforming", PviPropertyType.Bool);
        public static readonly PviBaseDefinition WarehouseManagementAvailable = new PviBaseDefinition("vorhanden.Lagerverwaltung", PviPropertyType.Bool);
        public static readonly PviBaseDefinition TurntableExtAvailable = new PviBaseDefinition("vorhanden.DrehtischErweitert.undAktiv", PviPropertyType.Bool);
        public static readonly PviBaseDefinition TurntableExtMainPlanLS = new PviBaseDefinition("vorhanden.DrehtischErweitert.fuerHauptplaeneLS", PviPropertyType.Bool);
        public static readonly PviBaseDefinition TurntableExtCrossheadPlanLKS_QKS = new PviBaseDefinition("vorhanden.DrehtischErweitert.fuerQuerkopfplaeneLKS_QKS", PviPropertyType.Bool);

        /// <summary>
        /// IntDouble, Bool and UShort; the UShort field starts at a boxed ushort zero and as a
        /// ushort spans 0 to 65535.
        /// </summary>
        public static readonly PviBaseDefinition PostformingValue = new PviBaseDefinition("Postforming.mm", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition PostformingActive = new PviBaseDefinition("Postforming.laeuft", PviPropertyType.Bool);
        public static readonly PviBaseDefinition PostformingStripeWidth = new PviBaseDefinition("Postforming.mmStreifenbreite", PviPropertyType.UShort);

        /// <summary>
        /// The only field under its prefix, a Bool starting at false.
        /// </summary>
        public static readonly PviBaseDefinition WarehouseReadFile = new PviBaseDefinition("Plattenlager.jetztLagerDateiLesen", PviPropertyType.Bool);

        /// <summary>
        /// Three trios address indices 1, 2 and 3 of one array: SawAxisLineal is [1], SawAxis1 is
        /// [2] and SawAxis2 is [3], so each numbered field sits one index above its number. Index 0
        /// is not declared. Each trio is a Bool followed by two IntDouble values.
        /// </summary>
        public static readonly PviBaseDefinition SawAxisLinealAvailable = new PviBaseDefinition("QuersaegeNeu[1].vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawAxisLinealValue = new PviBaseDefinition("QuersaegeNeu[1].mm", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition SawAxisLinealDiff = new PviBaseDefinition("QuersaegeNeu[1].Mindestabstand", PviPropertyType.IntDouble);

        public static readonly PviBaseDefinition SawAxis1Available = new PviBaseDefinition("QuersaegeNeu[2].vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawAxis1Value = new PviBaseDefinition("QuersaegeNeu[2].mm", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition SawAxis1Diff = new PviBaseDefinition("QuersaegeNeu[2].Mindestabstand", PviPropertyType.IntDouble);

        public static readonly PviBaseDefinition SawAxis2Available = new PviBaseDefinition("QuersaegeNeu[3].vorhanden", PviPropertyType.Bool);
        public static readonly PviBaseDefinition SawAxis2Value = new PviBaseDefinition("QuersaegeNeu[3].mm", PviPropertyType.IntDouble);
        public static readonly PviBaseDefinition SawAxis2Diff = new PviBaseDefinition("QuersaegeNeu[3].Mindestabstand", PviPropertyType.IntDouble);

        /// <summary>
        /// Both fields share one longer path prefix and are Bool, so each InitValue is false.
        /// </summary>
        public static readonly PviBaseDefinition FrontLoading = new PviBaseDefinition("spezifisch.Kunde.Elk62_43.PlatteVonVorne", PviPropertyType.Bool);
        public static readonly PviBaseDefinition PlatePushedThrough = new PviBaseDefinition("spezifisch.Kunde.Elk62_43.PlatteDurchgeschoben_M400", PviPropertyType.Bool);
    }
}
