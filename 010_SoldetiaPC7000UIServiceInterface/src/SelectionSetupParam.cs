namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Service.Interface;

    /// <summary>
    /// Setup parameter for user selection.
    /// </summary>
    public class SelectionSetupParam
    {
        /// <summary>
        /// Gets or sets the elements which can be selected by the user.
        /// </summary>
        public SelectionCollection Elements { get; set; }

        /// <summary>
        /// Gets or sets the title to display within the view.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the info to display within the view.
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        /// Gets or sets the text of flash notification on the screen 
        /// </summary>
        public string FlashText { get; set; }
    }
}
