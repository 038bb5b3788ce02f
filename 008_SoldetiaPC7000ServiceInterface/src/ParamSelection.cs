using System;
using System.ComponentModel;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// Defines available parameters in CutParameterList
    /// </summary>
    [Flags]
    public enum ParamSelection
    {
        [Description("ScorerEnable")]SE = 1, // Bit 0
        [Description("CutterTyp")]CT = 2, // Bit 1
        [Description("PassThrough")]PT = 4, // Bit 2
        [Description("FeedTyp")]FT = 8, // Bit 3
        /// <summary>
        /// AP is the sum of the four single-bit flags, giving 15. Any new flag must take the next
        /// unused bit and be added here.
        /// </summary>
        [Description("AllParams")]AP = SE + CT + PT + FT, // Bit 0+1+2+3
    }
}
