namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Positions in <see cref="IRechteck.guid"/>: the first guid is the one the rectangle got
    /// from its optimization row.
    /// </summary>
    public enum Guid_Index
    {
        GI_INTERNAL = 0
    }
}
