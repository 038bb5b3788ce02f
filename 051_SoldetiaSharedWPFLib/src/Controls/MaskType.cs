namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// The input a <see cref="TextBoxMaskable"/> accepts. Any leaves the text unfiltered.
    /// </summary>
    public enum MaskType
    {
        Any,
        Integer,
        Decimal,
        Format
    }
}
