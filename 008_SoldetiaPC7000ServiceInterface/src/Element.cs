/*
 * Names the thirty values a component can carry, one member for each IElement property under the
 * same name. Every Description attribute is built with nameof, so the key string always equals the
 * member name and follows it through a rename. A rename therefore changes the stored key and
 * breaks layouts bound to the old name. The numeric values follow declaration order from 0, so
 * inserting a member shifts every later value.
 */
using System.ComponentModel;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// Defines all available Elements of a component; the descriptions are the keys under which
    /// ComponentInfo stores the values and the names label layouts bind to.
    /// </summary>
    public enum Element
    {
        [Description(nameof(Id))] Id,
        [Description(nameof(MaterialCode))] MaterialCode,
        /// <summary>
        /// Here nameof(Description) names this enum member, not the attribute class; either way the
        /// text is Description.
        /// </summary>
        [Description(nameof(Description))] Description,
        [Description(nameof(Thickness))] Thickness,
        [Description(nameof(Length))] Length,
        [Description(nameof(Width))] Width,
        [Description(nameof(TargetQuantity))] TargetQuantity,
        [Description(nameof(Texture))] Texture,
        [Description(nameof(TextureDirection))] TextureDirection,
        [Description(nameof(EdgeCodeUp))] EdgeCodeUp,
        [Description(nameof(EdgeCodeDown))] EdgeCodeDown,
        [Description(nameof(EdgeCodeLeft))] EdgeCodeLeft,
        [Description(nameof(EdgeCodeRight))] EdgeCodeRight,
        [Description(nameof(FinishedLength))] FinishedLength,
        [Description(nameof(FinishedWidth))] FinishedWidth,
        [Description(nameof(FormatLength))] FormatLength,
        [Description(nameof(FormatWidth))] FormatWidth,
        [Description(nameof(FormatTargetQuantity))] FormatTargetQuantity,
        [Description(nameof(FormatRemainingQuantity))] FormatRemainingQuantity,
        [Description(nameof(Text))] Text,
        [Description(nameof(EdgeGraphicUp))] EdgeGraphicUp,
        [Description(nameof(EdgeGraphicDown))] EdgeGraphicDown,
        [Description(nameof(EdgeGraphicLeft))] EdgeGraphicLeft,
        [Description(nameof(EdgeGraphicRight))] EdgeGraphicRight,
        [Description(nameof(Job))] Job,
        [Description(nameof(Unit))] Unit,
        [Description(nameof(Currency))] Currency,
        [Description(nameof(Date))] Date,
        [Description(nameof(PlanId))] PlanId,
        [Description(nameof(OpenSydevanFile))] OpenSydevanFile,
    }
}
