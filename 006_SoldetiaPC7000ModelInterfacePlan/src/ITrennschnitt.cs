namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für den Schnitt der die Bauteile vereinzelt. Enthält die
    /// Maßdaten für beide Schnittpositionen.
    /// </summary>
    public interface ITrennschnitt
    {
       /// <summary>
       /// A single measure is exposed even though both cut positions are described.
       /// </summary>
       double Mass { get; set; }
       #region Zoll- bzw. Millimeterangaben
       /// <summary>
       /// Text form of Mass, in inches when toInch is true.
       /// </summary>
       string SMass(bool toInch = false);
       string ToString(string delimiter, bool toInch = false);
       #endregion
    }
}
