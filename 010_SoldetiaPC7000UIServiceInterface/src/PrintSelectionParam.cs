/*
 * Carries the elements that IPrintSelectionDialogService.OpenDialog offers when choosing what to
 * print.
 */
namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Service.Interface;

    public class PrintSelectionParam
    {
        public ElementCollection Elements { get; set; }
    }
}
