using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Enum members and their texts. The text of a member is its [Description], or its name when it
    /// has none. These texts are stored in the configuration files and read back with
    /// <see cref="GetEnumValue{T}"/>, so both directions use the same text.
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Gets the text of an enum value; a value that names no member gives its number as text.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            var name = Enum.GetName(value.GetType(), value);
            if (name == null)
            {
                return value.ToString();
            }
            return DescriptionOf(value.GetType().GetField(name));
        }

        public static string GetDescription<T>(T value) where T : struct
        {
            return GetDescription((Enum)(object)value);
        }

        /// <summary>
        /// Every member with its text, in declaration order.
        /// </summary>
        public static IEnumerable<KeyValuePair<T, string>> GetAllDescriptions<T>() where T : struct
        {
            return Fields<T>().Select(f => new KeyValuePair<T, string>((T)f.GetValue(null), DescriptionOf(f))).ToList();
        }

        /// <summary>
        /// Turns a stored text back into the member that carries it.
        /// </summary>
        /// <exception cref="InvalidOperationException">No member of <typeparamref name="T"/> has this text.</exception>
        public static T GetEnumValue<T>(string description) where T : struct
        {
            var field = Fields<T>().FirstOrDefault(f => DescriptionOf(f) == description);
            if (field == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' is no description of {1}.", description, typeof(T).Name));
            }
            return (T)field.GetValue(null);
        }

        public static IEnumerable<T> GetValues<T>() where T : struct
        {
            return Fields<T>().Select(f => (T)f.GetValue(null)).ToList();
        }

        private static IEnumerable<FieldInfo> Fields<T>()
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException(typeof(T).Name + " is not an enum type.");
            }
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
        }

        private static string DescriptionOf(FieldInfo field)
        {
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : field.Name;
        }
    }
}
