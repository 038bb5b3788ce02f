namespace Soldetia.PC7000.UIService.Interface
{
    /// <summary>
    /// Setup parameter for scanning plates.
    /// </summary>
    public class ScannerParam
    {
        /// <summary>
        /// Starts with an empty filename, so a dialog reading it before assignment gets no null.
        /// </summary>
        public ScannerParam()
        {
          this.Filename = "";
        }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        public string Filename { get; set; }
    }
}
