using System;
using System.Collections.Generic;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    public enum TextureType
    {
        [System.ComponentModel.Description("None")]
        None,
        [System.ComponentModel.Description("Horizontal")]
        Horizontal,
        [System.ComponentModel.Description("Vertical")]
        Vertical,
        // Other spellings of the same three values, used by the plan readers and pages; plan files
        // store the number, so each stands for None (0), Horizontal (1) or Vertical (2).
        Keine = None, NoTexture = None, Notexture = None, no = None, ohneMaserung = None, unbekannt = None,
        Laengs = Horizontal, Laengsmaserung = Horizontal, HorizontalGrain = Horizontal, horizontaleMaserung = Horizontal,
        oben = Horizontal, Texture = Horizontal, Gerade = Horizontal, Holz = Horizontal, Normal = Horizontal,
        Quer = Vertical, Querlaengsmaserung = Vertical, VerticalGrain = Vertical, Vertikal = Vertical,
        unten = Vertical, grainvertical = Vertical
    }
    //Also im Prinzip ein Teil. Allerdings ist in einem Rechteck die
    //Koordinate sowie berechnete Daten enthalten.
    /// <summary>
    /// Interface für ein Rechteck
    /// </summary>
    public interface IRechteck
    {
        string ToString(string delimiter, bool toInch = false);
        string Bezeichnung { get; set; }
        double Laenge { get; set; }
        double Breite { get; set; }
        double X { get; set; }
        double Y { get; set; }
        bool Abgearbeitet { get; set; }
        /// <summary>
        /// Each guid ties the rectangle to cuts and strips whose GuidList holds the same value.
        /// </summary>
        IList<Guid> guid { get; set; }
        /// <summary>
        /// Part counts per component Id for this rectangle; a Dict so merging adds counts.
        /// </summary>
        Dict IdList { get; set; }
        /// <summary>
        /// The geometry in rect is a separate object from the Laenge, Breite, X and Y properties
        /// above.
        /// </summary>
        IRectangle rect { get; set; }
        TextureType Texture { get; set; }
        bool FirstInPlan { get; set; }
        bool LastInPlan { get; set; }
    }
}
