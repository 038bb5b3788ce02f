using System;

namespace Soldetia.Shared.Interfaces.Marshal;

/// <summary>
/// Abstract marshall over UI-Main loop
/// </summary>
public interface IMarshal
{
    /// <summary>
    /// Runs the action on the UI thread; WPF controls may only be touched from it.
    /// </summary>
    void ToUiThread(Action action);
    /// <summary>
    /// Queues the action on the UI thread without waiting for it to finish.
    /// </summary>
    void AsyncToUiThread(Action action);
    /// <summary>
    /// Runs the function on the UI thread and hands its result back to the caller.
    /// </summary>
    TResult ToUiThread<TResult>(Func<TResult> function);
}
