using System;

namespace Soldetia.Shared.Interfaces.Logging;

/// <summary>
/// Writes at a single level; the overloads differ only in which extra parts are logged.
/// </summary>
public interface ILogWriter
{
    /// <summary>
    /// Gets a value indicating whether this log level is enabled.
    /// If it is enabled, IsEnabled returns true. If not, IsEnabled returns false.
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Write a message to the log using the current log format.
    /// </summary>
    /// <param name="message">The message to write to the log.</param>
    void Write(string message);

    /// <summary>
    /// Write a message and an exception to the log using the current log format.
    /// </summary>
    /// <param name="message">The message to write to th elog.</param>
    /// <param name="exception">The exceptin that slould be logged.</param>
    void Write(string message, Exception exception);

    /// <summary>
    /// Identifier, message and exception together, without additional information.
    /// </summary>
    void Write(string identifier, string message, Exception exception);

    /// <summary>
    /// Write an indentifier and  mesage to the log using the cyrrent 
    /// log format.
    /// </summary>
    /// <param name="identifier">A message type identifier.</param>
    /// <param name="message">The message to write toth elog.</param>
    void Write(string identifier, string message);

    /// <summary>
    /// Additional information is a free text added to the entry alongside the message.
    /// </summary>
    void Write(string identifier, string message, string additionalInformation);

    /// <summary>
    /// The fullest overload, carrying identifier, message, exception and additional information.
    /// </summary>
    void Write(string identifier, string message, Exception exception, string additionalInformation);
}
