/*
 * A workflow unit with one parameterless Run entry point.
 */
namespace Soldetia.Shared.Interfaces.WorkFlow;

public interface IWorkFlow
{
    void Run();
}
