/*
 * Describes one component to be cut: its order and file data, material and thickness, nominal,
 * finished and format sizes, grain, and edge codes and edge graphics for each side. It also holds
 * eleven free text fields and rest and target counts. Its string methods render the whole record
 * with a delimiter, or single lengths, in inches when toInch is true.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    //Jedes Bauteil verfügt über eine eindeutige ID
    /// <summary>
    /// Interface für ein Bauteil
    /// </summary>
    public interface IBauteil
    {
        string Auftrag { get; set; }
        string Datum { get; set; }
        string Waehrung { get; set; }
        string Einheit { get; set; }
        string OpenSydevanFile { get; set; }
        int PlanId { get; set; }
        /// <summary>
        /// Id is an int, the same key type that the Dict tallies in IRechteck, ISchnitt and
        /// IStreifen count by.
        /// </summary>
        int Id { get; set; }
        string Materialart { get; set; }
        double Dicke { get; set; }
        string Bezeichnung { get; set; }
        double Laenge { get; set; }
        double Breite { get; set; }
        int Stueck { get; set; }
        bool Maserung { get; set; }
        /// <summary>
        /// The grain direction is free text here, unlike IRechteck.Texture, which uses the
        /// TextureType enum.
        /// </summary>
        string Maserungsrichtung { get; set; }
        /// <summary>
        /// Edge codes, and the edge graphics further down, come one per side in the order top,
        /// bottom, left, right.
        /// </summary>
        string KantencodeOben { get; set; }
        string KantencodeUnten { get; set; }
        string KantencodeLinks { get; set; }
        string KantencodeRechts { get; set; }
        double Fertiglaenge { get; set; }
        double Fertigbreite { get; set; }
        double Formatlaenge { get; set; }
        double Formatbreite { get; set; }
        //Die Bezeichnungen sind austauschbar
        string Text1 { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string Text6 { get; set; }
        string Text7 { get; set; }
        string Text8 { get; set; }
        string Text9 { get; set; }
        string Text10 { get; set; }
        string Text11 { get; set; }
        string KantengrafikOben { get; set; }
        string KantengrafikUnten { get; set; }
        string KantengrafikLinks { get; set; }
        string KantengrafikRechts { get; set; }
        int OptiReststueck { get; set; }
        int FormatReststueck { get; set; }
        int FormatSollstück { get; set; }
        //Methoden die immer gebraucht werden können
        string ToString(string delimiter, bool toInch = false);
        #region Zoll- bzw. Millimeterangaben
        /// <summary>
        /// Each of these returns the like-named double property as text; toInch selects inch output
        /// instead of millimetres, as the region heading states.
        /// </summary>
        string SFertiglaenge(bool toInch = false);
        string SFertigbreite(bool toInch = false);
        string SFormatlaenge(bool toInch = false);
        string SFormatbreite(bool toInch = false);
        string SLaenge(bool toInch = false);
        string SBreite(bool toInch = false);
        #endregion
    }
}
