/*
 * Carries the elements passed to IElementSelectionDialogService.OpenDialog for the user to choose
 * from.
 */
namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Service.Interface;

    public class ElementSelectionSetupParam
    {
        public ElementCollection Elements { get; set; }
    }
}
