/*
 * Abstracts a clipboard that holds plain text and objects keyed by a format name.
 */
namespace Soldetia.Shared.Interfaces.Clipboards;

public interface IClipboard
{
    string GetText();
    void SetText(string text);
    bool ContainsData(string format);
    object GetData(string format);
    void SetData(string format, object data);
}
