/*
 * Pairs a Neodynamic ShapeItem with a title string; both are null until assigned.
 */
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class ShapeItemSetupParam
    {
        #region Properties
        public ShapeItem ShapeItem { get; set; }
        public string Title { get; set; }
        #endregion
    }
}
