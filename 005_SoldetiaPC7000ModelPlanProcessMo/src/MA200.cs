/*
 * Holds the board data of a plan and writes it as one MA200 line. The copy constructor takes over
 * all twenty IPlatte members, but ToString writes seventeen values after the tag.
 * Saegeblattbreite, Tiefe and Tensionfreecut are kept on the object only. Measures use MA010.S, so
 * they follow the same inch and number-format rule as the component record.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Board data of a plan (MA200).
    /// </summary>
    public class MA200 : IPlatte
    {
        public MA200()
        {
        }

        public MA200(IPlatte p)
        {
            // p must not be null. The two blade widths are copied separately, so the object can
            // hold a working width that differs from the width read from the file.
            Materialart = p.Materialart; Dicke = p.Dicke; Bezeichnung1 = p.Bezeichnung1; Bezeichnung2 = p.Bezeichnung2;
            Laenge = p.Laenge; Breite = p.Breite; SollStueck = p.SollStueck; Reststueck = p.Reststueck; Stapel = p.Stapel;
            BesLaengeLinks = p.BesLaengeLinks; BesLaengeRechts = p.BesLaengeRechts; BesBreiteOben = p.BesBreiteOben; BesBreiteUnten = p.BesBreiteUnten;
            Saegeblattbreite = p.Saegeblattbreite; SaegeblattBreiteDatei = p.SaegeblattBreiteDatei; Schnittplannummer = p.Schnittplannummer;
            Materialgruppe = p.Materialgruppe; OverstandingTopLayer = p.OverstandingTopLayer; Tiefe = p.Tiefe; Tensionfreecut = p.Tensionfreecut;
        }

        public string Materialart { get; set; }
        public double Dicke { get; set; }
        public string Bezeichnung1 { get; set; }
        public string Bezeichnung2 { get; set; }
        public double Laenge { get; set; }
        public double Breite { get; set; }
        public int SollStueck { get; set; }
        public int Reststueck { get; set; }
        public int Stapel { get; set; }
        public double BesLaengeLinks { get; set; }
        public double BesLaengeRechts { get; set; }
        public double BesBreiteOben { get; set; }
        public double BesBreiteUnten { get; set; }
        public double Saegeblattbreite { get; set; }
        public double SaegeblattBreiteDatei { get; set; }
        public int Schnittplannummer { get; set; }
        public string Materialgruppe { get; set; }
        /// <summary>
        /// string.Join writes this bool as True or False in the last column.
        /// </summary>
        public bool OverstandingTopLayer { get; set; }
        public int Tiefe { get; set; }
        public double Tensionfreecut { get; set; }

        /// <summary>
        /// Columns 1 to 17 as the parser reads them; the blade width written is the one from the
        /// file, so the running machine's width does not end up in the plan.
        /// </summary>
        public string ToString(string d, bool toInch = false) => string.Join(d, "MA200", Materialart, SDicke(toInch), Bezeichnung1, Bezeichnung2,
            SLaenge(toInch), SBreite(toInch), SollStueck, Reststueck, Stapel,
            SBesLaengeLinks(toInch), SBesLaengeRechts(toInch), SBesBreiteOben(toInch), SBesBreiteUnten(toInch),
            MA010.S(SaegeblattBreiteDatei, toInch), Schnittplannummer, Materialgruppe, OverstandingTopLayer);

        /// <summary>
        /// Each measure wrapper returns the text form that ToString uses for that column, so single
        /// values stay consistent with the full line.
        /// </summary>
        public string SDicke(bool toInch = false) => MA010.S(Dicke, toInch);
        public string SLaenge(bool toInch = false) => MA010.S(Laenge, toInch);
        public string SBreite(bool toInch = false) => MA010.S(Breite, toInch);
        public string SBesLaengeLinks(bool toInch = false) => MA010.S(BesLaengeLinks, toInch);
        public string SBesLaengeRechts(bool toInch = false) => MA010.S(BesLaengeRechts, toInch);
        public string SBesBreiteOben(bool toInch = false) => MA010.S(BesBreiteOben, toInch);
        public string SBesBreiteUnten(bool toInch = false) => MA010.S(BesBreiteUnten, toInch);
        /// <summary>
        /// Formats the working blade width by the same rule; this value is not what goes into the
        /// plan line.
        /// </summary>
        public string SSaegeblattbreite(bool toInch = false) => MA010.S(Saegeblattbreite, toInch);
    }
}
