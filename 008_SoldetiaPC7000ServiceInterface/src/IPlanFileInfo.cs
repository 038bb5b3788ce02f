namespace Soldetia.PC7000.Service.Interface
{
    using Model.Interface.PlanProcessModel;

    /// <summary>
    /// Summary of a loaded plan file: order number, quantities, date and number of plans.
    /// </summary>
    public interface IPlanFileInfo
    {
        string PlanOrderNumber { get; }
        int PlanCountOriginal { get; }
        int PlanCountRemaining { get; }
        string DateOfFile { get; }
        int TotalPlansInFile { get; }
        IPlaene LoadedPlans { get; set; }
    }
}
