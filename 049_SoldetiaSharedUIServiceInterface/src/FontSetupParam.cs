/*
 * Wraps one Neodynamic Font in a settable property, null until assigned.
 */
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class FontSetupParam
    {
        #region Properties
        public Font Font { get; set; }
        #endregion
    }
}
