/*
 * Lets enum values and description strings use EnumUtil's lookups as extension methods; each
 * method passes its argument unchanged to the EnumUtil method of the same name.
 */
using System;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Extension forms of <see cref="EnumUtil"/>.
    /// </summary>
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            return EnumUtil.GetDescription(value);
        }

        public static string GetDescription<T>(this T value) where T : struct, Enum
        {
            return EnumUtil.GetDescription(value);
        }

        public static T GetEnumValue<T>(this string description) where T : struct
        {
            return EnumUtil.GetEnumValue<T>(description);
        }
    }
}
