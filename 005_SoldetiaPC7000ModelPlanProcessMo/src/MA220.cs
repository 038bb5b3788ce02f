/*
 * Holds the technology settings of a plan and writes them as one MA220 line. The line holds the
 * material group, eight numeric values, three function flags as 1 or 0, the Saegeblattueberstand
 * value and Stufen. Numbers pass only through N, which applies Rechteck.Nfi, so the line comes out
 * the same whichever toInch value is given.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// Technology data of a plan (MA220).
    /// </summary>
    public class MA220 : ITechnologiedaten
    {
        public MA220()
        {
        }

        public MA220(ITechnologiedaten t)
        {
            // A null source leaves a default object: strings null, numbers 0 and flags false.
            if (t == null)
                return;
            Materialgruppe = t.Materialgruppe; Saegeblattdrehzahl = t.Saegeblattdrehzahl; Vorritzsaegedrehzahl = t.Vorritzsaegedrehzahl;
            Saegewagenvorschub = t.Saegewagenvorschub; DruckBalken = t.DruckBalken; PaketKlemmer = t.PaketKlemmer; Anpresser = t.Anpresser;
            Ausrichter1 = t.Ausrichter1; Ausrichter2 = t.Ausrichter2; Funktion1 = t.Funktion1; Funktion2 = t.Funktion2; Funktion3 = t.Funktion3;
            Saegeblattueberstand = t.Saegeblattueberstand; TechnologyDataIsValid = t.TechnologyDataIsValid; Stufen = t.Stufen;
        }

        public string Materialgruppe { get; set; }
        public double Saegeblattdrehzahl { get; set; }
        public double Vorritzsaegedrehzahl { get; set; }
        public double Saegewagenvorschub { get; set; }
        public double DruckBalken { get; set; }
        public double PaketKlemmer { get; set; }
        public double Anpresser { get; set; }
        public double Ausrichter1 { get; set; }
        public double Ausrichter2 { get; set; }
        /// <summary>
        /// For example, with the delimiter ";" and Funktion1 true, Funktion2 false, Funktion3 true,
        /// the three flag columns read 1;0;1.
        /// </summary>
        public bool Funktion1 { get; set; }
        public bool Funktion2 { get; set; }
        public bool Funktion3 { get; set; }
        public double Saegeblattueberstand { get; set; }
        /// <summary>
        /// Copied from the source but not written into the MA220 line.
        /// </summary>
        public bool TechnologyDataIsValid { get; set; }
        public int Stufen { get; set; }

        /// <summary>
        /// The long layout with the material group; the function flags as 1 or 0.
        /// </summary>
        public string ToString(string d, bool toInch = false) => string.Join(d, "MA220", Materialgruppe,
            N(Saegeblattdrehzahl), N(Vorritzsaegedrehzahl), N(Saegewagenvorschub), N(DruckBalken), N(PaketKlemmer), N(Anpresser),
            N(Ausrichter1), N(Ausrichter2), Funktion1 ? 1 : 0, Funktion2 ? 1 : 0, Funktion3 ? 1 : 0, N(Saegeblattueberstand), Stufen);

        /// <summary>
        /// Formats with Rechteck.Nfi only, without the inch branch that MA010.S has.
        /// </summary>
        private static string N(double value) => value.ToString(Rechteck.Nfi);
    }
}
