namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für die Streifendaten
    /// </summary>
    public interface IStreifendaten
    {
        /// <summary>
        /// Gibt den Attributinhalt aller Komponenten getrennt mit [delimiter] als String zurück.
        /// </summary>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        string ToString(string delimiter, bool toInch = false);

        /// <summary>
        /// Both widths are stored as raw doubles; the S-methods below return them as text, in
        /// inches when toInch is true.
        /// </summary>
        double Streifenbreite { get; set; }
        double Freischnittbreite { get; set; }

        string SStreifenbreite(bool toInch = false);
        string SFreischnittbreite(bool toInch = false);    }
}
