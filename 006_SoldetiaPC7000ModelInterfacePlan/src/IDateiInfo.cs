namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    public interface IDateiInfo
    {
        /// <summary>
        /// Date of the plan
        /// </summary>
        string FileDate { get; set; }
        /// <summary>
        /// initial MS Guid of this plan for comparison
        /// </summary>
        string OptimizedFrom { get; set; }
        /// <summary>
        /// MS Guid of modified version of this plan for comparison
        /// </summary>
        string ChangedFrom { get; set; }
        /// <summary>
        /// Filename of the plan
        /// </summary>
        string FileName { get; set; }
        /// <summary>
        /// Unit: Inch or Milimeter
        /// </summary>
        string Unit { get; set; }
        /// <summary>
        /// Euro or Dollar
        /// </summary>
        string Currency { get; set; }
        /// <summary>
        /// Description of the plan
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Pathname of the PPF-file
        /// </summary>
        string FilePath { get; set; }
        /// <summary>
        /// Pathname of the OpenSydevan PP3-file if there's one
        /// </summary>
        string OpenSydevanPath { get; set; }
        /// <summary>
        /// Kept as a string, like FileDate, so it is stored and compared as text.
        /// </summary>
        string FileVersion { get; set; }

        /// <summary>
        /// Emits the file details as one delimiter-separated line.
        /// </summary>
        string ToString(string delimiter);
    }
}
