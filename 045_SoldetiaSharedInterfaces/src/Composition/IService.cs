namespace Soldetia.Shared.Interfaces.Composition;

/// <summary>
/// Marker for the services that are composed and handed out through the composition container.
/// </summary>
public interface IService
{
}
