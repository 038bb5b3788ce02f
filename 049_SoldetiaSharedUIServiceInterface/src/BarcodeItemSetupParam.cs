/*
 * Pairs a Neodynamic BarcodeItem with a collection of binding names; both stay null until a caller
 * assigns them.
 */
using System.Collections.ObjectModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class BarcodeItemSetupParam
    {
        #region Properties
        public Collection<string> BindingItems { get; set; }
        public BarcodeItem BarcodeItem { get; set; }
        #endregion
    }
}
