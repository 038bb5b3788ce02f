/*
 * Lists two optimization item kinds, each described by its own member name.
 */
using System.ComponentModel;

namespace Soldetia.PC7000.Service.Interface.OptimizationComponents
{
    public enum OptimizationItemType
    {
        [Description(nameof(Stripe))] Stripe,
        [Description(nameof(Rect))] Rect
    }
}
