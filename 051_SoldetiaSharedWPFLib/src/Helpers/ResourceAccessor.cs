using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Soldetia.Shared.WPF.Lib.Helpers
{
    /// <summary>
    /// Loads images from a resource assembly by pack URI. A path without a folder is looked up in
    /// the assembly's Images folder, a path without an extension gets ".png".
    /// </summary>
    public static class ResourceAccessor
    {
        private const string ImageFolder = "Images";
        private const string DefaultExtension = "png";

        /// <summary>
        /// The image at <paramref name="path"/> in <paramref name="assemblyName"/>; with a
        /// <paramref name="size"/> above 0 it is decoded to that width in pixels.
        /// </summary>
        public static ImageSource GetFromImagePath(string assemblyName, string path, int size = 0)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = GetPackUri(assemblyName, path);
            if (size > 0)
            {
                image.DecodePixelWidth = size;
            }
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }

        /// <summary>
        /// The image at <paramref name="path"/> in <paramref name="assemblyName"/>, for view-model
        /// properties of type object.
        /// </summary>
        public static object GetImage(string assemblyName, string path)
        {
            return GetFromImagePath(assemblyName, path);
        }

        /// <summary>
        /// A brush painting the image <paramref name="name"/>.<paramref name="extension"/> of
        /// <paramref name="assemblyName"/>.
        /// </summary>
        public static ImageBrush GetImageBrushFromImagePath(string assemblyName, string name, int size, string extension,
            AlignmentX alignmentX, AlignmentY alignmentY, Stretch stretch)
        {
            var path = string.IsNullOrEmpty(extension) ? name : name + "." + extension;

            return new ImageBrush(GetFromImagePath(assemblyName, path, size))
            {
                AlignmentX = alignmentX,
                AlignmentY = alignmentY,
                Stretch = stretch
            };
        }

        private static Uri GetPackUri(string assemblyName, string path)
        {
            path = path.Replace('\\', '/').TrimStart('/');
            if (path.IndexOf('/') < 0)
            {
                path = ImageFolder + "/" + path;
            }
            if (!Path.HasExtension(path))
            {
                path = path + "." + DefaultExtension;
            }

            return new Uri(string.Format("pack://application:,,,/{0};component/{1}", assemblyName, path), UriKind.Absolute);
        }
    }
}
