/*
 * Holds the board data of a plan: material, thickness, names, length and width, target, rest and
 * stack counts, trim margins on four sides, saw blade widths, plan number and material group. The
 * S methods render single sizes as text, switching to inches when toInch is true.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für die Plattendaten
    /// </summary>
    public interface IPlatte
    {
        string Materialart { get; set; }
        double Dicke { get; set; }
        string Bezeichnung1 { get; set; }
        string Bezeichnung2 { get; set; }
        double Laenge { get; set; }
        double Breite { get; set; }
        int SollStueck { get; set; }
        int Reststueck { get; set; }
        int Stapel { get; set; }
        /// <summary>
        /// The four trim margins follow the same side order, left, right, top and bottom, as their
        /// S formatters below.
        /// </summary>
        double BesLaengeLinks { get; set; }
        double BesLaengeRechts { get; set; }
        double BesBreiteOben { get; set; }
        double BesBreiteUnten { get; set; }
        /// <summary>
        /// There are two blade widths, the working one and the one named after the file; only
        /// Saegeblattbreite has a string formatter.
        /// </summary>
        double Saegeblattbreite { get; set; }
        double SaegeblattBreiteDatei { get; set; }
        int Schnittplannummer { get; set; }
        string Materialgruppe { get; set; }
        bool OverstandingTopLayer { get;set;}
        /// <summary>
        /// Gibt den Attributinhalt aller Komponenten getrennt mit [delimiter] als String zurück.
        /// </summary>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        string ToString(string delimiter, bool toInch = false);
        int Tiefe { get; set; }
        double Tensionfreecut { get; set; }

        #region Zoll- bzw. Millimeterangaben
        string SDicke(bool toInch = false);
        string SLaenge(bool toInch = false);
        string SBreite(bool toInch = false);
        string SBesLaengeLinks(bool toInch = false);
        string SBesLaengeRechts(bool toInch = false);
        string SBesBreiteOben(bool toInch = false);
        string SBesBreiteUnten(bool toInch = false);
        string SSaegeblattbreite(bool toInch = false); 
        #endregion
    }
}
