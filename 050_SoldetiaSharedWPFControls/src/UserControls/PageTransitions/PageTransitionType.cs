namespace Soldetia.Shared.WPF.Controls.UserControls.PageTransitions
{
    /// <summary>
    /// The animation a PageTransition plays when its page changes.
    /// </summary>
    public enum PageTransitionType
    {
        SlideAndFade,
        SpinForward,
        Spinbacker
    }
}
