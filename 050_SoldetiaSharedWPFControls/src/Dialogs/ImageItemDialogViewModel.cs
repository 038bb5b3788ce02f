namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Setup dialog of a label's image item: the same data-field choice and OK as the barcode item's dialog.
    /// </summary>
    public class ImageItemDialogViewModel
        : BarcodeItemDialogViewModel
    {
    }
}
