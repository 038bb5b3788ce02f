namespace Soldetia.PC7000.UIService.Interface
{
    /// <summary>
    /// Setup parameter for robot feed.
    /// </summary>
    public class RobotParam : BaseFeedParam
    {
        /// <summary>
        /// Starts at one plate; the feed type keeps its default value.
        /// </summary>
        public RobotParam()
        {
            this.NumberOfPlates = 1;
        }

        public int MaterialTyp { get; set; }
    }
}
