/*
 * Loads a plan process text file into an IPlaene model and prepares each plan for the saw.
 * ReadData splits each line at a delimiter and passes it, by its first field, to a ParseParts
 * instance built with this service. Running plan, stripe, rectangle and cut counters pass from
 * record to record, so record order matters. Afterwards it copies header data onto the components,
 * fills in grain textures, positions rectangles, and builds each plan's WorkflowPlaene, which
 * StripeStacking merges and UnstackPlans splits to fit the machine. Settings arrive through
 * Messenger callbacks, and the finished model is kept in _plaene for GetInfo lookups by guid.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.Ude;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// MEF exports the class under IPlanProcessModelService, so consumers import it through the
    /// interface. The parameterless constructor marked with ImportingConstructor is the one MEF
    /// calls.
    /// </summary>
    [Export(typeof(IPlanProcessModelService))]
    public class PlanProcessModelService : IPlanProcessModelService
    {
        /// <summary>
        ///     Bauteile mit allen relevanten Informationen
        /// </summary>
        private IDictionary<int, IBauteil> _components = new Dictionary<int, IBauteil>();

        /// <summary>
        ///     Plandateien mit allen Plänen zu aktuellen Auftrag
        /// </summary>
        private IPlaene _plaene;

        /// <summary>
        /// Static, so a kerf set through SawBladeWidth on any instance is shared by all instances.
        /// Positioning adds or subtracts it once per stripe while it walks the plate width.
        /// </summary>
        private static double _sawBladeWidth;
        /// <summary>
        /// Created once in the constructor and reused for every ReadData call.
        /// </summary>
        private readonly ParseParts _parseParts;
        /// <summary>
        /// Fallback field separator, used when no Messenger recipient supplies a delimiter or the
        /// supplied one is null or empty.
        /// </summary>
        private const string Delimiter = "§§";

        /// <summary>
        ///     Default Konstruktor
        /// </summary>
        [ImportingConstructor]
        public PlanProcessModelService()
        {
            // The parser object receives this service instance, which gives the record parsers
            // access to it while ReadData runs.
            _parseParts = new ParseParts(this);
        }


        public IDictionary<int, IBauteil> Components
        {
            get { return _components; }
            // Replaces the dictionary reference itself. ReadData clears whatever instance is
            // current at that moment.
            set { _components = value; }
        }

        public double SawBladeWidth
        {
            get { return _sawBladeWidth; }
            // Writes the static field, so the value changes for every instance at once.
            set { _sawBladeWidth = value; }
        }

        /// <summary>
        /// Filename Einlesen
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="stack">Die Anzahl der Stapel mit denen eingelesen werden soll. Daraufhin wird die Stapelung in den Stanzen beachtet</param>
        /// <param name="plannrfuerStack">Die Planknotennummer die in Arbeit ist. Daraufhin wird diese Anzahl Stapel genommen, auch falls sie von den Automatik Stanzen kommen</param>
        /// <returns>Plaene</returns>
        public IPlaene ReadData(string filename, int stack = 0, int plannrfuerStack = 0)
        {
            // Logs the requested file and stack count before anything else, so a read that fails
            // is still traceable.
            Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Info.Write("ReadData: {0}, stack: {1}".FormatWith(filename, stack));

            // A missing file yields null without an exception, so callers must handle null.
            if (!File.Exists(filename))
            {
                Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Info.Write("ReadData: {0} not exist, stack: {1}".FormatWith(filename, stack));
                return null;
            }

            // p stays null until the parsed model reaches the positioning step. An exception
            // before that makes the method return null. An exception later returns the partly
            // processed model, because the catch block only logs.
            IPlaene p = null;
            try
            {
                Plaene plaene = new Plaene();
                // These counters carry state between records. planId comes back from the MA200
                // parser, stripeId from MA300, RecId from the rectangle parsers and from
                // MA605/MA400, and SchnittNr from the cut parsers. Each record therefore continues
                // from the state the previous records left.
                int planId = 0;
                int stripeId = 0;
                int RecId = 0;
                int SchnittNr = 0;
                // The encoding is detected from the file content before the reader is opened. A
                // wrong guess shows up as unknown record tags in the default branch of the switch.
                var encoding = UDetect.DetectTextFileEncoding(filename);
                string delimiter = Delimiter;
                // Set after an MA200 row and cleared by the next rectangle or cut row. Only MA310,
                // MA311 and MA319 receive it, so it tells them whether they directly follow that
                // MA200 row.
                bool readingHauptplanWithSeparationcut = false;

                Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Info.Write("ReadData Encoding: {0}".FormatWith(encoding.ToString()));

                // Stays 0 if no recipient answers. In that case the turn-table width check before
                // BuildingWorkflow passes for any last stripe width of 0 or more.
                double minimumWidthForAutoTurnTable = 0;
                // Messenger.Default.Send delivers synchronously. The value is set here only if a
                // recipient runs the callback during the call.
                Messenger.Default.Send(new NotificationMessageAction<double>("GetMinimumWidthForAutoTurnTable", (double value) =>
                {
                    minimumWidthForAutoTurnTable = value;
                })); 
                // A recipient may overwrite the default separator. A null or empty answer is
                // replaced right after.
                Messenger.Default.Send(new NotificationMessageAction<string>("GetPlanProcessFileDelimiter", (string value) =>
                {
                    delimiter = value;
                }));
                if (delimiter.IsNullOrEmpty())
                {
                    delimiter = Delimiter;
                }

                // The using block also disposes the reader when a parser throws; the exception
                // then reaches the outer catch.
                using (StreamReader streamReader = new StreamReader(filename, encoding))
                {
                    // One list per read, created before the loop and handed to both the MA010 and
                    // the MA200 parser.
                    List<int> StackedCountList = new List<int>();
                    // Clearing here drops the previous read's components, including from plans of
                    // that read that were still given the shared instance.
                    _components.Clear();
                    string row;
                    // Limits the unknown-tag warning to one per file; a wrong separator would
                    // otherwise log every line.
                    bool warningShowed = false;
                    while ((row = streamReader.ReadLine()) != null)
                    {
                        // A fresh guid for every line. Rectangle and cut parsers receive it, and
                        // GetInfo later finds rectangles by the guids stored on them.
                        Guid MA010rowGuid = Guid.NewGuid();

                        // StringSplitOptions.None keeps empty fields, so field positions stay
                        // fixed. With the default separator, "MA000§§§§x" splits into "MA000", ""
                        // and "x".
                        var splitArray = row.Split(new[] { delimiter }, StringSplitOptions.None);
                        if (splitArray != null && splitArray.Length > 0)
                        {
                            // The first field selects the parser. MA200 returns a new planId and
                            // MA300 a new stripeId. MA310 to MA361 return RecId. MA605 and MA400
                            // return RecId and update SchnittNr by reference. MA410 to MA461 and
                            // MA610 to MA661 return SchnittNr. The remaining tags return nothing.
                            switch (splitArray[0])
                            {
                                // The MA000 row goes to the parser together with the file name and
                                // is logged in full. The check after the loop rejects the file
                                // when plaene.Info is still null.
                                case "MA000":
                                    _parseParts.ParseMA000(splitArray, plaene, filename);
                                    Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Info.Write("ParseMA000: {0}".FormatWith(row));
                                    break;
                                case "MA010":
                                    // MA010 rows get the same StackedCountList that the MA200
                                    // parser receives later in the file.
                                    _parseParts.ParseMA010(splitArray, StackedCountList);
                                    break;
                                case "MA200":
                                    // stripeId and RecId are passed by ref, so this row may change
                                    // them for the stripes and rectangles that follow. The flag
                                    // then marks that the next rectangle or cut row directly
                                    // follows it.
                                    planId = _parseParts.ParseMA200(splitArray, plaene, planId, StackedCountList, ref stripeId, ref RecId);
                                    readingHauptplanWithSeparationcut = true;
                                    break;
                                case "MA205":
                                    _parseParts.ParseMA205(splitArray, plaene, planId);
                                    break;
                                case "MA100":
                                    _parseParts.ParseMA100(splitArray, plaene);
                                    break;
                                case "MA220":
                                    _parseParts.ParseMA220(splitArray, plaene, planId);
                                    break;
                                case "MA250":
                                    _parseParts.ParseMA250(splitArray, plaene, planId);
                                    break;
                                case "MA600":
                                    _parseParts.ParseMA600(plaene, planId, splitArray);
                                    break;
                                case "MA700":
                                    _parseParts.ParseMA700(plaene, planId, splitArray);
                                    break;
                                case "MA605":
                                    // Unlike the other cut parsers, MA605 and MA400 return the
                                    // rectangle counter and change SchnittNr by reference. They
                                    // also leave the header flag untouched.
                                    RecId = _parseParts.ParseMA605(plaene, planId, splitArray, RecId, ref SchnittNr);
                                    break;
                                case "MA400":
                                    RecId = _parseParts.ParseMA400(plaene, planId, splitArray, RecId, ref SchnittNr);
                                    break;
                                case "MA610":
                                    // Each cut parser from here on gets the current RecId and the
                                    // row guid, returns the next SchnittNr, and clears the header
                                    // flag.
                                    SchnittNr = _parseParts.ParseMA610(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA619":
                                    SchnittNr = _parseParts.ParseMA619(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA620":
                                    SchnittNr = _parseParts.ParseMA620(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA625":
                                    SchnittNr = _parseParts.ParseMA625(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA630":
                                    SchnittNr = _parseParts.ParseMA630(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA640":
                                    SchnittNr = _parseParts.ParseMA640(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA650":
                                    SchnittNr = _parseParts.ParseMA650(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA660":
                                    SchnittNr = _parseParts.ParseMA660(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA611":
                                    SchnittNr = _parseParts.ParseMA611(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA621":
                                    SchnittNr = _parseParts.ParseMA621(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA626":
                                    SchnittNr = _parseParts.ParseMA626(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA631":
                                    SchnittNr = _parseParts.ParseMA631(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA641":
                                    SchnittNr = _parseParts.ParseMA641(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA651":
                                    SchnittNr = _parseParts.ParseMA651(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA661":
                                    SchnittNr = _parseParts.ParseMA661(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA410":
                                    SchnittNr = _parseParts.ParseMA410(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA419":
                                    SchnittNr = _parseParts.ParseMA419(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA420":
                                    SchnittNr = _parseParts.ParseMA420(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA430":
                                    SchnittNr = _parseParts.ParseMA430(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA440":
                                    SchnittNr = _parseParts.ParseMA440(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA450":
                                    SchnittNr = _parseParts.ParseMA450(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA460":
                                    SchnittNr = _parseParts.ParseMA460(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA411":
                                    SchnittNr = _parseParts.ParseMA411(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA421":
                                    SchnittNr = _parseParts.ParseMA421(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA431":
                                    SchnittNr = _parseParts.ParseMA431(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA441":
                                    SchnittNr = _parseParts.ParseMA441(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA451":
                                    SchnittNr = _parseParts.ParseMA451(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA461":
                                    SchnittNr = _parseParts.ParseMA461(splitArray, plaene, planId, RecId, MA010rowGuid, SchnittNr);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA300":
                                    // plaene is passed by ref here, so this parser may replace the
                                    // Plaene object that the rest of the method uses.
                                    stripeId = _parseParts.ParseMA300(ref plaene, planId, splitArray, stripeId, ref RecId);
                                    break;
                                case "MA310":
                                    // Only MA310, MA311 and MA319 learn whether they follow an
                                    // MA200 row. The flag is cleared right after, so the next
                                    // rectangle sees false.
                                    RecId = _parseParts.ParseMA310(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId, readingHauptplanWithSeparationcut);
                                    readingHauptplanWithSeparationcut = false;

                                    break;
                                case "MA319":
                                    RecId = _parseParts.ParseMA319(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId, readingHauptplanWithSeparationcut);
                                    readingHauptplanWithSeparationcut = false;

                                    break;
                                case "MA320":
                                    // Rectangle parsers from MA320 on take the current stripe and
                                    // return the next RecId without the header flag.
                                    RecId = _parseParts.ParseMA320(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA325":
                                    RecId = _parseParts.ParseMA325(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA330":
                                    RecId = _parseParts.ParseMA330(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA340":
                                    RecId = _parseParts.ParseMA340(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA350":
                                    RecId = _parseParts.ParseMA350(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA360":
                                    RecId = _parseParts.ParseMA360(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA311":
                                    RecId = _parseParts.ParseMA311(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId, readingHauptplanWithSeparationcut);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA321":
                                    RecId = _parseParts.ParseMA321(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA326":
                                    RecId = _parseParts.ParseMA326(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA331":
                                    RecId = _parseParts.ParseMA331(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA341":
                                    RecId = _parseParts.ParseMA341(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA351":
                                    RecId = _parseParts.ParseMA351(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                case "MA361":
                                    RecId = _parseParts.ParseMA361(plaene, planId, splitArray, stripeId, MA010rowGuid, RecId);
                                    readingHauptplanWithSeparationcut = false;
                                    break;
                                // This tag is only logged. Reading continues, so rows after MA999
                                // are still dispatched.
                                case "MA999":
                                    Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Info.Write("EOF reached: {0}".FormatWith(row));
                                    // File Ende
                                    break;
                                default:
                                    // Empty lines land here too, because splitting an empty string
                                    // yields one empty field.
                                    if (!warningShowed)
                                    {
                                        Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Warning.Write("File parse error: separator in file [{0}] is unknown, check file encoding!".FormatWith(row));
                                        warningShowed = true;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Warning.Write("Can't split row: [{0}] is unknown!".FormatWith(row));
                        }
                    }
                }

                // Without a header the read returns null. _components already holds the newly
                // parsed rows, while _plaene keeps the previous model.
                if (plaene.Info == null) 
                {
                    Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Warning.Write("Can't read plan header from file!".FormatWith(filename));
                    return null;
                }
                // ToArray takes a snapshot of the values first. Every component receives the
                // header's Description, Currency, Unit, FileDate and OpenSydevanPath.
                foreach (var c in _components.Values.ToArray())
                {
                    c.Auftrag = plaene.Info.Description;
                    c.Waehrung = plaene.Info.Currency;
                    c.Einheit = plaene.Info.Unit;
                    c.Datum = plaene.Info.FileDate;
                    c.OpenSydevanFile = plaene.Info.OpenSydevanPath;
                }

                // A header without plans is returned as it is: no positioning, no workflow, and
                // _plaene is not updated.
                if (plaene.PlanList == null) 
                {
                    Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Warning.Write("Can't read plan list from file!".FormatWith(filename));
                    return plaene;
                }

                // plannrfuerStack is 1-based and both values must be above 0. For example,
                // plannrfuerStack 2 with stack 3 sets PlanList[1].Plattendaten.Stapel to 3. A plan
                // number past the end throws, and the catch turns that into a null result.
                if (plannrfuerStack > 0 && stack > 0) {
                    plaene.PlanList[plannrfuerStack - 1].Plattendaten.Stapel = stack;
                }
                

                // At this point all plans share the one _components instance; the typed plans get
                // their own dictionaries further down.
                foreach (IPlan plan in plaene.PlanList)
                {
                    plan.Components = _components;
                }

                // plaene.Components gets its own dictionary, so clearing _components on the next
                // read does not empty it.
                plaene.Components = new Dictionary<int, IBauteil>(_components);
                p = plaene;
                // With false, Positioning positions every plan in place without taking the first
                // one out. p and plaene still refer to the same object here.
                Positioning(ref p, false);

                if (p.PlanList == null) {
                    return p;
                }

                // Second pass over the positioned plans: copy the component table and set missing
                // textures from the grain flag.
                foreach (IPlan plan in p.PlanList)
                {

                    // A rectangle without texture gets Laengsmaserung when any of its component
                    // ids has Maserung set. Rectangles that already have a texture keep it.
                    if (plan is HauptPlan)
                    {
                        plan.Components = new Dictionary<int, IBauteil>(_components);
                        // Texturänderung vornehmen falls Maserung hinter dem Bauteil steht
                        foreach (IStreifen streifen in plan.StreifenList)
                        {
                            foreach (IRechteck rechteck in streifen.BauteilList)
                            {
                                if (rechteck.Texture == TextureType.Keine)
                                {
                                    foreach (KeyValuePair<int, int> kvPair in rechteck.IdList)
                                    {
                                        if (plan.GetComponentbyId(kvPair.Key).Maserung)
                                        {
                                            rechteck.Texture = TextureType.Laengsmaserung;
                                        }
                                    }
                                }
                            }
                        }
                        // Marks the final rectangle of the final stripe. An empty stripe or
                        // rectangle list makes Last() throw, which ends the read through the
                        // catch.
                        plan.StreifenList.Last().BauteilList.Last().LastInPlan = true;
                    }
                    else if (plan is QuerstreifenHauptPlan)
                    {
                        plan.Components = new Dictionary<int, IBauteil>(_components);
                        // Texturänderung vornehmen falls Maserung hinter dem Bauteil steht
                        foreach (IStreifen streifen in plan.StreifenList)
                        {
                            foreach (IRechteck rechteck in streifen.BauteilList)
                            {
                                if (rechteck.Texture == TextureType.Keine)
                                {
                                    foreach (KeyValuePair<int, int> kvPair in rechteck.IdList)
                                    {
                                        if (plan.GetComponentbyId(kvPair.Key).Maserung)
                                        {
                                            rechteck.Texture = TextureType.Laengsmaserung;
                                        }
                                    }
                                }
                            }
                        }
                        plan.StreifenList.Last().BauteilList.Last().LastInPlan = true;
                    }
                    else if (plan is KopfPlan)
                    {
                        // Head plans use Querlaengsmaserung for all three parts (cross head, long
                        // head and main part), each only when that part and its stripe list are
                        // present.
                        plan.Components = new Dictionary<int, IBauteil>(_components);
                        if (plan.Querkopf != null && plan.Querkopf.StreifenList != null)
                        {
                            foreach (IStreifen streifen in plan.Querkopf.StreifenList)
                            {
                                foreach (IRechteck rechteck in streifen.BauteilList)
                                {
                                    if (rechteck.Texture == TextureType.Keine)
                                    {
                                        foreach (KeyValuePair<int, int> kvPair in rechteck.IdList)
                                        {
                                            if (plan.GetComponentbyId(kvPair.Key).Maserung)
                                            {
                                                rechteck.Texture = TextureType.Querlaengsmaserung;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (plan.Laengskopf != null && plan.Laengskopf.StreifenList != null)
                        {
                            foreach (IStreifen streifen in plan.Laengskopf.StreifenList)
                            {
                                foreach (IRechteck rechteck in streifen.BauteilList)
                                {
                                    if (rechteck.Texture == TextureType.Keine)
                                    {
                                        foreach (KeyValuePair<int, int> kvPair in rechteck.IdList)
                                        {
                                            if (plan.GetComponentbyId(kvPair.Key).Maserung)
                                            {
                                                rechteck.Texture = TextureType.Querlaengsmaserung;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (plan.Hauptplan != null && plan.Hauptplan.StreifenList != null)
                        {
                            foreach (IStreifen streifen in plan.Hauptplan.StreifenList)
                            {
                                foreach (IRechteck rechteck in streifen.BauteilList)
                                {
                                    if (rechteck.Texture == TextureType.Keine)
                                    {
                                        foreach (KeyValuePair<int, int> kvPair in rechteck.IdList)
                                        {
                                            if (plan.GetComponentbyId(kvPair.Key).Maserung)
                                            {
                                                rechteck.Texture = TextureType.Querlaengsmaserung;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (p.PlanList == null) 
                {
                    return p;    
                }

                // Cross-head rectangles are transposed after positioning: X swaps with Y, and
                // Laenge swaps with Breite. For example, X 10, Y 200, Laenge 500, Breite 300
                // become X 200, Y 10, Laenge 300, Breite 500.
                foreach (IPlan plan in p.PlanList)
                {
                    if (plan.Querkopf != null && plan.Querkopf.StreifenList != null &&
                        plan.Querkopf.StreifenList.Count() > 0)
                    {
                        foreach (var ST in plan.Querkopf.StreifenList)
                        {
                            foreach (var RE in ST.BauteilList)
                            {
                                var y = RE.X;
                                var x = RE.Y;
                                var l = RE.Laenge;
                                var b = RE.Breite;
                                RE.X = x;
                                RE.Y = y;
                                RE.Laenge = b;
                                RE.Breite = l;
                            }
                        }
                    }
                }

                // Each top-level plan gets its own workflow plan set. The set is built, stacked,
                // positioned and unstacked below, then stored in plan.WorkflowPlaene.
                for (int i = 0; i < p.PlanList.Count; i++)
                {

                    // The cast yields null for entries that are not Plan. The type checks below
                    // are then false and BuildingWorkflow is skipped.
                    Plan plan = p.PlanList[i] as Plan;

                    {
                        // True when any stripe of a main plan has a positive Freischnittbreite;
                        // the value is handed to BuildingWorkflow.
                        var freischnittbreiteOverZero = false;
                        if (plan is HauptPlan || plan is QuerstreifenHauptPlan)
                        {
                            // Just check if theres a cutting strip.
                            foreach (IStreifen streifen in plan.StreifenList)
                            {
                                if (streifen.Streifendaten.Freischnittbreite > 0)
                                {
                                    freischnittbreiteOverZero = true;
                                    break;
                                }
                            }
                        }

                        // A new, empty set for each plan; BuildingWorkflow fills it through the
                        // ref argument.
                        IPlaene workflowPlaene = new Plaene();
                        if (plan is HauptPlan || plan is QuerstreifenHauptPlan)
                        {
                            // Set Plan so it reaches the plate turn table
                            if (plan.StreifenList.Last().Streifendaten.Streifenbreite >= minimumWidthForAutoTurnTable)
                            {
                                // Applies when the last stripe is at least
                                // minimumWidthForAutoTurnTable wide. With a last stripe of 800 and
                                // a minimum of 600, the plate turns back at the end, with
                                // turn-table length 800 and turn-table width equal to the plate
                                // Laenge.
                                plan.TurnTableSettings.TurnBackAtEnd = true;
                                plan.TurnTableSettings.PlateLengthForTurnTable = plan.StreifenList.Last().Streifendaten.Streifenbreite;
                                plan.TurnTableSettings.PlateWidthForTurnTable = plan.Plattendaten.Laenge;
                            }
                        }
                        // Every QuerstreifenHauptPlan starts with a turn. This flag picks the
                        // branch of the turn-table block further down.
                        if (plan is QuerstreifenHauptPlan)
                        {
                            plan.TurnTableSettings.TurnAtBeginning = true;
                        }

                        if (plan != null)
                        {
                            // StripeStacking merges one group of stackable workflow plans per call
                            // and returns 1 when it did. The empty loop that follows repeats it
                            // until it returns 0. Indices are re-read on each call because every
                            // merge removes plans from the list.
                            PlanProcessWorkflow.BuildingWorkflow(plan, ref workflowPlaene, freischnittbreiteOverZero);
                        }
                        // stripe stacking
                        while (StripeStacking(ref workflowPlaene) == 1)
                        {
                        }


                        for (int j = 0; j < workflowPlaene.PlanList.Count(); j++)
                        {
                            for (int k = 0; k < workflowPlaene.PlanList[j].StreifenList.Count; k++)
                            {
                                for (int l = 0; l < workflowPlaene.PlanList[j].StreifenList[k].BauteilList.Count; l++)
                                {
                                    if (workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid == null ||
                                        workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid.Count <= 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // The width test is ">= 0", so for main plans this block applies to any
                        // non-negative last stripe width. It replaces the flags set before
                        // BuildingWorkflow.
                        if (plan is HauptPlan || plan is QuerstreifenHauptPlan)
                        {
                            // Set Plan so it reaches the plate turn table
                            // Set Rest so it reaches the plate turn table

                            if (plan.StreifenList.Last().Streifendaten.Streifenbreite >= 0)
                            {
                                // With TurnAtBeginning set (cross-stripe plans), the plan and the
                                // first workflow plan turn back at the end. Otherwise both turn at
                                // the end without turning back. Both use the last stripe width as
                                // turn-table length and the plate Laenge as width.
                                if (plan.TurnTableSettings.TurnAtBeginning)
                                {
                                    // Set Plan so it reaches the plate turn table
                                    plan.TurnTableSettings.TurnBackAtEnd = true;
                                    plan.TurnTableSettings.PlateLengthForTurnTable = plan.StreifenList.Last().Streifendaten.Streifenbreite;
                                    plan.TurnTableSettings.PlateWidthForTurnTable = plan.Plattendaten.Laenge;

                                    // Set Rest so it reaches the plate turn table
                                    workflowPlaene.PlanList[0].TurnTableSettings.TurnBackAtEnd = true;
                                    workflowPlaene.PlanList[0].TurnTableSettings.PlateLengthForTurnTable =
                                        plan.StreifenList.Last().Streifendaten.Streifenbreite;
                                    workflowPlaene.PlanList[0].TurnTableSettings.PlateWidthForTurnTable =
                                        plan.Plattendaten.Laenge;
                                }
                                else
                                {
                                    // For a HauptPlan this overrides the TurnBackAtEnd set by the
                                    // minimum-width check above, whatever that check decided.
                                    plan.TurnTableSettings.TurnAtEnd = true;
                                    plan.TurnTableSettings.TurnBackAtEnd = false;
                                    plan.TurnTableSettings.PlateLengthForTurnTable = plan.StreifenList.Last().Streifendaten.Streifenbreite;
                                    plan.TurnTableSettings.PlateWidthForTurnTable = plan.Plattendaten.Laenge;

                                    // Set Rest so it reaches the plate turn table
                                    workflowPlaene.PlanList[0].TurnTableSettings.TurnAtEnd = true;
                                    workflowPlaene.PlanList[0].TurnTableSettings.TurnBackAtEnd = false;
                                    workflowPlaene.PlanList[0].TurnTableSettings.PlateLengthForTurnTable =
                                        plan.StreifenList.Last().Streifendaten.Streifenbreite;
                                    workflowPlaene.PlanList[0].TurnTableSettings.PlateWidthForTurnTable =
                                        plan.Plattendaten.Laenge;
                                }
                            }
                        }

                        // Set Rest so it reaches the plate turn table
                        if (plan is HauptPlan && workflowPlaene.PlanList.Count > 1 &&
                            workflowPlaene.PlanList[1].StreifenList.Last().Streifendaten.Streifenbreite >= 0)
                        {
                            // Needs at least two workflow plans. The second one is set from its
                            // own last stripe and plate: for a HauptPlan it turns back at the end,
                            // for any other plan it turns at the end.
                            workflowPlaene.PlanList[1].TurnTableSettings.TurnBackAtEnd = true;
                            workflowPlaene.PlanList[1].TurnTableSettings.PlateLengthForTurnTable =
                                workflowPlaene.PlanList[1].StreifenList.Last().Streifendaten.Streifenbreite;
                            workflowPlaene.PlanList[1].TurnTableSettings.PlateWidthForTurnTable =
                                workflowPlaene.PlanList[1].Plattendaten.Laenge;
                        }
                        else if (workflowPlaene.PlanList.Count > 1 &&
                                 workflowPlaene.PlanList[1].StreifenList.Last().Streifendaten.Streifenbreite >= 0)
                        {
                            // Here only TurnAtEnd is set; TurnBackAtEnd keeps whatever
                            // BuildingWorkflow left.
                            workflowPlaene.PlanList[1].TurnTableSettings.TurnAtEnd = true;
                            workflowPlaene.PlanList[1].TurnTableSettings.PlateLengthForTurnTable =
                                workflowPlaene.PlanList[1].StreifenList.Last().Streifendaten.Streifenbreite;
                            workflowPlaene.PlanList[1].TurnTableSettings.PlateWidthForTurnTable =
                                workflowPlaene.PlanList[1].Plattendaten.Laenge;
                        }


                        // Runs after the blocks above, so the final workflow plan ends with both
                        // turn flags cleared, even when it is the first or second plan set there.
                        workflowPlaene.PlanList.Last().TurnTableSettings.TurnAtEnd = false;
                        workflowPlaene.PlanList.Last().TurnTableSettings.TurnBackAtEnd = false;



                        // With true, Positioning takes out the first workflow plan (and the second
                        // if it is a KopfPlan), positions the rest, and puts copies of the removed
                        // ones back at the front.
                        Positioning(ref workflowPlaene, true);
                        for (int j = 0; j < workflowPlaene.PlanList.Count(); j++)
                        {
                            for (int k = 0; k < workflowPlaene.PlanList[j].StreifenList.Count; k++)
                            {
                                for (int l = 0; l < workflowPlaene.PlanList[j].StreifenList[k].BauteilList.Count; l++)
                                {
                                    if (workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid == null ||
                                        workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid.Count <= 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // Splits stacked workflow plans that exceed the table width or sawing
                        // height into several plans.
                        UnstackPlans(ref workflowPlaene);

                        for (int j = 0; j < workflowPlaene.PlanList.Count(); j++)
                        {
                            for (int k = 0; k < workflowPlaene.PlanList[j].StreifenList.Count; k++)
                            {
                                for (int l = 0; l < workflowPlaene.PlanList[j].StreifenList[k].BauteilList.Count; l++)
                                {
                                    if (workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid == null ||
                                        workflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid.Count <= 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }


                        // The plan keeps a new Plaene built from the working set rather than the
                        // local object itself.
                        plan.WorkflowPlaene = new Plaene(workflowPlaene);

                        for (int j = 0; j < plan.WorkflowPlaene.PlanList.Count(); j++)
                        {
                            for (int k = 0; k < plan.WorkflowPlaene.PlanList[j].StreifenList.Count; k++)
                            {
                                for (int l = 0; l < plan.WorkflowPlaene.PlanList[j].StreifenList[k].BauteilList.Count; l++)
                                {
                                    if (plan.WorkflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid == null ||
                                        plan.WorkflowPlaene.PlanList[j].StreifenList[k].BauteilList[l].guid.Count <= 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // KopfPlan and HauptPlan entries are replaced by new instances built from
                        // the processed plan; other plan types keep their instance.
                        if (plan is KopfPlan)
                        {
                            p.PlanList[i] = new KopfPlan((KopfPlan)plan);
                        }
                        else if (plan is HauptPlan)
                        {
                            p.PlanList[i] = new HauptPlan((HauptPlan)plan);
                        }

                    }
                }
                // Set only after every plan has gone through the pipeline, so GetInfo does not see
                // a half-built model from this call.
                _plaene = plaene;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a parser, is logged with file and stack. The
                // method then returns p, which is null or partly processed depending on where it
                // failed.
                Loggers.GetLoggerFor(typeof(PlanProcessModelService)).Error.Write("ReadData: {0}, stack: {1}".FormatWith(filename, stack), ex);
            }

            return p;
        }

        /// <summary>
        /// Computes rectangle positions plan by plan through Rechteck.CalculatePosition, carrying
        /// running position and rest-width values by reference. When _b is true, the first plan
        /// (and the second if it is a KopfPlan) is taken out, left unpositioned, and reinserted as
        /// a copy at the front afterwards. Main, cross-stripe, long-head, cross-head and plain head
        /// branches each choose the starting width differently. PlanList must hold at least one
        /// plan, because PlanList[0] is read even when _b is false.
        /// </summary>
        private void Positioning(ref IPlaene Plaene, bool _b)
        {
            // Posiioning

            if (Plaene.PlanList == null) {
                // A null list leaves the set untouched.
                return;
            }
            // These two objects are only reinserted when the matching flag below is set; otherwise
            // they are discarded.
            Plan Kopf = new KopfPlan();
            Plan Kopf1 = new KopfPlan();
            bool hasheadplans = false;
            bool isKopfKopfpl = false;
            // The second plan is removed first, so index 0 still points at the first plan for the
            // checks below.
            if (Plaene.PlanList.Count > 1 && Plaene.PlanList[1] is KopfPlan && _b)
            {
                Kopf1 = new KopfPlan(Plaene.PlanList[1]);
                hasheadplans = true;
                isKopfKopfpl = true;
                Plaene.PlanList.RemoveAt(1);
            }
            // Kopf behandlung
            if (Plaene.PlanList[0] is KopfPlan && _b)
            {
                // Each branch copies the first plan through the constructor of its type. A first
                // plan that is neither KopfPlan nor HauptPlan is copied as a
                // QuerstreifenHauptPlan.
                Kopf = new KopfPlan(Plaene.PlanList[0]);
                hasheadplans = true;
                Plaene.PlanList.RemoveAt(0);
            }
            else if (Plaene.PlanList[0] is HauptPlan && _b)
            {
                Kopf = new HauptPlan(Plaene.PlanList[0]);
                hasheadplans = true;
                Plaene.PlanList.RemoveAt(0);
            }
            else if (_b)
            {
                Kopf = new QuerstreifenHauptPlan(Plaene.PlanList[0]);
                hasheadplans = true;
                Plaene.PlanList.RemoveAt(0);
            }

            foreach (IPlan plan in Plaene.PlanList)
            {

                // Cross-stripe main plan: positions run across all stripes. The width is either
                // the plate Breite or rebuilt from the lower rest width.
                if (plan is QuerstreifenHauptPlan)

                {
                    double posX = 0;
                    double posY = 0;
                    double posRestX = 0;
                    double RestX = 0;
                    double RestY = 0;
                    bool _restVorneHinten = false;
                    // The configured rest side is read first. A rest rectangle (see isRest) at the
                    // start of the first stripe forces the flag to true.
                    Messenger.Default.Send(new NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", (bool value) =>
                    {
                        _restVorneHinten = value;
                    })); 
                    if (isRest(plan.StreifenList[0].BauteilList[0])) {
                        _restVorneHinten = true;
                    }

                    double PlateWidth;

                    // && binds tighter than ||, so the rebuilt width is used when the first cut
                    // has a non-zero Mass, or when the rest flag is set.
                    if (plan.SchnittList != null && plan.SchnittList.Any()
                    && !plan.SchnittList[0].Mass.Equals(0) || _restVorneHinten)
                    {
                        // Rebuilt width: BesBreiteUnten, minus half the first stripe's
                        // Freischnittbreite, plus for each stripe its width, the kerf and its
                        // Freischnittbreite. With BesBreiteUnten 100, stripes 300 and 400, kerf 4
                        // and no Freischnittbreite, this gives 100 + 304 + 404 = 808.
                        PlateWidth = plan.Plattendaten.BesBreiteUnten;
                        PlateWidth -= plan.StreifenList[0].Streifendaten.Freischnittbreite / 2;

                        foreach (var St in plan.StreifenList)
                        {
                            PlateWidth += St.Streifendaten.Streifenbreite + _sawBladeWidth + St.Streifendaten.Freischnittbreite; 
                        }
                    }
                    else
                    {
                        PlateWidth = plan.Plattendaten.Breite;
                    }
                    foreach (var St in plan.StreifenList)
                    {



                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            // Entries that are not Rechteck are skipped and do not move the
                            // positions.
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                // A missing texture is taken from the grain flag of the first
                                // component id only.
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung
                                        ? TextureType.Laengsmaserung
                                        : TextureType.Keine;
                                }
                                // All position values go by reference, so each call continues from
                                // the previous rectangle's values. The previous rectangle, the
                                // whole list and the index are passed as well.
                                RE.CalculatePosition(ref posX, ref posY, ref posRestX, ref PlateWidth, ref RestX,
                                    ref RestY, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }

                        // After each stripe, its share comes off again: 808 drops to 504 after the
                        // first stripe and to 100 after the second. Each stripe's calls therefore
                        // see the width remaining from that stripe on.
                        PlateWidth -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite;
                        PlateWidth -= _sawBladeWidth;
                        // posRestX restarts at each stripe, while the X and Y positions carry
                        // over.
                        posRestX = 0;


                    }

                } 
                else if (plan is HauptPlan)
                {
                    double posx = 0;
                    double posy = 0;
                    double posRestX = 0;
                    double RestX = 0;
                    double RestY = 0;
                    bool _restVorneHinten = false;
                    Messenger.Default.Send(new NotificationMessageAction<bool>("GetCutPlansRemainingPieceBack", (bool value) =>
                    {
                        _restVorneHinten = value;
                    })); 
                    if (isRest(plan.StreifenList[0].BauteilList[0])) {
                        _restVorneHinten = true;
                    }

                    double PlateWidth;

                    // Both rebuilt-width branches need _restVorneHinten and compute the same
                    // value. For a main plan, only the rest flag decides between the rebuilt width
                    // and the plate Breite.
                    if (plan.SchnittList != null && plan.SchnittList.Any()
                    && !plan.SchnittList[0].Mass.Equals(0) && _restVorneHinten)
                    {
                        PlateWidth = plan.Plattendaten.BesBreiteUnten;
                        PlateWidth -= plan.StreifenList[0].Streifendaten.Freischnittbreite / 2;
                        foreach (var St in plan.StreifenList)
                        {
                            PlateWidth += St.Streifendaten.Streifenbreite + _sawBladeWidth + St.Streifendaten.Freischnittbreite;
                        }
                    }
                    else if (_restVorneHinten)
                    {
                        PlateWidth = plan.Plattendaten.BesBreiteUnten;
                        PlateWidth -= plan.StreifenList[0].Streifendaten.Freischnittbreite / 2;
                        foreach (var St in plan.StreifenList)
                        {
                            PlateWidth += St.Streifendaten.Streifenbreite + _sawBladeWidth + St.Streifendaten.Freischnittbreite;
                        }
                    }else
                    {
                        // Without the rest flag, the plate Breite is the starting width.
                        PlateWidth = plan.Plattendaten.Breite;
                    }

                    foreach (var St in plan.StreifenList)
                    {
                        

                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {

                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung
                                        ? TextureType.Laengsmaserung
                                        : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref posx, ref posy, ref posRestX, ref PlateWidth, ref RestX,
                                    ref RestY, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }
                        PlateWidth -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite;
                        PlateWidth -= _sawBladeWidth;
                        posRestX = 0;

                    }
                }
                else if (plan.Laengskopf != null && plan.Laengskopf.StreifenList != null && plan.Trennschnitt != null)
                {
                    if (plan.Trennschnitt != null)
                    {
                        var trennschnitt = plan.Trennschnitt.Mass;
                    }
                    double posx = 0;
                    // Long-head plan: the working width is the plate Laenge minus the separation
                    // cut and one kerf, for example 2800 - 600 - 4 = 2196.
                    double PlateWidth = plan.Plattendaten.Laenge - plan.Trennschnitt.Mass - SawBladeWidth;

                    // The values go to CalculatePosition in a different order than in the other
                    // branches: RestX in the first slot, posx in the second, and so on. Most of
                    // them start from the working width.
                    double RestX = PlateWidth;
                    double RestY = PlateWidth;
                    double BreiteRest = plan.Plattendaten.Breite;

                    double BreiteRest2 = PlateWidth;
                    double RestY2 = PlateWidth;

                    // After each long-head stripe, BreiteRest shrinks by the stripe width,
                    // Freischnittbreite and kerf, and RestY returns to the working width.
                    foreach (var St in plan.Laengskopf.StreifenList)
                    {
                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung ? TextureType.Laengsmaserung : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref RestX, ref posx, ref RestY, ref BreiteRest, ref BreiteRest2, ref RestY2, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }
                        BreiteRest -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite;
                        BreiteRest -= _sawBladeWidth;
                        RestY = PlateWidth;
                    }

                    // The main part of this plan starts again from zero with the plate Breite,
                    // using the same argument order as the long head.
                    RestX = 0;
                    posx = 0;
                    RestY = 0;
                    BreiteRest = plan.Plattendaten.Breite;
                    BreiteRest2 = 0;
                    RestY2 = 0;
                    foreach (var St in plan.Hauptplan.StreifenList)
                    {
                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung ? TextureType.Laengsmaserung : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref RestX, ref posx, ref RestY, ref BreiteRest, ref BreiteRest2, ref RestY2, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }

                        BreiteRest -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite;
                        BreiteRest -= _sawBladeWidth;
                        RestY = 0;
                    }
                }
                else if (plan.Querkopf != null && plan.Querkopf.StreifenList != null)
                {
                    if (plan.Trennschnitt != null)
                    {
                        var Trennschnitt = plan.Trennschnitt.Mass;
                    }
                    else
                    {
                        var Trennschnitt = plan.Querkopf.Plattendaten.Breite;
                    }
                    double posx = 0;
                    double posy = 0;
                    double posRestX = 0;
                    // Cross-head plan: the cross-head stripes are positioned against the plate
                    // Laenge, and the main part afterwards against the plate Breite.
                    double PlateWidth = plan.Plattendaten.Laenge;

                    double RestX = 0;
                    double RestY = 0;

                    // After each cross-head stripe, PlateWidth shrinks by width, Freischnittbreite
                    // and kerf, and posRestX restarts, as in the main-plan branches.
                    foreach (var St in plan.Querkopf.StreifenList)
                    {
                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung ? TextureType.Laengsmaserung : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref posx, ref posy, ref posRestX, ref PlateWidth, ref RestX, ref RestY, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }
                        PlateWidth -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite;
                        PlateWidth -= _sawBladeWidth;
                        posRestX = 0;
                    }


                    var plateWidth = plan.Plattendaten.Breite;
                    var plateLaenge = plan.Plattendaten.Laenge;
                    posx = 0;
                    posy = 0;
                    posRestX = 0;
                    // Position values restart for the main part, so its coordinates do not
                    // continue from the cross head.
                    PlateWidth = plan.Plattendaten.Breite;

                    RestX = 0;
                    RestY = 0;

                    foreach (var St in plan.Hauptplan.StreifenList)
                    {
                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung ? TextureType.Laengsmaserung : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref posx, ref posy, ref posRestX, ref PlateWidth, ref RestX, ref RestY, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }

                        // Stripe width, Freischnittbreite and kerf come off in one statement here;
                        // the result equals the two-step form of the main-plan branches.
                        PlateWidth -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite + _sawBladeWidth;
                        posRestX = 0;
                    }
                }
                else if (plan.Hauptplan != null && plan.Hauptplan.StreifenList != null)
                {
                    // Head plan with only a main part: plain positioning against the plate Breite.
                    double posx = 0;
                    double posy = 0;
                    double posRestX = 0;
                    double PlateWidth = plan.Plattendaten.Breite;

                    double RestX = 0;
                    double RestY = 0;
                    foreach (var St in plan.Hauptplan.StreifenList)
                    {
                        for (int j = 0; j < St.BauteilList.Count; j++)
                        {
                            var RE = St.BauteilList[j] as Rechteck;
                            if (RE != null)
                            {
                                if (RE.IdList.Any() && RE.Texture == TextureType.Keine)
                                {
                                    RE.Texture = plan.GetComponentbyId(RE.IdList.Keys.First()).Maserung ? TextureType.Laengsmaserung : TextureType.Keine;
                                }
                                RE.CalculatePosition(ref posx, ref posy, ref posRestX, ref PlateWidth, ref RestX,
                                    ref RestY, j > 0 ? St.BauteilList[j - 1] : null, St.BauteilList, j, SawBladeWidth);
                            }
                        }

                        PlateWidth -= St.Streifendaten.Streifenbreite + St.Streifendaten.Freischnittbreite + _sawBladeWidth;
                        posRestX = 0;
                    }
                }
            }

            
            // Kopf1 is inserted first and Kopf in front of it, which restores the original order
            // of the two removed plans.
            if (isKopfKopfpl)
            {
                Plaene.PlanList.Insert(0, Kopf1);
            }
            if (hasheadplans)
            {
                // After reinsertion, only a HauptPlan at the front gets First set.
                Plaene.PlanList.Insert(0, Kopf);
                if (Plaene.PlanList.First() is HauptPlan)
                {
                    Plaene.PlanList.First().First = true;
                }
            }
        }

        /// <summary>
        /// Gibt alle Komponeneten an einer bestimmeten stelle im Plan zurück.
        /// </summary>
        /// <returns>Komponeneten</returns>
        public IDictionary<int, IBauteil> GetComponentInfo()
        {
            // Returns the live dictionary rather than a copy, so the caller sees the next ReadData
            // clear it.
            return _components;
        }

        /// <summary>
        /// Looks up the components of the rectangle carrying the given guid in the last fully read
        /// model.
        /// </summary>
        public IList<IBauteil> GetInfo(Guid guid)
        {
            // Stays empty when nothing has been read yet or when no rectangle holds the guid.
            IList<IBauteil> components = new List<IBauteil>();

            if (_plaene != null)
            {
                foreach (IPlan plan in _plaene.PlanList)
                {
                    // Main plans search their own stripes. Other plans search the main part, long
                    // head and cross head in that order, each only while nothing has been found.
                    // The first plan with a hit ends the search.
                    if (plan is HauptPlan || plan is QuerstreifenHauptPlan)
                    {
                        components = GetElements(guid, plan.StreifenList, plan);
                        if (components == null || !(components.Count > 0))
                        {
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        if (plan.Hauptplan != null && plan.Hauptplan.StreifenList != null && !components.Any())
                        {
                            components = GetElements(guid, plan.Hauptplan.StreifenList, plan);
                        }
                        if (plan.Laengskopf != null && plan.Laengskopf.StreifenList != null && !components.Any())
                        {
                            components = GetElements(guid, plan.Laengskopf.StreifenList, plan);
                        }
                        if (plan.Querkopf != null && plan.Querkopf.StreifenList != null && !components.Any())
                        {
                            components = GetElements(guid, plan.Querkopf.StreifenList, plan);
                        }
                        // A plan without a hit moves the search to the next plan; the components
                        // list then still holds the empty result.
                        if (!(components != null && (components.Count > 0)))
                        {
                            continue;
                        }
                        break;
                    }
                }
            }
            return components;
        }

        /// <summary>
        /// Gibt die Infos der Componenten an bestimmter Stelle im Plan zurück.
        /// </summary>
        /// <param name="guid">Guid der Componenten</param>
        /// <param name="stripes">Streifenliste</param>
        /// <param name="plan">Plan</param>
        /// <returns>Componenten Information</returns>
        private IList<IBauteil> GetElements(Guid guid, IEnumerable<IStreifen> stripes, IPlan plan)
        {
            // Returns the components of the first rectangle whose guid list holds the guid, or an
            // empty list.
            IList<IBauteil> components = new List<IBauteil>();
            foreach (IStreifen strip in stripes)
            {
                foreach (IRechteck rectangle in strip.BauteilList)
                {
                    if (rectangle.guid.Contains(guid))
                    {
                        var bauteile = new List<IBauteil>();
                        var skippedIds = new List<int>();
                        // One entry per distinct component id. The count stored in IdList is
                        // ignored, so a rectangle with {5: 3} still yields one component.
                        foreach (var kvPair in rectangle.IdList.Where(kvPair => !skippedIds.Contains(kvPair.Key)))
                        {
                            skippedIds.Add(kvPair.Key);
                            bauteile.Add(new MA010(GetComponent(kvPair.Key)));
                        }
                        foreach (var bauteil in bauteile)
                        {
                            // PlanId is set on the new MA010 object, tagging it with the
                            // Schnittplannummer of the plan where it was found.
                            bauteil.PlanId = plan.Plattendaten.Schnittplannummer;
                            components.Add(bauteil);
                        }

                        // The search stops at the first matching rectangle, even if other
                        // rectangles hold the same guid.
                        return !components.Any() ? new List<IBauteil>() : components;
                    }
                }
            }
            return components;
        }

        /// <summary>
        /// Gibt die Componentinformation des Teiles mit key zurück
        /// </summary>
        /// <param name="key">Identnummer</param>
        /// <returns>Teiledaten</returns>
        public IBauteil GetComponent(int key)
        {
            // Returns null when the table is empty or the key is missing; TryGetValue sets bauteil
            // to null on a miss.
            IBauteil bauteil = null;
            if (_components.Count > 0)
            {
                _components.TryGetValue(key, out bauteil);
            }
            return bauteil;
        }

        public IBauteil GetComponent(Guid guid)
        {
            var component = GetInfo(guid);
            // First component of the matching rectangle, or null when GetInfo finds none.
            return component.Any() ? component[0] : null;
        }

        /// <summary>
        /// Collects plans that occur at more than one position of the list. == compares references
        /// because both sides are typed IPlan, so distinct plan objects are not added, even with
        /// equal content.
        /// </summary>
        public IPlaene FindIdenticalPlaene(IPlaene inputPlaene, int pnr)
        {
            Plaene plaene = new Plaene();
            foreach (IPlan plan in inputPlaene.PlanList)
            {
                for (int i = 0; i < inputPlaene.PlanList.Count; i++)
                {
                    // Example: the same object at positions 0 and 2 is added twice, once while
                    // visiting position 0 and once while visiting position 2, since IndexOf
                    // reports 0 for both.
                    if (i != inputPlaene.PlanList.IndexOf(plan))
                    {
                        Plan plan1 = inputPlaene.PlanList[i] as Plan;
                        if (plan == inputPlaene.PlanList[i])
                        {
                            plaene.AddPlan(plan1);
                        }
                    }
                }
            }
            return plaene;
        }

        public void SaveData(IPlaene plans)
        {
        }

        /// <summary>
        /// The rectangle types MA319, MA419, MA619 and MA419Q count as rest pieces. Positioning
        /// checks the first rectangle of the first stripe with this method.
        /// </summary>
        private static bool isRest(IRechteck r)
        {
            if (r is MA319)
            {
                return true;
            }
            if (r is MA419)
            {
                return true;
            }
            if (r is MA619)
            {
                return true;
            }
            if (r is MA419Q)
            {
                return true;
            }
            return false;
        }

            /// <summary>
            /// Splits stacked workflow plans whose side-by-side count times stacking count exceeds
            /// what fits. For each plan from index 1 on, it computes how many plates fit next to
            /// each other (Tables) and over each other (Clamps). It then either reshapes the counts
            /// or moves the surplus into a new HauptPlan inserted right after that plan. The first
            /// plan's Stapel is the divisor in the clamp count, so it must not be 0.
            /// </summary>
            private void UnstackPlans(ref IPlaene plaene)
            {
                int Plates = 0;
                int test1 = 0;
                int minPlatesSidebySide = 0;
                int platesSidebySideTotal = 0;
                int Clamps = 0;
                int Tables = 0;
                double tablewidth = 0;
                // Although the message name speaks of plates, the answer is divided by the plate
                // Laenge below, so it acts as the usable table width.
                Messenger.Default.Send(new NotificationMessageAction<double>("GetNumberPlatesSideBySide", (double value) =>
                {
                    tablewidth = value;
                }));
                double sawingHeightMax = 0;
                // Divided by the plate Dicke below, so it acts as the maximum sawing height.
                Messenger.Default.Send(new NotificationMessageAction<double>("GetNumberPlatesOverEachOther", (double value) =>
                {
                    sawingHeightMax = value;
                }));
                bool intelligentStacking = false;
                Messenger.Default.Send(new NotificationMessageAction<bool>("GetIntelligentStripeStackingStatus", (bool value) =>
                {
                    intelligentStacking = value;
                }));

                var plcTotal = plaene.PlanList.Count;
                if (plaene.PlanList.Count > 1)
                {
                    // Index 0 is skipped. plcTotal is refreshed after each split, and the ii--
                    // there makes the loop look at the shrunk plan again.
                    for (int ii = 1; ii < plcTotal; ii++)
                    {
                        IPlan p = plaene.PlanList[ii];
                        // With intelligent stacking, the smaller of the clamp-based count and the
                        // plain width count is used.
                        if (intelligentStacking)
                        {
                            test1 = GetMaxPlatesSideBySide(p.Plattendaten.Laenge);
                            minPlatesSidebySide = (int) Math.Floor(tablewidth / p.Plattendaten.Laenge);
                            if (test1 > minPlatesSidebySide)
                            {
                                Tables = minPlatesSidebySide;
                            }
                            else
                            {
                                Tables = test1;
                            }
                        }
                        else
                        {
                            Tables = (int)Math.Floor(tablewidth / p.Plattendaten.Laenge);
                        }
                        // Starts with as many plates as fit the height, lowers the count until
                        // that many stacks of the first plan's Stapel and Dicke fit, then lowers
                        // it to a multiple of Stapel. Example with height 100, Dicke 19, Stapel 2:
                        // 5 gives 190, 4 gives 152, 3 gives 114, 2 gives 76, which fits and is
                        // even, so Clamps is 2.
                        Clamps = (int) Math.Floor(sawingHeightMax / p.Plattendaten.Dicke);
                        for (;
                            Clamps * plaene.PlanList[0].Plattendaten.Stapel * plaene.PlanList[0].Plattendaten.Dicke >
                            (int) Math.Floor(sawingHeightMax);
                            Clamps--)
                        {
                        }
                        
                        for (; Clamps % plaene.PlanList[0].Plattendaten.Stapel != 0; Clamps--)
                        {
                        }
                        // Both counts are held at 1 or more, so Plates is at least 1 and the
                        // modulo by Tables below cannot divide by 0.
                        if (Clamps < 1)
                        {
                            Clamps = 1;
                        }
                        if (Tables < 1)
                        {
                            Tables = 1;
                        }
                        Plates = Tables*Clamps;
                        // Total number of plates this workflow plan currently stands for.
                        platesSidebySideTotal = p.StripeStackingCount*p.StripeSidebySideCount;

                        // Cases are tried in order. All side by side: Tables 3 and total 2 give 2
                        // x 1. A full grid: Tables 3, Clamps 2 and total 6 give 3 x 2. A single
                        // column when the total is at most Clamps. Otherwise the plan is split.
                        if (platesSidebySideTotal <= Tables)
                        {
                            p.StripeSidebySideCount = platesSidebySideTotal;
                            p.StripeStackingCount = 1;
                        }
                        else if (platesSidebySideTotal <= Plates && platesSidebySideTotal%Tables == 0)
                        {
                            p.StripeSidebySideCount = Tables;
                            p.StripeStackingCount = platesSidebySideTotal/Tables;
                        }
                        else if (platesSidebySideTotal <= Clamps)
                        {
                            p.StripeSidebySideCount = 1;
                            p.StripeStackingCount = platesSidebySideTotal;
                        }
                        else
                        {
                            // The surplus, cutOff, moves to a new plan. If removing the remainder
                            // makes the total fit, cutOff is the remainder; otherwise it is the
                            // amount beyond Plates after that. With Tables 3 and Plates 6, total 7
                            // gives cutOff 1 and total 10 gives cutOff 10 - 1 - 6 = 3. cutOff is
                            // at least 1 in both cases.
                            int cutOff = 0;
                            var cutOffPlans = new List<int>();
                                    var reminder = platesSidebySideTotal % Tables;
                            if (platesSidebySideTotal - reminder <= Plates)
                            {
                                cutOff = reminder;
                                for (int j = cutOff - 1; j >= 0; j--)
                                {
                                    // The last cutOff numbers move from the end of
                                    // StackedWorkflowPlanNumbers into cutOffPlans, last one first.
                                    // The list must hold at least cutOff entries.
                                    cutOffPlans.Add(p.StackedWorkflowPlanNumbers.Last());
                                    p.StackedWorkflowPlanNumbers.Remove(p.StackedWorkflowPlanNumbers.Last());
                                }
                            }
                            else
                            {
                                cutOff = platesSidebySideTotal - reminder - Plates;
                                for (int j = cutOff - 1; j >= 0; j--)
                                {
                                    cutOffPlans.Add(p.StackedWorkflowPlanNumbers.Last());
                                    p.StackedWorkflowPlanNumbers.Remove(p.StackedWorkflowPlanNumbers.Last());
                                }
                            }

                            // The new plan starts as a copy of p; its ids and guids are emptied
                            // and then refilled from p.
                            HauptPlan hp = new HauptPlan(p);
                            for (int jj = 0; jj < hp.StreifenList.Count; jj++)
                            {
                                IStreifen strip = hp.StreifenList[jj];

                                for (int zz = 0; zz < strip.BauteilList.Count; zz++)
                                {
                                    IRechteck piece = strip.BauteilList[zz];
                                    piece.IdList.Clear();
                                    piece.guid.Clear();

                                    // Ids are expanded by their count, so {5: 2, 7: 1} becomes 5,
                                    // 5, 7. The first cutOff of these move to the new piece with
                                    // count 1 each, and p keeps the rest.
                                    List<int> pieceIdsClone = new List<int>();
                                    foreach (KeyValuePair<int, int> kvPair in p.StreifenList[jj].BauteilList[zz].IdList)
                                    {
                                       for (int j = 0; j < kvPair.Value; j++)
                                        {
                                            pieceIdsClone.Add(kvPair.Key);
                                        }
                                    }
                                    for (int i = 0; i < cutOff && pieceIdsClone.Any(); i++)
                                    {
                                        piece.IdList.Add(pieceIdsClone[0], 1);
                                        pieceIdsClone.Remove(pieceIdsClone[0]);
                                    }

                                    p.StreifenList[jj].BauteilList[zz].IdList.Clear();
                                    foreach (var inte in pieceIdsClone)
                                    {
                                        p.StreifenList[jj].BauteilList[zz].IdList.Add(inte, 1);
                                    }

                                    // The same number of guids moves from the front of p's list to
                                    // the new piece, as far as p has any.
                                    for (int i = 0; i < cutOff && p.StreifenList[jj].BauteilList[zz].guid.Any(); i++)
                                    {
                                        piece.guid.Add(p.StreifenList[jj].BauteilList[zz].guid[0]);
                                        p.StreifenList[jj].BauteilList[zz].guid.Remove(p.StreifenList[jj].BauteilList[zz].guid[0]);
                                    }

                                }
                            }
                            for (int jj = 0; jj < hp.SchnittList.Count; jj++)
                            {
                                ISchnitt cut = hp.SchnittList[jj];
                                cut.IdList.Clear();
                                cut.GuidList.Clear();

                                List<int> cutsIdsClone = new List<int>();
                                foreach (KeyValuePair<int, int> kvPair in p.SchnittList[jj].IdList)
                                {
                                    for (int j = 0; j < kvPair.Value; j++)
                                    {
                                        cutsIdsClone.Add(kvPair.Key);
                                    }
                                }
                                // Cut ids and guids move only while more than one is left, so each
                                // of p's cuts keeps at least one.
                                for (int i = 0; i < cutOff && cutsIdsClone.Count() > 1; i++)
                                {
                                    cut.IdList.Add(cutsIdsClone[0], 1);
                                    cutsIdsClone.Remove(cutsIdsClone[0]);
                                }

                                p.SchnittList[jj].IdList.Clear();
                                foreach (var inte in cutsIdsClone)
                                {
                                    p.SchnittList[jj].IdList.Add(inte, 1);
                                }

                                for (int i = 0; i < cutOff && p.SchnittList[jj].GuidList.Count() > 1; i++)
                                {
                                    cut.GuidList.Add(p.SchnittList[jj].GuidList[0]);
                                    p.SchnittList[jj].GuidList.Remove(p.SchnittList[jj].GuidList[0]);
                                }


                            }

                            // Both plans become single columns: p keeps total - cutOff layers and
                            // the new plan gets cutOff.
                            p.StripeSidebySideCount = 1;
                            p.StripeStackingCount = platesSidebySideTotal - cutOff;

                            hp.StripeSidebySideCount = 1;
                            hp.StripeStackingCount = cutOff;

                            // The first moved number becomes the new plan's own WorkflowPlanNumber
                            // and the rest its stacked numbers. With no numbers moved, it gets 0.
                            hp.WorkflowPlanNumber = cutOffPlans.Any() ? cutOffPlans[0] : 0;
                            if (cutOffPlans.Any())
                            {
                                cutOffPlans.RemoveAt(0);
                            }
                            hp.StackedWorkflowPlanNumbers = new List<int>(cutOffPlans);

                            // A further copy of hp goes right after p. With ii-- and the loop
                            // increment, p is checked again with its smaller total: 10 drops to 7,
                            // then 6, which fits as 3 x 2. The split-off plans behind p are
                            // checked in turn.
                            plaene.PlanList.Insert(ii + 1, new HauptPlan(hp));
                            ii--;
                            plcTotal = plaene.PlanList.Count;
                            for (int j = 0; j < plaene.PlanList.Count(); j++)
                            {
                                for (int k = 0; k < plaene.PlanList[j].StreifenList.Count; k++)
                                {
                                    for (int l = 0; l < plaene.PlanList[j].StreifenList[k].BauteilList.Count; l++)
                                    {
                                        if (plaene.PlanList[j].StreifenList[k].BauteilList[l].guid == null ||
                                            plaene.PlanList[j].StreifenList[k].BauteilList[l].guid.Count <= 0)
                                        {
                                            continue;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

        /// <summary>
        /// Counts how many plates of the given width can be placed one after another while each
        /// still overlaps a clamp. The clamp width and the 15 clamp positions come from separate
        /// Messenger queries. A clamp spans from its position minus half its width to that edge
        /// plus the full width.
        /// </summary>
        private static int GetMaxPlatesSideBySide(double stripewidth)
        {
            double _clampLength = 0;
            double _clampWidth = 0;
            double[] _clamps = new double[15];
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmerLength", (int value) =>
            {
                    _clampLength = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmerWidth", (int value) =>
            {
                _clampWidth = value;
            }));
            // Each query fills one slot of the array; a slot whose query gets no answer stays 0.
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer1", (int value) =>
            {
                _clamps[0] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer2", (int value) =>
            {
            _clamps[1] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer3", (int value) =>
            {
            _clamps[2] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer4", (int value) =>
            {
            _clamps[3] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer5", (int value) =>
            {
            _clamps[4] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer6", (int value) =>
            {
            _clamps[5] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer7", (int value) =>
            {
            _clamps[6] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer8", (int value) =>
            {
            _clamps[7] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer9", (int value) =>
            {
            _clamps[8] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer10", (int value) =>
            {
            _clamps[9] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer11", (int value) =>
            {
            _clamps[10] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer12", (int value) =>
            {
            _clamps[11] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer13", (int value) =>
            {
            _clamps[12] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer14", (int value) =>
            {
            _clamps[13] = value;
            })); 
            Messenger.Default.Send(new NotificationMessageAction<int>("GetKlemmer15", (int value) =>
            {
            _clamps[14] = value;
            }));

            int platesSidebySide = 0;
            int i = 0;
            double fixedClampStartPlusStripewidth, fixedClampStart;
            // Lower and upper edge of the current clamp. The plate under test spans from
            // fixedClampStart to fixedClampStartPlusStripewidth.
            double fixedClampEnd = _clamps[i] - _clampWidth/2;
            double fixedClampDistance = fixedClampEnd + _clampWidth;
            fixedClampStart = 0;
            fixedClampStartPlusStripewidth = stripewidth;
            bool run = true;
            while (run)
            {
                run = false;
                // A plate counts when the clamp lies inside it, when its start or end lies inside
                // the clamp, or when the plate lies inside the clamp. Example: clamp width 100 at
                // position 200 gives edges 150 and 250, and a 500 plate from 0 holds the whole
                // clamp, so it counts. The first plate without a clamp ends the loop.
                if (fixedClampStart <= fixedClampEnd && fixedClampDistance <= fixedClampStartPlusStripewidth)
                {
                    run = true;
                    platesSidebySide++;
                }
                else if (fixedClampEnd <= fixedClampStart && fixedClampStart <= fixedClampDistance)
                {
                    run = true;
                    platesSidebySide++;
                }
                else if (fixedClampEnd <= fixedClampStartPlusStripewidth &&
                         fixedClampStartPlusStripewidth <= fixedClampDistance)
                {
                    run = true;
                    platesSidebySide++;
                }
                else if (fixedClampEnd <= fixedClampStart && fixedClampStartPlusStripewidth <= fixedClampDistance)
                {
                    run = true;
                    platesSidebySide++;
                }
                // Moves to the next clamp; after the last of the 15, the loop stops.
                i++;
                if (i >= _clamps.Count())
                {
                    break;
                }
                fixedClampEnd = _clamps[i] - _clampWidth/2;
                fixedClampDistance = fixedClampEnd + _clampWidth;
                // Clamps whose lower edge lies below one plate width are skipped. From here on,
                // the edge is the raw position without the half-width offset.
                while (fixedClampEnd < stripewidth && i + 1 < _clamps.Count())
                {
                    i++;
                    fixedClampEnd = _clamps[i];
                    fixedClampDistance = fixedClampEnd + _clampWidth;
                }

                // The next plate starts where this one ended.
                fixedClampStart += stripewidth;
                fixedClampStartPlusStripewidth += stripewidth;
            }
            return platesSidebySide;
        }

        /// <summary>
        /// Returns 0 when the text is null or not an integer.
        /// </summary>
        private int Parseint(String input)
        {
            int.TryParse(input, out int output);

            return output;
        }

        /// <summary>
        /// Merges one group of stackable HauptPlan workflow plans into a single plan and returns 1.
        /// Returns 0 when stacking is off, the set is empty, or no group qualifies. Plan 0 is never
        /// considered. Callers loop until 0 because indices change after each merge.
        /// </summary>
        private static int StripeStacking(ref IPlaene plaene)
        {
            bool stackingEnabled = false;
            Messenger.Default.Send(new NotificationMessageAction<bool>("GetStripeStacking", (bool value) =>
            {
                    stackingEnabled = value;
            }));
            if (plaene == null || plaene.PlanList == null || !plaene.PlanList.Any())
            {
                return 0;
            }

            IList<IPlan> StackingPlanList = new List<IPlan>();
            Dictionary<int, List<int>> StackableDict = new Dictionary<int, List<int>>();
            double tablewidth = 0, sawingHeightMax = 0;
            Messenger.Default.Send(new NotificationMessageAction<double>("GetNumberPlatesSideBySide", (double value) =>
            {
                tablewidth = value;
            }));
            Messenger.Default.Send(new NotificationMessageAction<double>("GetNumberPlatesOverEachOther", (double value) =>
            {
                sawingHeightMax = value;
            }));
            // With stacking disabled the method ends here, before any grouping.
            if (!stackingEnabled)
            {
                tablewidth = 1;
                sawingHeightMax = 1;
                return 0;
            }
            // Find Plans to stack together
            for (int i = 1; i < plaene.PlanList.Count; i++)
            {
                // Every ordered pair of distinct HauptPlans from index 1 on is tested with
                // CanStack, so each pair is seen in both orders.
                IPlan p = plaene.PlanList[i];
                if (p is HauptPlan)
                {
                    for (int j = 1; j < plaene.PlanList.Count; j++)
                    {
                        IPlan p2 = plaene.PlanList[j];
                        if (p2 is HauptPlan && i != j && CanStack(p as HauptPlan, p2 as HauptPlan))
                        {
                            // If either index is already a key, the other joins that key's list.
                            // If neither is a key and neither appears in any list, a new group
                            // starts under the smaller index. If one is already listed under
                            // another key, the pair is dropped. Plans 1, 2 and 3, all stackable,
                            // give {1: [2, 3]}.
                            if (j > i)
                            {
                                if (StackableDict.ContainsKey(i))
                                {
                                    if(!StackableDict[i].Contains(j))
                                        StackableDict[i].Add(j);
                                }
                                else if (StackableDict.ContainsKey(j))
                                {
                                    if(!StackableDict[j].Contains(i))
                                        StackableDict[j].Add(i);
                                }
                                else
                                {
                                    bool inList = false;
                                    foreach (KeyValuePair<int, List<int>> keyValuePair in StackableDict)
                                    {
                                        if (keyValuePair.Value.Contains(j) || keyValuePair.Value.Contains(i))
                                        {
                                            inList = true;
                                        }
                                    }
                                    if(!inList)
                                        StackableDict.Add(i, new List<int> { j });
                                }
                            } else if (j < i)
                            {
                                if (StackableDict.ContainsKey(j))
                                {
                                    if (!StackableDict[j].Contains(i))
                                        StackableDict[j].Add(i);
                                }
                                else if (StackableDict.ContainsKey(i))
                                {
                                    if (!StackableDict[i].Contains(j))
                                        StackableDict[i].Add(j);
                                }
                                else
                                {
                                    bool inList = false;
                                    foreach (KeyValuePair<int, List<int>> keyValuePair in StackableDict)
                                    {
                                        if (keyValuePair.Value.Contains(j) || keyValuePair.Value.Contains(i))
                                        {
                                            inList = true;
                                        }
                                    }
                                    if (!inList)
                                        StackableDict.Add(j, new List<int> { i });
                                }
                            }

                        }
                    }
                }
            }
            int Plates = 0;
            int test1 = 0;
            int minPlatesSidebySide = 0;
            int platesSidebySideTotal = 0;
            int clampheight = 0;
            int Tables = 0;
            List<int> keys = new List<int>();
            // The keys are copied so the groups can be walked from the last one added back to the
            // first.
            foreach (int key in StackableDict.Keys)
            {
                keys.Add(key);
            }

            for (int i = keys.Count - 1; i >= 0; i--)
            {
                KeyValuePair<int, List<int>> sD = new KeyValuePair<int, List<int>>();
                sD = new KeyValuePair<int, List<int>>(keys[i], StackableDict[keys[i]]);
                if (sD.Key >= plaene.PlanList.Count)
                {
                    return 1;
                }
                IPlan p = plaene.PlanList[sD.Key];

                bool intelligentStacking = false;
                Messenger.Default.Send(new NotificationMessageAction<bool>("GetIntelligentStripeStackingStatus", (bool value) =>
                {
                    intelligentStacking = value;
                }));
                if (intelligentStacking)
                {
                    test1 = GetMaxPlatesSideBySide(p.Plattendaten.Laenge);
                    minPlatesSidebySide = (int)Math.Floor(tablewidth / p.Plattendaten.Laenge);
                    if (test1 > minPlatesSidebySide)
                    {
                        Tables = minPlatesSidebySide;
                    }
                    else
                    {
                        Tables = test1;
                    }
                }
                else
                {
                    Tables = (int)Math.Floor(tablewidth / p.Plattendaten.Laenge);
                }

                // Tables and the clamp count are worked out as in UnstackPlans, from the plate of
                // the group's key plan and the Stapel of plan 0.
                clampheight = (int)Math.Floor(sawingHeightMax / p.Plattendaten.Dicke);
                for (; clampheight * plaene.PlanList[0].Plattendaten.Stapel * plaene.PlanList[0].Plattendaten.Dicke > (int)Math.Floor(sawingHeightMax); clampheight--) { }

                for (; clampheight % plaene.PlanList[0].Plattendaten.Stapel != 0; clampheight--) { }

                if (clampheight < 1)
                {
                    clampheight = 1;
                }
                if (Tables < 1)
                {
                    Tables = 1;
                }
           
                Plates = Tables * clampheight;
                List<int> toStackPlans = new List<int>();
                // The key plan comes first, followed by its list in the order the entries were
                // added.
                toStackPlans.Add(sD.Key);
                toStackPlans.AddRange(sD.Value);
                List<List<int>> stackList = new List<List<int>>();
                stackList.Add(new List<int>() { toStackPlans[0] });
                // The list is cut into runs wherever two neighbouring indices differ by more than
                // 3, so [2, 3, 4, 9] becomes [2, 3, 4] and [9].
                for (int j = 1; j < toStackPlans.Count(); j++)
                {
                    if (toStackPlans[j] - toStackPlans[j - 1] <= 3)
                    {
                        var countlast = stackList.Last().Count();
                        stackList.Last().Add(toStackPlans[j]);
                    }
                    else
                    {
                        stackList.Add(new List<int>() { toStackPlans[j] });
                    }
                }

                // Runs are handled from the last one backwards. Each is sorted and its total
                // plates summed as side-by-side count times stacking count.
                for (int j = stackList.Count() - 1; j >= 0; j--)
                {
                    List<int> toStack = stackList[j];
                    toStack.Sort();
                    platesSidebySideTotal = 0;
                    foreach (int iii in toStack)
                    {
                        platesSidebySideTotal += plaene.PlanList[iii].StripeSidebySideCount * plaene.PlanList[iii].StripeStackingCount;
                    }

                    // Only a run of two or more plans with at least two plates in total is merged.
                    // The first such run ends the call with 1.
                    if (platesSidebySideTotal >= 2 && toStack.Count > 1)
                    {
                        bool doIt = false;
                        foreach (int ii in toStack)
                        {
                            if (plaene.PlanList[ii].StripeSidebySideCount > 1 ||
                                plaene.PlanList[ii].StripeStackingCount > 1)
                            {
                                doIt = true;
                                break;
                            }
                        }
                        var test = (platesSidebySideTotal % Tables);

                        // The last, highest-indexed plan of the run survives and takes the summed
                        // total as its StripeStackingCount; its side-by-side count is left
                        // unchanged.
                        plaene.PlanList[toStack.Last()].StripeStackingCount = platesSidebySideTotal;
                        if (toStack.Count() > 2)
                        {
                            // Every other plan of the run is merged into the survivor. They are
                            // then removed from the highest index down, so earlier removals do not
                            // shift indices still to be removed.
                            for (int ii = toStack.Count() - 2; ii >= 0; ii--)
                            {
                                StackStripes(ref plaene, toStack[ii], toStack.Last());

                            }
                            for (int ii = toStack.Count() - 2; ii >= 0; ii--)
                            {
                                plaene.PlanList.RemoveAt(toStack[ii]);
                            }
                        }
                        else
                        {
                            StackStripes(ref plaene, toStack[0], toStack[1]);
                            plaene.PlanList.RemoveAt(toStack[0]);
                        }
                        return 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Two main plans can share a stack when all of these hold. Plate Breite and Laenge differ
        /// by at most 0.1. Stripe and cut counts match. Neither plan is tension-free, and no stripe
        /// has Freischnittbreite. Each rectangle's Breite and Laenge differ by less than 0.1. A
        /// plate difference of exactly 0.1 passes, while the same difference on a rectangle fails.
        /// A null plan gives false.
        /// </summary>
        public static bool CanStack(HauptPlan p1, HauptPlan p2)
        {
            if(p1 == null || p2 == null)
            {
                return false;
            }
            if (Math.Abs(p1.Plattendaten.Breite - p2.Plattendaten.Breite) > 0.1)
            {
                return false;
            }
            if (Math.Abs(p1.Plattendaten.Laenge - p2.Plattendaten.Laenge) > 0.1)
            {
                return false;
            }
            if (p1.StreifenList.Count() != p2.StreifenList.Count())
            {
                return false;
            }
            if (p1.SchnittList.Count() != p2.SchnittList.Count())
            {
                return false;
            }
            if (p1.PlanIsTensionfree || p2.PlanIsTensionfree)
            {
                return false;
            }
            for (int i = 0; i < p1.StreifenList.Count; i++)
            {
                if (p1.StreifenList[i].BauteilList.Count() != p2.StreifenList[i].BauteilList.Count())
                {
                    return false;
                }
                if (p1.StreifenList[i].Streifendaten.Freischnittbreite > 0 || p2.StreifenList[i].Streifendaten.Freischnittbreite > 0)
                {
                    return false;
                }
                for (int j = 0; j < p1.StreifenList[i].BauteilList.Count; j++)
                {
                    if (!(Math.Abs(p1.StreifenList[i].BauteilList[j].Breite - p2.StreifenList[i].BauteilList[j].Breite) < 0.1))
                    {
                        return false;
                    }
                    if (!(Math.Abs(p1.StreifenList[i].BauteilList[j].Laenge - p2.StreifenList[i].BauteilList[j].Laenge) < 0.1))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Merges the cut and rectangle ids and guids of plan i into plan j, and records each
        /// plan's WorkflowPlanNumber on the other. The caller removes plan i afterwards.
        /// </summary>
        private static void StackStripes(ref IPlaene plaene, int i, int j)
        {
            

            IPlan p1 = plaene.PlanList[i];
            IPlan p2 = plaene.PlanList[j];

            // Plans with different cut counts are left untouched, since the cuts are merged by
            // position.
            if (p1.SchnittList.Count != p2.SchnittList.Count)
            {
                return;
            }

            if (plaene.PlanList[i].StackedWorkflowPlanNumbers == null)
            {
                plaene.PlanList[i].StackedWorkflowPlanNumbers = new List<int>();
            }

            if (plaene.PlanList[j].StackedWorkflowPlanNumbers == null)
            {
                plaene.PlanList[j].StackedWorkflowPlanNumbers = new List<int>();
            }

            // The survivor j now carries i's number, which UnstackPlans may later hand to a
            // split-off plan.
            plaene.PlanList[i].StackedWorkflowPlanNumbers.Add(p2.WorkflowPlanNumber);
            plaene.PlanList[j].StackedWorkflowPlanNumbers.Add(p1.WorkflowPlanNumber);

            // When i has the larger number, it takes j's number.
            if (plaene.PlanList[i].WorkflowPlanNumber > plaene.PlanList[j].WorkflowPlanNumber)
            {
                plaene.PlanList[i].WorkflowPlanNumber = plaene.PlanList[j].WorkflowPlanNumber;
            }
            else
            {
                plaene.PlanList[j].WorkflowPlanNumber = plaene.PlanList[j].WorkflowPlanNumber;
            }


            for (int l = 0; l < p2.SchnittList.Count; l++)
            {
                foreach (Guid guid1 in p1.SchnittList[l].GuidList)
                {
                    plaene.PlanList[j].SchnittList[l].GuidList.Add(guid1);
                }
                // Counts add up per id: j's {5: 1} merged with i's {5: 1, 7: 1} gives {5: 2, 7:
                // 1}. Rectangle ids are merged the same way below.
                foreach (var id in p1.SchnittList[l].IdList)
                {
                    if (plaene.PlanList[j].SchnittList[l].IdList.ContainsKey(id.Key))
                    {
                        plaene.PlanList[j].SchnittList[l].IdList[id.Key] += id.Value;
                    }
                    else
                    {
                        plaene.PlanList[j].SchnittList[l].IdList.Add(id);
                    }
                }
            }
            for (int k = 0; k < plaene.PlanList[j].StreifenList.Count; k++)
            {
                IStreifen strip = plaene.PlanList[j].StreifenList[k];
                for (int z = 0; z < strip.BauteilList.Count; z++)
                {
                    // Rectangles are matched by stripe and position; positions missing in plan i
                    // are skipped.
                    if (plaene.PlanList[i].StreifenList[k].BauteilList.Count > z)
                    {
                        foreach (Guid guid1 in plaene.PlanList[i].StreifenList[k].BauteilList[z].guid)
                        {
                            strip.BauteilList[z].guid.Add(guid1);
                        }
                        foreach (var id in plaene.PlanList[i].StreifenList[k].BauteilList[z].IdList)
                        {
                            if (strip.BauteilList[z].IdList.ContainsKey(id.Key))
                            {
                                strip.BauteilList[z].IdList[id.Key] += id.Value;
                            }
                            else
                            {
                                strip.BauteilList[z].IdList.Add(id);
                            }
                        }
                    } 
                }
            }
        }


        
    }
}
