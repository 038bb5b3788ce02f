using System.ComponentModel.Composition;
using System.Windows;
using Soldetia.Shared.Interfaces.Clipboards;

namespace PC7000.Services
{
    /// <summary>
    /// The Windows clipboard.
    /// </summary>
    [Export(typeof(IClipboard))]
    public class SystemClipboard : IClipboard
    {
        public string GetText()
        {
            return Clipboard.GetText();
        }

        public void SetText(string text)
        {
            Clipboard.SetText(text);
        }

        public bool ContainsData(string format)
        {
            return Clipboard.ContainsData(format);
        }

        public object GetData(string format)
        {
            return Clipboard.GetData(format);
        }

        public void SetData(string format, object data)
        {
            Clipboard.SetData(format, data);
        }
    }
}
