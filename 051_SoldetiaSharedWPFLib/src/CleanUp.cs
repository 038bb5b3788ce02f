/*
 * An empty class whose only constructor takes no arguments and does nothing.
 */
namespace Soldetia.Shared.WPF.Lib
{
    public class CleanUp
    {
        #region Konstruktoren

        public CleanUp()
        {

        }

        #endregion
    }
}
