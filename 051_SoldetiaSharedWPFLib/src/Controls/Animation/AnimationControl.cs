namespace Soldetia.Shared.WPF.Lib.Controls.Animation
{
    /// <summary>
    /// A command that changes the play state of an animation.
    /// </summary>
    public enum AnimationControl
    {
        Start,
        Stop,
        Pause,
        Resume
    }
}
