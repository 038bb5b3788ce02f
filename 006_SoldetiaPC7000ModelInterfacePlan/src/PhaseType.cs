namespace Soldetia.PC7000.Model.Interface.PlanProcessModel.Allgemein
{
    /// <summary>
    /// Milling type of a phase (IPhasenparameter.Fraeseart); the numbers are those of the plan
    /// file codes "FS" (1) and "TS" (2), 0 standing for none.
    /// </summary>
    public enum PhaseType
    {
        Rill = 1,
        Schnitt = 2
    }
}
