/*
 * A page that takes a model and reports whether it can change.
 */
namespace Soldetia.Shared.Interfaces.Page;

public interface IPage
{
    void AttachModel(object model);
    bool CanChange();
}
