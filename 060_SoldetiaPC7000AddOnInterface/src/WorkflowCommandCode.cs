namespace Soldetia.PC7000.AddOn.Interface
{
    /// <summary>
    /// Passed as the start index of a plan-process cutting command: a plan cut runs from the first
    /// item.
    /// </summary>
    public enum WorkflowCommandCode
    {
        PlanCut = 0,
    }
}
