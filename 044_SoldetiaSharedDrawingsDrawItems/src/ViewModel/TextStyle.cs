/*
 * Holds bold, italic and underline flags for text, and Clone returns an independent copy with the
 * same three flags.
 */
using System;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    public class TextStyle : ICloneable
    {
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderlined { get; set; }
        public object Clone()
        {
            return new TextStyle { IsBold = IsBold, IsUnderlined = IsUnderlined, IsItalic = IsItalic};
        }
    }
}
