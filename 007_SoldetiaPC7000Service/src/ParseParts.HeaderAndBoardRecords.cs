/*
 * Turns plan-file rows that are already split into columns into model objects: a file header,
 * crosscut saw axis values, component rows, and board rows that each open a new main plan. Numbers
 * are read through Parsedouble and Parseint, which return zero for text they cannot parse.
 * Parsedouble also converts values when the header marks the plan as inch, so the header row has
 * to be parsed before the other rows. Machine settings such as chipping, overlap, critical mass
 * and saw blade width are fetched through MvvmLight Messenger callbacks that write into local
 * variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.Service
{
    public partial class ParseParts
    {
        /// <summary>
        /// Builds the board data from columns 1 to 14, so a row needs at least 15 columns or
        /// indexing throws. It then adjusts two trims against the machine settings, appends a new
        /// HauptPlan and fills it. The new plan is addressed as PlanList[planzaehler], so the
        /// counter passed in must equal the index the plan gets from AddPlan. Returns the counter
        /// plus one and resets both strip counters for the new plan.
        /// </summary>
        public int ParseMA200(string[] column, Plaene plaene, int planzaehler, IEnumerable<int> bauteileIDs, ref int hauptplanstreifenzaehler, ref int kopfplanstreifenzaehler)
        {
            var plattendaten = new MA200
            {
                Materialart = column[1],
                Dicke = Parsedouble(column[2]),
                Bezeichnung1 = column[3],
                Bezeichnung2 = column[4],
                Laenge = Parsedouble(column[5]),
                Breite = Parsedouble(column[6]),
                SollStueck = Parseint(column[7]),
                Reststueck = Parseint(column[8]),
                Stapel = Parseint(column[9]),
                BesLaengeLinks = Parsedouble(column[10]),
                BesLaengeRechts = Parsedouble(column[11]),
                BesBreiteOben = Parsedouble(column[12]),
                BesBreiteUnten = Parsedouble(column[13]),
                SaegeblattBreiteDatei = Parsedouble(column[14]),
                Tiefe = 0
            };
            // These defaults stay in place when no recipient answers a request, and chipping then
            // stays off.
            bool chippingEnabled = false;
            double ueberlapp = 0, critmeasure = 0, sawbladeWidth = 0;
            Messenger.Default.Send(new NotificationMessageAction<bool>("GetChippingEnabled", value => { chippingEnabled = value; }));
            Messenger.Default.Send(new NotificationMessageAction<double>("GetCuttingOverlap", value => { ueberlapp = value; }));
            Messenger.Default.Send(new NotificationMessageAction<double>("GetUpperCriticalMass", value => { critmeasure = value; }));
            Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeWidth", value => { sawbladeWidth = value; }));
            // When a top-width or right-length trim is only a little wider than the blade, it is
            // snapped down to blade width minus overlap. Example with blade 4.4, overlap 0.4 and
            // critical measure 2: a trim of 5 exceeds 4.0, and diff = 0.6 < 2, so it becomes 4.0.
            // A trim of 7 gives diff = 2.6 and stays 7.
            if (chippingEnabled && critmeasure > 0)
            {
                if (plattendaten.BesBreiteOben > sawbladeWidth - ueberlapp)
                {
                    // The difference is measured against the full blade width, not against blade
                    // width minus overlap.
                    var diff = plattendaten.BesBreiteOben - sawbladeWidth;
                    if (diff < critmeasure)
                    {
                        plattendaten.BesBreiteOben = sawbladeWidth - ueberlapp;
                    }
                }
                if (plattendaten.BesLaengeRechts > sawbladeWidth - ueberlapp)
                {
                    var diff = plattendaten.BesLaengeRechts - sawbladeWidth;
                    if (diff < critmeasure)
                    {
                        plattendaten.BesLaengeRechts = sawbladeWidth - ueberlapp;
                    }
                }
            }
            // Columns 15 and later are optional and appear only in longer rows, so each one is
            // read only when it is present.
            if (column.Length > 15)
            {
                plattendaten.Schnittplannummer = Parseint(column[15]);
            }
            if (column.Length > 16)
            {
                plattendaten.Materialgruppe = column[16];
            }
            if (column.Length > 17)
            {
                // Set before parsing so that a value bool.Parse rejects leaves the flag false.
                plattendaten.OverstandingTopLayer = false;
                try {
                    // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                    // whitespace. Anything else throws and is swallowed by the catch below.
                    plattendaten.OverstandingTopLayer = bool.Parse(column[17]);
                }
                catch
                {
                    // avoid compatibility issues
                }
            }
            // The blade width used for cutting comes from the current settings. The value read
            // from the file is kept apart in SaegeblattBreiteDatei.
            Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeWidth", value => { plattendaten.Saegeblattbreite = value; }));

            plaene.AddPlan(new HauptPlan());
            plaene.PlanList[planzaehler].Plattendaten = plattendaten;
            // The ID list and the component dictionary are copied into new collections, so later
            // changes to the caller's collections do not reach this plan. The IBauteil objects
            // themselves are still shared.
            plaene.PlanList[planzaehler].ComponentIDs = new List<int>(bauteileIDs);
            plaene.PlanList[planzaehler].Components = new Dictionary<int, IBauteil>(plaene.Components);
            plaene.PlanList[planzaehler].Freischnitt = false;
            plaene.PlanList[planzaehler].PlanGuid = Guid.NewGuid();
            // The counter advances after the plan is filled, because the lines above index the
            // plan with its pre-increment value.
            planzaehler++;
            hauptplanstreifenzaehler = 0;
            kopfplanstreifenzaehler = 0;
            return planzaehler;
        }

        /// <summary>
        /// Reads up to three crosscut axes in one of two layouts. With more than 4 columns, the row
        /// holds value/flag pairs. Otherwise it holds bare values, and each value that is present
        /// enables its axis. Axes that are not supplied keep whatever the new MA100 starts with.
        /// </summary>
        public void ParseMA100(string[] column, Plaene plaene)
        {
            var crosscutter = new MA100();
            // Example: ["MA100","120.5","true","300","false"] has 5 columns, so it is read as
            // pairs. Axis 1 becomes 120.5 and enabled, axis 2 becomes 300 and disabled.
            // ["MA100","120","300"] has 3 columns, so axes 1 and 2 are set and both enabled.
            if (column.Count() > 4)
            {
                bool active = false;
                if (column.Count() > 2)
                {
                    crosscutter.CrossSawAxis1 = Parsedouble(column[1]);
                    // TryParse writes false when the text is not a boolean, so an unreadable flag
                    // disables the axis instead of throwing.
                    bool.TryParse(column[2], out active);
                    crosscutter.CrossSawAxis1Enabled = active;
                }
                if (column.Count() > 4)
                {
                    crosscutter.CrossSawAxis2 = Parsedouble(column[3]);
                    bool.TryParse(column[4], out active);
                    crosscutter.CrossSawAxis2Enabled = active;
                }
                if (column.Count() > 6)
                {
                    crosscutter.CrossSawAxis3 = Parsedouble(column[5]);
                    bool.TryParse(column[6], out active);
                    crosscutter.CrossSawAxis3Enabled = active;
                }
            }
            else
            {
                // In the short layout, the column count alone decides how many axes are set.
                if (column.Count() > 1)
                {
                    crosscutter.CrossSawAxis1 = Parsedouble(column[1]);
                    crosscutter.CrossSawAxis1Enabled = true;
                }
                if (column.Count() > 2)
                {
                    crosscutter.CrossSawAxis2 = Parsedouble(column[2]);
                    crosscutter.CrossSawAxis2Enabled = true;
                }
                if (column.Count() > 3)
                {
                    crosscutter.CrossSawAxis3 = Parsedouble(column[3]);
                    crosscutter.CrossSawAxis3Enabled = true;
                }
            }
            plaene.CrossSawAxisValues = new MA100(crosscutter);
        }

        /// <summary>
        /// Returns a component built from one row without storing it anywhere. The layout is chosen
        /// by column count and by the designation in column 4. Only the general layout catches a
        /// too-short row. The other cases let parsing errors reach the caller, including a
        /// non-boolean grain column, since bool.Parse throws.
        /// </summary>
        public MA010 ParseMA010(string[] column)
        {
            var bauteilID = Parseint(column[1]);

            MA010 component;
            // Builds the edge graphic as ten repeated box-drawing characters. It is shown for each
            // side whose code column is non-empty.
            var symbol = "─";
            var mykante = "";
            for (var b = 0; b < 10; b++)
            {
                mykante = (mykante + symbol);
            }
            // Columns 9 to 12 are read before any layout check, so a row with fewer than 13
            // columns throws an IndexOutOfRangeException that is not caught here.
            var kantengrafikoben = column[9] == "" ? "" : mykante;
            var kantengrafikunten = column[10] == "" ? "" : mykante;
            var kantengrafiklinks = column[11] == "" ? "" : mykante;
            var kantengrafikrechts = column[12] == "" ? "" : mykante;

            var countColumn = column.Count();
            // In the exact 28-column layout, edge codes are in 9 to 12 and dimensions in 13 to 16.
            // Eleven texts fill 17 to 27, with no format count fields.
            if (countColumn == 28)
                component = new MA010
                {
                    Id = bauteilID,
                    Materialart = column[2],
                    Dicke = Parsedouble(column[3]),
                    Bezeichnung = column[4],
                    Laenge = Parsedouble(column[5]),
                    Breite = Parsedouble(column[6]),
                    Stueck = Parseint(column[7]),
                    Maserung = bool.Parse(column[8]),
                    KantencodeOben = column[9],
                    KantencodeUnten = column[10],
                    KantencodeLinks = column[11],
                    KantencodeRechts = column[12],
                    Fertiglaenge = Parsedouble(column[13]),
                    Fertigbreite = Parsedouble(column[14]),
                    Formatlaenge = Parsedouble(column[15]),
                    Formatbreite = Parsedouble(column[16]),
                    Text1 = column[17],
                    Text2 = column[18],
                    Text3 = column[19],
                    Text4 = column[20],
                    Text5 = column[21],
                    Text6 = column[22],
                    Text7 = column[23],
                    Text8 = column[24],
                    Text9 = column[25],
                    Text10 = column[26],
                    Text11 = column[27],
                    KantengrafikOben = kantengrafikoben,
                    KantengrafikUnten = kantengrafikunten,
                    KantengrafikLinks = kantengrafiklinks,
                    KantengrafikRechts = kantengrafikrechts
                };
            else if (countColumn == 26 && (column[4] == "Rest" || column[4] == "REST"))
                component = new MA010
                {
                    Id = bauteilID,
                    Materialart = column[2],
                    Dicke = Parsedouble(column[3]),
                    Bezeichnung = column[4],
                    Laenge = Parsedouble(column[5]),
                    Breite = Parsedouble(column[6]),
                    Stueck = Parseint(column[7]),
                    Maserung = bool.Parse(column[8]),
                    KantencodeOben = "",
                    KantencodeUnten = "",
                    KantencodeLinks = "",
                    KantencodeRechts = "",
                    Fertiglaenge = Parsedouble(column[9]),
                    Fertigbreite = Parsedouble(column[10]),
                    Formatlaenge = Parsedouble(column[11]),
                    Formatbreite = Parsedouble(column[12]),
                    FormatSollstück = Parseint(column[13]),
                    FormatReststueck = Parseint(column[14]),
                    Text1 = countColumn >= 16 ? column[15] : "",
                    Text2 = countColumn >= 17 ? column[16] : "",
                    Text3 = countColumn >= 18 ? column[17] : "",
                    Text4 = countColumn >= 19 ? column[18] : "",
                    Text5 = countColumn >= 20 ? column[19] : "",
                    Text6 = countColumn >= 21 ? column[20] : "",
                    Text7 = countColumn >= 22 ? column[21] : "",
                    Text8 = countColumn >= 23 ? column[22] : "",
                    Text9 = countColumn >= 24 ? column[23] : "",
                    Text10 = countColumn >= 25 ? column[24] : "",
                    Text11 = countColumn >= 26 ? column[25] : "",
                    KantengrafikOben = kantengrafikoben,
                    KantengrafikUnten = kantengrafikunten,
                    KantengrafikLinks = kantengrafiklinks,
                    KantengrafikRechts = kantengrafikrechts
                };
            else
                try
                {
                    // The general layout adds format counts at 17 and 18, so it needs at least 19
                    // columns. Texts start at 19 and are filled only when present. For example, 24
                    // columns fill Text1 to Text5 and leave the rest empty.
                    countColumn = column.Count();
                    component = new MA010
                    {
                        Id = bauteilID,
                        Materialart = column[2],
                        Dicke = Parsedouble(column[3]),
                        Bezeichnung = column[4],
                        Laenge = Parsedouble(column[5]),
                        Breite = Parsedouble(column[6]),
                        Stueck = Parseint(column[7]),
                        Maserung = bool.Parse(column[8]),
                        KantencodeOben = column[9],
                        KantencodeUnten = column[10],
                        KantencodeLinks = column[11],
                        KantencodeRechts = column[12],
                        Fertiglaenge = Parsedouble(column[13]),
                        Fertigbreite = Parsedouble(column[14]),
                        Formatlaenge = Parsedouble(column[15]),
                        Formatbreite = Parsedouble(column[16]),
                        FormatSollstück = Parseint(column[17]),
                        FormatReststueck = Parseint(column[18]),
                        Text1 = countColumn >= 20 ? column[19] : "",
                        Text2 = countColumn >= 21 ? column[20] : "",
                        Text3 = countColumn >= 22 ? column[21] : "",
                        Text4 = countColumn >= 23 ? column[22] : "",
                        Text5 = countColumn >= 24 ? column[23] : "",
                        Text6 = countColumn >= 25 ? column[24] : "",
                        Text7 = countColumn >= 26 ? column[25] : "",
                        Text8 = countColumn >= 27 ? column[26] : "",
                        Text9 = countColumn >= 28 ? column[27] : "",
                        Text10 = countColumn >= 29 ? column[28] : "",
                        Text11 = countColumn >= 30 ? column[29] : "",
                        KantengrafikOben = kantengrafikoben,
                        KantengrafikUnten = kantengrafikunten,
                        KantengrafikLinks = kantengrafiklinks,
                        KantengrafikRechts = kantengrafikrechts
                    };
                }
                catch (IndexOutOfRangeException ex)
                {
                    // A row with too few columns yields an empty MA010 instead of failing the
                    // whole parse, and the full row is logged joined by semicolons.
                    component = new MA010();
                    Loggers.GetLoggerFor(typeof(ParseParts)).Error.Write("[{0}] ParseParts: [{1}]".FormatWith(ex.ToString(), string.Join(";", column)));
                }

            return component;
        }

        /// <summary>
        /// Stores the parsed component in the service's Components dictionary under its ID, and
        /// appends the ID to the caller's list first. Dictionary.Add throws on an ID that is
        /// already present, and at that point the ID is already in the list twice.
        /// </summary>
        public void ParseMA010(string[] column, List<int> bauteileIDs)
        {
            int bauteilID = Parseint(column[1]);
            // The ID is added before any layout check, so it stays in the list even when parsing
            // below fails.
            bauteileIDs.Add(bauteilID);

            var symbol = "─";
            var mykante = "";
            for (var b = 0; b < 10; b++)
            {
                mykante = (mykante + symbol);
            }
            // As in the other overload, every row needs at least 13 columns before a layout is
            // chosen.
            var kantengrafikoben = column[9] == "" ? "" : mykante;
            var kantengrafikunten = column[10] == "" ? "" : mykante;
            var kantengrafiklinks = column[11] == "" ? "" : mykante;
            var kantengrafikrechts = column[12] == "" ? "" : mykante;

            if (column.Count() == 28)
                _planProcessModelService.Components.Add(bauteilID, new MA010
                {
                    Id = bauteilID,
                    Materialart = column[2],
                    Dicke = Parsedouble(column[3]),
                    Bezeichnung = column[4],
                    Laenge = Parsedouble(column[5]),
                    Breite = Parsedouble(column[6]),
                    Stueck = Parseint(column[7]),
                    Maserung = bool.Parse(column[8]),
                    KantencodeOben = column[9],
                    KantencodeUnten = column[10],
                    KantencodeLinks = column[11],
                    KantencodeRechts = column[12],
                    Fertiglaenge = Parsedouble(column[13]),
                    Fertigbreite = Parsedouble(column[14]),
                    Formatlaenge = Parsedouble(column[15]),
                    Formatbreite = Parsedouble(column[16]),
                    Text1 = column[17],
                    Text2 = column[18],
                    Text3 = column[19],
                    Text4 = column[20],
                    Text5 = column[21],
                    Text6 = column[22],
                    Text7 = column[23],
                    Text8 = column[24],
                    Text9 = column[25],
                    Text10 = column[26],
                    Text11 = column[27],
                    KantengrafikOben = kantengrafikoben,
                    KantengrafikUnten = kantengrafikunten,
                    KantengrafikLinks = kantengrafiklinks,
                    KantengrafikRechts = kantengrafikrechts
                });
            else if (column[4] == "Rest" || column[4] == "REST")
            {
                // Unlike the returning overload, this Rest branch does not require 26 columns. Any
                // row whose designation is "Rest" or "REST" is read this way, and texts are taken
                // only as far as the row reaches. A row shorter than 15 columns throws outside any
                // try.
                var countColumn = column.Count();
                _planProcessModelService.Components.Add(bauteilID, new MA010
                {
                    Id = bauteilID,
                    Materialart = column[2],
                    Dicke = Parsedouble(column[3]),
                    Bezeichnung = column[4],
                    Laenge = Parsedouble(column[5]),
                    Breite = Parsedouble(column[6]),
                    Stueck = Parseint(column[7]),
                    Maserung = bool.Parse(column[8]),
                    KantencodeOben = "",
                    KantencodeUnten = "",
                    KantencodeLinks = "",
                    KantencodeRechts = "",
                    Fertiglaenge = Parsedouble(column[9]),
                    Fertigbreite = Parsedouble(column[10]),
                    Formatlaenge = Parsedouble(column[11]),
                    Formatbreite = Parsedouble(column[12]),
                    FormatSollstück = Parseint(column[13]),
                    FormatReststueck = Parseint(column[14]),
                    Text1 = countColumn >= 16 ? column[15] : "",
                    Text2 = countColumn >= 17 ? column[16] : "",
                    Text3 = countColumn >= 18 ? column[17] : "",
                    Text4 = countColumn >= 19 ? column[18] : "",
                    Text5 = countColumn >= 20 ? column[19] : "",
                    Text6 = countColumn >= 21 ? column[20] : "",
                    Text7 = countColumn >= 22 ? column[21] : "",
                    Text8 = countColumn >= 23 ? column[22] : "",
                    Text9 = countColumn >= 24 ? column[23] : "",
                    Text10 = countColumn >= 25 ? column[24] : "",
                    Text11 = countColumn >= 26 ? column[25] : "",
                    KantengrafikOben = kantengrafikoben,
                    KantengrafikUnten = kantengrafikunten,
                    KantengrafikLinks = kantengrafiklinks,
                    KantengrafikRechts = kantengrafikrechts
                });
            }
            else
                try
                {
                    // The general layout needs at least 19 columns. Texts are read from column 19
                    // on, each only when the row is long enough.
                    var countColumn = column.Count();
                    var component = new MA010
                    {
                        Id = bauteilID,
                        Materialart = column[2],
                        Dicke = Parsedouble(column[3]),
                        Bezeichnung = column[4],
                        Laenge = Parsedouble(column[5]),
                        Breite = Parsedouble(column[6]),
                        Stueck = Parseint(column[7]),
                        Maserung = bool.Parse(column[8]),
                        KantencodeOben = column[9],
                        KantencodeUnten = column[10],
                        KantencodeLinks = column[11],
                        KantencodeRechts = column[12],
                        Fertiglaenge = Parsedouble(column[13]),
                        Fertigbreite = Parsedouble(column[14]),
                        Formatlaenge = Parsedouble(column[15]),
                        Formatbreite = Parsedouble(column[16]),
                        FormatSollstück = Parseint(column[17]),
                        FormatReststueck = Parseint(column[18]),
                        Text1 = countColumn >= 20 ? column[19] : "",
                        Text2 = countColumn >= 21 ? column[20] : "",
                        Text3 = countColumn >= 22 ? column[21] : "",
                        Text4 = countColumn >= 23 ? column[22] : "",
                        Text5 = countColumn >= 24 ? column[23] : "",
                        Text6 = countColumn >= 25 ? column[24] : "",
                        Text7 = countColumn >= 26 ? column[25] : "",
                        Text8 = countColumn >= 27 ? column[26] : "",
                        Text9 = countColumn >= 28 ? column[27] : "",
                        Text10 = countColumn >= 29 ? column[28] : "",
                        Text11 = countColumn >= 30 ? column[29] : "",
                        KantengrafikOben = kantengrafikoben,
                        KantengrafikUnten = kantengrafikunten,
                        KantengrafikLinks = kantengrafiklinks,
                        KantengrafikRechts = kantengrafikrechts
                    };
                    // The component is added only after the whole object has been built. A row
                    // that runs out of columns therefore adds nothing to the dictionary.
                    _planProcessModelService.Components.Add(bauteilID, component);
                }
                catch (IndexOutOfRangeException ex)
                {
                    // The failure is logged with the joined row, and parsing goes on with the next
                    // row. The ID appended above is not removed.
                    Loggers.GetLoggerFor(typeof (ParseParts)).Error.Write("[{0}] ParseParts MA010: [{1}]".FormatWith(ex.ToString(), string.Join(";", column)));
                }
        }

        /// <summary>
        /// Reads the file header from columns 1 to 7 plus the given path, with two optional
        /// trailing columns. Its unit sets the inch flag that Parsedouble applies to every later
        /// numeric field.
        /// </summary>
        public void ParseMA000(string[] column, Plaene plaene, string path)
        {
            var info = new MA000
            {
                FileDate = column[1],
                OptimizedFrom = column[2],
                ChangedFrom = column[3],
                FileName = column[4],
                Unit = column[5],
                Currency = column[6],
                Description = column[7],
                FilePath = path
            };
            if (column.Length > 8)
            {
                info.OpenSydevanPath = column[8];
            }
             if (column.Length > 9)
            {
                info.FileVersion = column[9];
            }
            // Only "I" and "MM" change the flag. Any other unit value leaves whatever the flag
            // held before, so a stale setting from an earlier file can remain.
            if (info.Unit == "I")
            {
                _planisInch = true;
            }
            else if (info.Unit == "MM")
            {
                _planisInch = false;
            }
            // The display unit comes from the settings through the messenger and is separate from
            // the unit declared in the file.
            Messenger.Default.Send(new NotificationMessageAction<bool>("GetUnitIsMillimeter", value => { _unitIsMillimeter = value; }));
            plaene.Info = info;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1234.5" reads correctly on any system locale.
        /// Text that fails to parse gives 0, not an error. When the header marked the plan as inch,
        /// the result is passed through ConversionExtensionMethods.Convert before it is returned.
        /// </summary>
        private double Parsedouble(string input)
        {
            double temp;
            // NumberStyles.Any also accepts thousands separators, signs, exponents and currency
            // symbols. For example, "1,234.5" yields 1234.5. The return value of TryParse is
            // ignored on purpose, because temp is already 0 on failure.
            double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out temp);

            return !_planisInch ? temp : ConversionExtensionMethods.Convert(temp, 2, false);
        }

        /// <summary>
        /// Parses with the current culture and integer style only, so "3.0" or an empty field
        /// yields 0. Unlike Parsedouble, this is never unit-converted.
        /// </summary>
        private int Parseint(string input)
        {
            int temp;
            int.TryParse(input, out temp);
            return temp;
        }
    }
}
