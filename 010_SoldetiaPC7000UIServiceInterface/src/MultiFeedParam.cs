namespace Soldetia.PC7000.UIService.Interface
{
    /// <summary>
    /// Setup parameters for using Multifeed in "Individual" or "Sequence" mode.
    /// </summary>
    public class MultiFeedParam
    {
        /// <summary>
        /// Starts at zero; the meaning of each selection value is defined by the dialog.
        /// </summary>
        public MultiFeedParam()
        {
            this.SelectionType = 0;
        }

        public int SelectionType { get; set; }
    }
}
