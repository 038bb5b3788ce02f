namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Feed workflow chosen in the feed data settings (FeedDataSettings.FeedWorkflowType, an int).
    /// </summary>
    public enum FeedWorkflowType
    {
        Undefined,
        Multi,
        Sydevan
    }
}
