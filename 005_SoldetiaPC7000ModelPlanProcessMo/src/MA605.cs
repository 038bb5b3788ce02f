/*
 * Describes one length head strip by its Streifenbreite and Freischnittbreite in the Streifen
 * base, built like MA300 and MA400.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Streifendaten: Streifen des Laengskopfs (Streifenbreite, Freischnittbreite).
    /// </summary>
    public class MA605 : Streifen
    {
        public override System.Type Type => typeof(MA605);

        public MA605()
        {
        }

        public MA605(double streifenbreite, double freischnittbreite)
        {
            Streifenbreite = streifenbreite;
            Freischnittbreite = freischnittbreite;
        }

        /// <summary>
        /// Chains to the two-value constructor; st must not be null.
        /// </summary>
        public MA605(IStreifendaten st) : this(st.Streifenbreite, st.Freischnittbreite)
        {
        }
    }
}
