using System.Windows.Controls;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    /// <summary>
    /// A button whose image follows the state of a soft key.
    /// </summary>
    public class StateImageButton : Button
    {
        /// <summary>
        /// The image shown; the value is the soft key state (0 = first image, 1 = second, 2 = third).
        /// </summary>
        public enum ImageState
        {
            First,
            Second,
            Thrid
        }
    }
}
