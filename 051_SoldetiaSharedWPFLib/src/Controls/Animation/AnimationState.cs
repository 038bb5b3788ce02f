namespace Soldetia.Shared.WPF.Lib.Controls.Animation
{
    /// <summary>
    /// The play state of an animation.
    /// </summary>
    public enum AnimationState
    {
        Running,
        Paused,
        Stopped
    }
}
