/*
 * Exposes a fixed palette through one shared instance: each Clr property returns a Color, either a
 * WPF predefined color or one built from three RGB bytes, and each Brush property wraps the
 * matching Clr property in a SolidColorBrush. Because the constructor is private, Instance is the
 * only way to reach the members, and it is created once when the type is first used. Nothing is
 * cached beyond that instance: every read of a property computes its value again, so brush readers
 * get a separate object each time.
 */
using System.Windows.Media;

namespace Soldetia.Shared.WPF.Lib
{
    /// <summary>
    /// ColorsDefinition
    /// </summary>
    public sealed class ColorsDefinition
    {
        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        private ColorsDefinition()
        {
        }

        #endregion

        #region Singleton

        /// <summary>
        /// Instance
        /// </summary>
        public static ColorsDefinition Instance { get { return _instance; } }

        /// <summary>
        /// _instance
        /// </summary>
        private static readonly ColorsDefinition _instance = new ColorsDefinition();

        #endregion

        #region Colors

        /// <summary>
        /// ClrBlack
        /// </summary>
        public Color ClrBlack
        {
            // Returns the predefined WPF value on each read; Color is a struct, so callers receive
            // their own copy.
            get { return Colors.Black; }
        }

        /// <summary>
        /// ClrGray
        /// </summary>
        public Color ClrGray
        {
            get { return Colors.Gray; }
        }

        /// <summary>
        /// ClrWhite
        /// </summary>
        public Color ClrWhite
        {
            get { return Colors.White; }
        }

        /// <summary>
        /// ClrTransparent
        /// </summary>
        public Color ClrTransparent
        {
            // Its alpha is 0, unlike the other colors here, so a brush built from it paints
            // nothing visible.
            get { return Colors.Transparent; }
        }

        #endregion

        #region Solid Brush Colors

        /// <summary>
        /// BlackBrush
        /// </summary>
        public SolidColorBrush BlackBrush
        {
            // A new brush on every read, not frozen, so a caller may change its Color without
            // affecting other readers, and two reads compared by reference are not equal.
            get { return new SolidColorBrush(ClrBlack); }
        }

        #endregion

        #region Colors - Flat-UI Colros

        /// <summary>
        /// ClrEmerald
        /// </summary>
        public Color ClrEmerald
        {
            // Color.FromRgb sets alpha to 255, so every color in this group is fully opaque.
            get { return Color.FromRgb(46, 204, 113); }
        }

        /// <summary>
        /// ClrNephritis
        /// </summary>
        public Color ClrNephritis
        {
            get { return Color.FromRgb(39, 174, 96); }
        }

        /// <summary>
        /// ClrPeterRiver
        /// </summary>
        public Color ClrPeterRiver
        {
            get { return Color.FromRgb(52, 152, 219); }
        }

        /// <summary>
        /// ClrBelizeHole
        /// </summary>
        public Color ClrBelizeHole
        {
            get { return Color.FromRgb(41, 128, 185); }
        }

        /// <summary>
        /// ClrClouds
        /// </summary>
        public Color ClrClouds
        {
            get { return Color.FromRgb(236, 240, 241); }
        }

        /// <summary>
        /// ClrSilver
        /// </summary>
        public Color ClrSilver
        {
            get { return Color.FromRgb(189, 195, 199); }
        }

        /// <summary>
        /// ClrAsbestos
        /// </summary>
        public Color ClrAsbestos
        {
            get { return Color.FromRgb(127, 140, 141); }
        }

        /// <summary>
        /// ClrPomegranate
        /// </summary>
        public Color ClrPomegranate
        {
            get { return Color.FromRgb(192, 57, 43); }
        }

        /// <summary>
        /// ClrSunflower
        /// </summary>
        public Color ClrSunflower
        {
            get { return Color.FromRgb(241, 196, 15); }
        }

        #endregion

        #region Solid Brush Colors - Flat-UI Colros

        /// <summary>
        /// EmeraldBrush
        /// </summary>
        public SolidColorBrush EmeraldBrush
        {
            // Reads ClrEmerald on each call, so this brush always carries the same value as that
            // property; the brushes below follow the same pattern with their matching color.
            get { return new SolidColorBrush(ClrEmerald); }
        }

        /// <summary>
        /// NephritisBrush
        /// </summary>
        public SolidColorBrush NephritisBrush
        {
            get { return new SolidColorBrush(ClrNephritis); }
        }

        /// <summary>
        /// PeterRiverBrush
        /// </summary>
        public SolidColorBrush PeterRiverBrush
        {
            get { return new SolidColorBrush(ClrPeterRiver); }
        }

        /// <summary>
        /// BelizeHoleBrush
        /// </summary>
        public SolidColorBrush BelizeHoleBrush
        {
            get { return new SolidColorBrush(ClrBelizeHole); }
        }

        /// <summary>
        /// CloudsBrush
        /// </summary>
        public SolidColorBrush CloudsBrush
        {
            get { return new SolidColorBrush(ClrClouds); }
        }

        /// <summary>
        /// SilverBrush
        /// </summary>
        public SolidColorBrush SilverBrush
        {
            get { return new SolidColorBrush(ClrSilver); }
        }

        /// <summary>
        /// AsbestosBrush
        /// </summary>
        public SolidColorBrush AsbestosBrush
        {
            get { return new SolidColorBrush(ClrAsbestos); }
        }

        /// <summary>
        /// PomegranateBrush
        /// </summary>
        public SolidColorBrush PomegranateBrush
        {
            get { return new SolidColorBrush(ClrPomegranate); }
        }

        /// <summary>
        /// SunflowerBrush
        /// </summary>
        public SolidColorBrush SunflowerBrush
        {
            // Like the other brushes it is rebuilt on each read, so every binding or lookup that
            // reads it allocates a new brush.
            get { return new SolidColorBrush(ClrSunflower); }
        }

        #endregion
    }
}
