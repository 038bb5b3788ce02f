namespace Soldetia.Shared.Interfaces.Logging;

/// <summary>
/// One writer per level; check a writer's IsEnabled before building costly messages.
/// </summary>
public interface ILog
{
    /// <summary>
    /// Gets an <see cref="ILogWriter"/> object for the log level Debug.
    /// </summary>
    ILogWriter Debug { get; }

    /// <summary>
    /// Gets an <see cref="ILogWriter"/> object for the log level Information
    /// </summary>
    ILogWriter Info { get; }

    /// <summary>
    /// Gets an <see cref="ILogWriter"/> object for the log level Warning
    /// </summary>
    ILogWriter Warning { get; }

    /// <summary>
    /// Gets an <see cref="ILogWriter"/> object for the log level Error
    /// </summary>
    ILogWriter Error { get; }

    /// <summary>
    /// Gets an <see cref="ILogWriter"/> object for the log level Fatal
    /// </summary>
    ILogWriter Fatal { get; }
}
