/*
 * Pairs a Neodynamic ImageItem with a collection of binding names; both stay null until a caller
 * assigns them.
 */
using System.Collections.ObjectModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class ImageItemSetupParam
    {
        #region Properties
        public ImageItem ImageItem { get; set; }
        public Collection<string> BindingItems { get; set; }
        #endregion
    }
}
