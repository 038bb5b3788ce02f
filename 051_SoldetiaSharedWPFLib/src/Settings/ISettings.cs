/*
 * Declares one operation, SetDefault, for settings types to implement.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public interface ISettings
    {
        void SetDefault();
    }
}
