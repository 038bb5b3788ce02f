/*
 * Describes one Querkopf strip by its Streifenbreite and Freischnittbreite, stored in the Streifen
 * base. It is built like MA300 and differs only in the type it reports.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Streifendaten: Streifen des Querkopfs bzw. Querstreifen (Streifenbreite, Freischnittbreite).
    /// </summary>
    public class MA400 : Streifen
    {
        public override System.Type Type => typeof(MA400);

        public MA400()
        {
        }

        public MA400(double streifenbreite, double freischnittbreite)
        {
            Streifenbreite = streifenbreite;
            Freischnittbreite = freischnittbreite;
        }

        /// <summary>
        /// Reads both values from st, which must not be null.
        /// </summary>
        public MA400(IStreifendaten st) : this(st.Streifenbreite, st.Freischnittbreite)
        {
        }
    }
}
