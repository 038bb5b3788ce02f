/*
 * Pairs a Neodynamic TextItem with a collection of binding names; both stay null until a caller
 * assigns them.
 */
using System.Collections.ObjectModel;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class TextItemSetupParam
    {
        #region Properties
        public TextItem TextItem { get; set; }
        public Collection<string> BindingItems { get; set; }
        #endregion
    }
}
