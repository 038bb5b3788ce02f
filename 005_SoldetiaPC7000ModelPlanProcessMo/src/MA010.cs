/*
 * Holds one component record of a plan as settable properties and writes it back as one delimited
 * MA010 line. The copy constructor takes every IBauteil member one by one, but ToString writes
 * only the tag and 27 values. Auftrag, Datum, Waehrung, Einheit, OpenSydevanFile, PlanId,
 * Maserungsrichtung, the four Kantengrafik values, OptiReststueck, FormatReststueck and
 * FormatSollstück stay on the object and are not written by ToString. Every measure passes through
 * S, which applies Rechteck.Nfi and, on request, inch conversion.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Component of the plan file (MA010).
    /// </summary>
    public class MA010 : IBauteil
    {
        /// <summary>
        /// Creates an empty record: strings are null, numbers are 0 and Maserung is false.
        /// </summary>
        public MA010()
        {
        }

        public MA010(IBauteil b)
        {
            // Reads from b with no null check, so passing null throws at the first member access.
            Auftrag = b.Auftrag; Datum = b.Datum; Waehrung = b.Waehrung; Einheit = b.Einheit; OpenSydevanFile = b.OpenSydevanFile;
            PlanId = b.PlanId; Id = b.Id; Materialart = b.Materialart; Dicke = b.Dicke; Bezeichnung = b.Bezeichnung;
            Laenge = b.Laenge; Breite = b.Breite; Stueck = b.Stueck; Maserung = b.Maserung; Maserungsrichtung = b.Maserungsrichtung;
            KantencodeOben = b.KantencodeOben; KantencodeUnten = b.KantencodeUnten; KantencodeLinks = b.KantencodeLinks; KantencodeRechts = b.KantencodeRechts;
            Fertiglaenge = b.Fertiglaenge; Fertigbreite = b.Fertigbreite; Formatlaenge = b.Formatlaenge; Formatbreite = b.Formatbreite;
            Text1 = b.Text1; Text2 = b.Text2; Text3 = b.Text3; Text4 = b.Text4; Text5 = b.Text5; Text6 = b.Text6;
            Text7 = b.Text7; Text8 = b.Text8; Text9 = b.Text9; Text10 = b.Text10; Text11 = b.Text11;
            KantengrafikOben = b.KantengrafikOben; KantengrafikUnten = b.KantengrafikUnten; KantengrafikLinks = b.KantengrafikLinks; KantengrafikRechts = b.KantengrafikRechts;
            OptiReststueck = b.OptiReststueck; FormatReststueck = b.FormatReststueck; FormatSollstück = b.FormatSollstück;
        }

        public string Auftrag { get; set; }
        public string Datum { get; set; }
        public string Waehrung { get; set; }
        public string Einheit { get; set; }
        public string OpenSydevanFile { get; set; }
        public int PlanId { get; set; }
        public int Id { get; set; }
        public string Materialart { get; set; }
        public double Dicke { get; set; }
        public string Bezeichnung { get; set; }
        public double Laenge { get; set; }
        public double Breite { get; set; }
        public int Stueck { get; set; }
        /// <summary>
        /// string.Join writes this bool with its ToString, so the column reads True or False.
        /// </summary>
        public bool Maserung { get; set; }
        public string Maserungsrichtung { get; set; }
        public string KantencodeOben { get; set; }
        public string KantencodeUnten { get; set; }
        public string KantencodeLinks { get; set; }
        public string KantencodeRechts { get; set; }
        public double Fertiglaenge { get; set; }
        public double Fertigbreite { get; set; }
        public double Formatlaenge { get; set; }
        public double Formatbreite { get; set; }
        /// <summary>
        /// Text1 to Text11 form the last eleven columns. string.Join writes a null text as an empty
        /// column, and because the first item is always the tag, the line is never dropped.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public string Text6 { get; set; }
        public string Text7 { get; set; }
        public string Text8 { get; set; }
        public string Text9 { get; set; }
        public string Text10 { get; set; }
        public string Text11 { get; set; }
        public string KantengrafikOben { get; set; }
        public string KantengrafikUnten { get; set; }
        public string KantengrafikLinks { get; set; }
        public string KantengrafikRechts { get; set; }
        public int OptiReststueck { get; set; }
        public int FormatReststueck { get; set; }
        public int FormatSollstück { get; set; }

        /// <summary>
        /// The 28-column layout the parser reads: id, material, thickness, name, measures,
        /// quantity, grain, edge codes, finished and format measures, then Text1 to Text11.
        /// </summary>
        public string ToString(string d, bool toInch = false) =>
            string.Join(d, "MA010", Id, Materialart, S(Dicke, toInch), Bezeichnung, SLaenge(toInch), SBreite(toInch), Stueck, Maserung,
                KantencodeOben, KantencodeUnten, KantencodeLinks, KantencodeRechts,
                SFertiglaenge(toInch), SFertigbreite(toInch), SFormatlaenge(toInch), SFormatbreite(toInch),
                Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10, Text11);

        /// <summary>
        /// Each wrapper returns one measure in exactly the form ToString writes it, so a single
        /// column stays consistent with the full line.
        /// </summary>
        public string SFertiglaenge(bool toInch = false) => S(Fertiglaenge, toInch);
        public string SFertigbreite(bool toInch = false) => S(Fertigbreite, toInch);
        public string SFormatlaenge(bool toInch = false) => S(Formatlaenge, toInch);
        public string SFormatbreite(bool toInch = false) => S(Formatbreite, toInch);
        public string SLaenge(bool toInch = false) => S(Laenge, toInch);
        public string SBreite(bool toInch = false) => S(Breite, toInch);

        /// <summary>
        /// Shared by MA100 and MA200 through internal access. With toInch false, the value is
        /// formatted directly with Rechteck.Nfi. With toInch true, the value first goes through the
        /// Convert extension with the arguments 4 and true, and the result is then formatted with
        /// the same Nfi.
        /// </summary>
        internal static string S(double value, bool toInch) => toInch ? value.Convert(4, true).ToString(Rechteck.Nfi) : value.ToString(Rechteck.Nfi);
    }
}
