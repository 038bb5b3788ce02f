/*
 * Exposes one clipboard entry as an object plus its format, which are stored together or cleared.
 */
namespace Soldetia.Shared.Interfaces.Clipboards;

public interface IClipboardManager
{
    object DataInClipboard { get; }
    string DataFormatInClipboard { get; }
    void StoreDataInClipboard(string dataFormat, object data);
    void ClearClipboardContent();
}
