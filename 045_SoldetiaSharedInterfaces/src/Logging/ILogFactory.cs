namespace Soldetia.Shared.Interfaces.Logging;

/// <summary>
/// Creates named loggers so log output can be told apart by source.
/// </summary>
public interface ILogFactory
{
    /// <summary>
    /// Gets an <see cref="ILog"/> object for the given logger.
    /// </summary>
    ILog GetLogger(string name);

    /// <summary>
    /// Gets an <see cref="ILog" /> by type name.
    /// </summary>
    /// <param name="instance">
    /// An instance.
    /// - If instance is a <see cref="System.Type"/>, a log named as the full name of the type is returned.
    /// - If instance is a <see cref="string"/>, a log named this string is returned.
    /// - Otherwise, a log named after the runtime type of instance is returned.
    /// </param>
    /// <remarks>
    /// You should only call this method once for instance.
    /// In most cases you will call this method in the constructor of your object. After that, you can use the resulting <see cref="ILog"/> object as often as you need. </remarks> 
    ILog GetLogger(object instance);

    /// <summary>
    /// A separate logger for configuration messages, obtained without a name or instance.
    /// </summary>
    ILog GetConfigurationLogger();
}
