/*
 * Adds undo batching and tracking suspension, each returning a disposable object that scopes it.
 */
using System;

namespace Soldetia.Shared.Interfaces.Navigation;

public interface INavigationService : INavigationBaseService
{
    IDisposable UndoBatch(string description, bool consolidateChangesForSameInstance, bool useSameInstance);
    IDisposable PreventTracking();
}
