/*
 * Queues actions to run as work items, optionally with a thread name or a state object.
 */
using System;

namespace Soldetia.Shared.Interfaces.ThreadFactory;

public interface IThreadFactory
{
    void QueueUserWorkItem(Action task);
    void QueueUserWorkItem(string threadName, Action task);
    void QueueUserWorkItem(Action<object> task, object state);
}
