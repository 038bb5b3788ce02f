/*
 * Carries three cross saw axis positions, each with an on/off flag, and writes them as one MA100
 * line in which every position is followed by its own flag. The interface constructor chains into
 * the six-value constructor, so both paths assign the fields in the same way.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Cross saw axes (MA100): three positions, each with its enable flag.
    /// </summary>
    public class MA100 : IQuersaegeDaten
    {
        public MA100()
        {
        }

        /// <summary>
        /// All six members of q are read before any field is set, so q must not be null.
        /// </summary>
        public MA100(IQuersaegeDaten q)
            : this(q.CrossSawAxis1, q.CrossSawAxis2, q.CrossSawAxis3, q.CrossSawAxis1Enabled, q.CrossSawAxis2Enabled, q.CrossSawAxis3Enabled)
        {
        }

        public MA100(double axis1, double axis2, double axis3, bool enabled1, bool enabled2, bool enabled3)
        {
            CrossSawAxis1 = axis1;
            CrossSawAxis2 = axis2;
            CrossSawAxis3 = axis3;
            CrossSawAxis1Enabled = enabled1;
            CrossSawAxis2Enabled = enabled2;
            CrossSawAxis3Enabled = enabled3;
        }

        public double CrossSawAxis1 { get; set; }
        public double CrossSawAxis2 { get; set; }
        public double CrossSawAxis3 { get; set; }
        public bool CrossSawAxis1Enabled { get; set; }
        public bool CrossSawAxis2Enabled { get; set; }
        public bool CrossSawAxis3Enabled { get; set; }

        /// <summary>
        /// Positions use MA010.S, so the inch conversion and number format match the component
        /// record.
        /// </summary>
        public string sCrossSawAxis1(bool toInch) => MA010.S(CrossSawAxis1, toInch);
        public string sCrossSawAxis2(bool toInch) => MA010.S(CrossSawAxis2, toInch);
        public string sCrossSawAxis3(bool toInch) => MA010.S(CrossSawAxis3, toInch);
        /// <summary>
        /// Flags use bool.ToString, which gives True or False rather than the 1 or 0 that MA220
        /// writes.
        /// </summary>
        public string sCrossSawAxis1Enabled() => CrossSawAxis1Enabled.ToString();
        public string sCrossSawAxis2Enabled() => CrossSawAxis2Enabled.ToString();
        public string sCrossSawAxis3Enabled() => CrossSawAxis3Enabled.ToString();

        /// <summary>
        /// The long layout: each axis followed by its true/false flag.
        /// </summary>
        public string ToString(string d, bool toInch = false) => string.Join(d, "MA100",
            sCrossSawAxis1(toInch), sCrossSawAxis1Enabled(), sCrossSawAxis2(toInch), sCrossSawAxis2Enabled(), sCrossSawAxis3(toInch), sCrossSawAxis3Enabled());
    }
}
