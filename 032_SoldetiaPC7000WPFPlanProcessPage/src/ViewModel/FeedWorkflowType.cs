namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    /// <summary>
    /// Feed workflow chosen in the feed data settings (FeedDataSettings.FeedWorkflowType, an int),
    /// written there from the multi-feed dialog's SelectionType (MultiFeedParam).
    /// </summary>
    public enum FeedWorkflowType
    {
        Undefined = 0,
        // the dialog's "Individual"
        Multi = 1,
        // the dialog's "Sequence"
        Sydevan = 2
    }
}
