namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// Input accepted by <see cref="TextBoxMaskable"/>. Any is first, so it is the default of the
    /// Mask property and a new box filters nothing.
    /// </summary>
    public enum MaskType
    {
        Any,
        Decimal,
        Integer,
        Format
    }
}
