namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's text item: the same data-field choice and OK as the barcode item's dialog.
    /// </summary>
    public class TextItemDialogViewModel
        : BarcodeItemDialogViewModel
    {
    }
}
