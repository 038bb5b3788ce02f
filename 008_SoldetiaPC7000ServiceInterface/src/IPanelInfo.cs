/*
 * Offers the board values as read-only properties, so a consumer can show or copy them but cannot
 * change a board through this interface.
 */
namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// The board values PanelInfo shows and copies.
    /// </summary>
    public interface IPanelInfo
    {
        string MaterialCode { get; }
        string Description { get; }
        string Description2 { get; }
        double Tensionfreecut { get; }
        double Thickness { get; }
        double Length { get; }
        double Width { get; }
        int TargetQuantity { get; }
        /// <summary>
        /// TargetQuantity and RemainingQuantity are separate values; nothing here ties one to the
        /// other.
        /// </summary>
        int RemainingQuantity { get; }
        int Stack { get; }
        double TrimMeasureLeft { get; }
        double TrimMeasureRight { get; }
        double TrimMeasureUp { get; }
        double TrimMeasureDown { get; }
        double SawbladeWidth { get; }
        double Depth { get; }
        string Unit { get; }
        string MaterialGroup { get; }
        bool OverStandingTopLayer { get; }
    }
}
