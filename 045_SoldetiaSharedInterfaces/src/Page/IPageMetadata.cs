/*
 * Page metadata with declared defaults: name NoName, category NoCategory, an empty image, and a
 * level array holding 0.
 */
using System.ComponentModel;

namespace Soldetia.Shared.Interfaces.Page;

public interface IPageMetadata
{
    [DefaultValue("NoName")]
    string Name { get; }

    [DefaultValue("NoCategory")]
    string Category { get; }

    [DefaultValue("")]
    string Image { get; }

    [DefaultValue(new[] { 0 })]
    int[] Level { get; }
}
