/*
 * Reads an element's text, treating a null element as an empty string, so a missing XML node reads
 * as no text.
 */
using System.Xml.Linq;

namespace Soldetia.Shared.Drawings.DrawItems.Services.Environment.Both
{
    public static class XElementExtensions
    {
        public static string SafeValue(this XElement input)
        {
            if (input != null)
            {
                return input.Value;
            }

            return string.Empty;
        }
    }
}
