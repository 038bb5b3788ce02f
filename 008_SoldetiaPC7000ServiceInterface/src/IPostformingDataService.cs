/*
 * Reads and writes the postforming configuration and keeps one postforming as the current one,
 * chosen by description.
 */
namespace Soldetia.PC7000.Service.Interface
{
    using PostformingDataBaseModel;

    /// <summary>
    /// Postforming database: the postformings and the one in use.
    /// </summary>
    public interface IPostformingDataService
    {
        Postforming CurrentPostforming { get; }
        Postformings Postformings { get; }
        Postformings GetEnabledPostformings();
        /// <summary>
        /// stack is 0 when the caller gives none.
        /// </summary>
        Postforming GetPostforming(string description, int stack = 0);
        void SetCurrentPostforming(string description);
        /// <summary>
        /// filename may be left null here and in SaveConfiguration.
        /// </summary>
        Postformings LoadConfiguration(string filename = null);
        void SaveConfiguration(string filename = null, Postformings postformings = null);
    }
}
