/*
 * Describes one main plan strip by its Streifenbreite and Freischnittbreite, both held in the
 * Streifen base. The interface constructor chains into the two-value constructor, so every path
 * assigns them in the same way.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Streifendaten: Streifen des Hauptplans (Streifenbreite, Freischnittbreite).
    /// </summary>
    public class MA300 : Streifen
    {
        public override System.Type Type => typeof(MA300);

        public MA300()
        {
        }

        public MA300(double streifenbreite, double freischnittbreite)
        {
            Streifenbreite = streifenbreite;
            Freischnittbreite = freischnittbreite;
        }

        /// <summary>
        /// st must not be null.
        /// </summary>
        public MA300(IStreifendaten st) : this(st.Streifenbreite, st.Freischnittbreite)
        {
        }
    }
}
