/*
 * Lists the component values under the same names as the Element members, so a key taken from
 * Element matches a property here by name. Every property can be both read and written.
 */
namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// The values of a component that ComponentInfo and the MA010 records share.
    /// </summary>
    public interface IElement
    {
        string Date { get; set; }
        string Job { get; set; }
        string Currency { get; set; }
        string Unit { get; set; }
        int PlanId { get; set; }
        string OpenSydevanFile { get; set; }
        int Id { get; set; }
        string MaterialCode { get; set; }
        double Thickness { get; set; }
        string Description { get; set; }
        double Length { get; set; }
        double Width { get; set; }
        int TargetQuantity { get; set; }
        /// <summary>
        /// Texture is only a yes or no flag; the direction is kept apart, as text, in
        /// TextureDirection.
        /// </summary>
        bool Texture { get; set; }
        string TextureDirection { get; set; }
        string EdgeCodeUp { get; set; }
        string EdgeCodeDown { get; set; }
        string EdgeCodeLeft { get; set; }
        string EdgeCodeRight { get; set; }
        double FinishedLength { get; set; }
        double FinishedWidth { get; set; }
        double FormatLength { get; set; }
        double FormatWidth { get; set; }
        int FormatTargetQuantity { get; set; }
        int FormatRemainingQuantity { get; set; }
        /// <summary>
        /// Text is an array, so the single Text key in Element stands for all its lines together.
        /// </summary>
        string[] Text { get; set; }
        string EdgeGraphicUp { get; set; }
        string EdgeGraphicDown { get; set; }
        string EdgeGraphicLeft { get; set; }
        string EdgeGraphicRight { get; set; }
    }
}
