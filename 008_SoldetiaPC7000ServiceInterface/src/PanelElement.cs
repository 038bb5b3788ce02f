/*
 * Enumerates the panel fields, each tagged with a Description whose text is exactly its member
 * name, so reading the description gives the same string as the enum value's ToString.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// Defines all available PanelElements
    /// </summary>
    public enum PanelElement
    {
        /// <summary>
        /// Members have no explicit values, so they number from 0 in declaration order; inserting
        /// or reordering a member shifts the values of all later ones.
        /// </summary>
        [Description(nameof(MaterialCode))]MaterialCode,
        [Description(nameof(Description))]Description,
        [Description(nameof(Description2))]Description2,
        [Description(nameof(Tensionfreecut))]Tensionfreecut,
        [Description(nameof(Thickness))]Thickness,
        [Description(nameof(Length))]Length,
        [Description(nameof(Width))]Width,
        [Description(nameof(TargetQuantity))] TargetQuantity,
        [Description(nameof(RemainingQuantity))] RemainingQuantity,
        [Description(nameof(Stack))] Stack,
        [Description(nameof(TrimMeasureLeft))] TrimMeasureLeft,
        [Description(nameof(TrimMeasureRight))] TrimMeasureRight,
        [Description(nameof(TrimMeasureUp))] TrimMeasureUp,
        [Description(nameof(TrimMeasureDown))] TrimMeasureDown,
        [Description(nameof(SawbladeWidth))] SawbladeWidth,
        [Description(nameof(Depth))] Depth,
        [Description(nameof(Unit))] Unit,
        [Description(nameof(MaterialGroup))] MaterialGroup,
        /// <summary>
        /// The last member, value 18 counting MaterialCode as 0.
        /// </summary>
        [Description(nameof(OverStandingTopLayer))] OverStandingTopLayer
    }
}
