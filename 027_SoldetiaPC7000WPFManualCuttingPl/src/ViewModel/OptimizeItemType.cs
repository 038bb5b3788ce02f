using System.ComponentModel;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    /// <summary>
    /// Kind of a row in a hand-made cutting plan: a stripe opens a strip of the board, a rect is a
    /// part cut from the strip above it, a space is a gap left in a strip.
    /// </summary>
    public enum OptimizeItemType
    {
        [Description(nameof(Stripe))] Stripe,
        [Description(nameof(Rect))] Rect,
        [Description(nameof(Space))] Space
    }
}
