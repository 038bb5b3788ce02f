using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Soldetia.Shared.Common.Extensions
{
    /// <summary>
    /// Extension methods on strings, numbers, streams and collections.
    /// </summary>
    public static class CommonExtensions
    {
        private const double MillimeterPerInch = 25.4;

        /// <summary>
        /// Same as <see cref="string.Format(string, object[])"/>, written on the format string.
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Millimetres to inches, rounded to <paramref name="decimals"/> places.
        /// </summary>
        public static double ToInch(this double value, int decimals)
        {
            return Math.Round(value / MillimeterPerInch, decimals);
        }

        /// <summary>
        /// Puts a value measured against <paramref name="maximum"/> onto a scale of
        /// <paramref name="scale"/>: the maximum becomes the scale.
        /// </summary>
        public static double Normalize(this double value, double scale, double maximum)
        {
            return value * scale / maximum;
        }

        /// <summary>
        /// Reads an object of type <typeparamref name="T"/> from XML, starting at the stream's
        /// current position. The stream stays open.
        /// </summary>
        public static T LoadFromXml<T>(this Stream stream)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        /// <summary>
        /// Writes <paramref name="obj"/> as XML at the stream's current position. The stream stays
        /// open and is not rewound.
        /// </summary>
        public static void SaveToXml<T>(this Stream stream, T obj)
        {
            new XmlSerializer(typeof(T)).Serialize(stream, obj);
        }

        /// <summary>
        /// A readable stream over the UTF-8 bytes of the string, positioned at its start.
        /// </summary>
        public static Stream ToStream(this string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// Copies the public properties of an (anonymous) object into an ExpandoObject, whose
        /// members can then be changed and added to.
        /// </summary>
        public static ExpandoObject CreateExpando(this object anonymous)
        {
            var expando = new ExpandoObject();
            IDictionary<string, object> members = expando;
            foreach (var property in anonymous.GetType().GetProperties())
            {
                members[property.Name] = property.GetValue(anonymous, null);
            }
            return expando;
        }

        /// <summary>
        /// Deep copy through an XML round trip, so only what is serialized is copied.
        /// </summary>
        public static T CloneObject<T>(this T obj)
        {
            using (var stream = new MemoryStream())
            {
                stream.SaveToXml(obj);
                stream.Position = 0;
                return stream.LoadFromXml<T>();
            }
        }

        /// <summary>
        /// Sorts the collection in place by moving its items, so bindings keep the same instance.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sorted = collection.ToList();
            sorted.Sort(comparison);
            for (var i = 0; i < sorted.Count; i++)
            {
                var oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }

        /// <summary>
        /// Returns a new sorted list; the source list is left as it is.
        /// </summary>
        public static IList<T> Sort<T>(this IList<T> list, IComparer<T> comparer)
        {
            var sorted = new List<T>(list);
            sorted.Sort(comparer);
            return sorted;
        }
    }
}
