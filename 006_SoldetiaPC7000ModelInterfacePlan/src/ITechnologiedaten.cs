/*
 * Holds a plan's technology settings (IPlan.Techdaten) for a material group: blade and scoring-saw
 * speeds, carriage feed, pressure and alignment values, three function switches and a step count.
 * TechnologyDataIsValid is a settable validity flag.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    public interface ITechnologiedaten
    {
        string Materialgruppe { get; set; }
        double Saegeblattdrehzahl { get; set; }
        double Vorritzsaegedrehzahl { get; set; }
        double Saegewagenvorschub { get; set; }
        double DruckBalken { get; set; }
        double PaketKlemmer { get; set; }
        double Anpresser { get; set; }
        double Ausrichter1 { get; set; }
        double Ausrichter2 { get; set; }
        bool Funktion1 { get; set; }
        bool Funktion2 { get; set; }
        bool Funktion3 { get; set; }
        double Saegeblattueberstand { get; set; }
        bool TechnologyDataIsValid { get; set; }

        int Stufen { get; set; }
        string ToString(string delimiter, bool toInch = false);
    }
}
