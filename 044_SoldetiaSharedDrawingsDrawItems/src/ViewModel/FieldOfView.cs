using System;
using System.Windows;

namespace Soldetia.Shared.Drawings.DrawItems.ViewModel
{
    /// <summary>
    /// Provides a direct and simple way to link pixel sized data to a graphically representation 
    /// with the option of scaling the data
    /// To achive the former a simple rect sized by the number of data entries is sized and sclaed
    /// by the function
    /// </summary>
    public struct FieldOfView : ICloneable
    {
        private readonly Point _pixelSizeOrigin;
        private readonly Size _pixelSizeScreen;
        private readonly double _scaling;
        private Rect _rect;

        /// <summary>
        /// Defines the source pixel size from the underlying data (origin) and the endpixelsize
        /// on screen or wherver you need the data, in addition the scaling between is to be defined.
        /// The rendering function needs some logic to act then.
        /// </summary>
        /// <param name="pixelSizeOrigin">the origin pixel size</param>
        /// <param name="pixelSizeScreen">the endpixel size, usually probably (0,0) i.e. the screen</param>
        /// <param name="scaling">scaling between pixel sizes</param>
        /// <param name="rect">dimesnsions and offset of the entity to be drawn in pixels</param>
        public FieldOfView(
            Point pixelSizeOrigin,
            Size pixelSizeScreen,
            double scaling,
            Rect rect) : this()
        {
            // The chained this() zeroes every field first, which lets the readonly Point and Size
            // members be set component by component here.
            _pixelSizeOrigin.X = pixelSizeOrigin.X;
            _pixelSizeOrigin.Y = pixelSizeOrigin.Y;
            _rect = rect;
            _scaling = scaling;
            _pixelSizeScreen.Width = pixelSizeScreen.Width;
            _pixelSizeScreen.Height = pixelSizeScreen.Height;
        }

        /// <summary>
        /// see other constructor for parameter description
        /// </summary>
        public FieldOfView(
            double pixelSizeOrigin,
            double pixelSizeScreen,
            double scaling,
            Rect rect) :
            this(
            new Point(pixelSizeOrigin, pixelSizeOrigin),
            new Size(pixelSizeScreen, pixelSizeScreen),
            scaling, rect)
        {
        }

        /// <summary>
        /// Used by Clone; all four members are value types, so assigning them gives a copy that
        /// shares no state with mo.
        /// </summary>
        private FieldOfView(FieldOfView mo)
        {
            _pixelSizeOrigin = mo._pixelSizeOrigin;
            _rect = mo._rect;
            _scaling = mo._scaling;
            _pixelSizeScreen = mo._pixelSizeScreen;
        }

        /// <summary>
        /// The default with origin and screen pixel size of 1 and no scaling. The rect is set to (0,0) and dimensionless.
        /// </summary>
        public static FieldOfView Default { get { return new FieldOfView(1, 1, 1, new Rect()); } }

        /// <summary>
        /// get the pixelsize on the data origin
        /// </summary>
        public Point PixelSizeOrigin { get { return _pixelSizeOrigin; } }

        /// <summary>
        /// get the sissize on the screen
        /// </summary>
        public Size PixelSizeScreen { get { return _pixelSizeScreen; } }

        /// <summary>
        /// get the scaling factor from origin to screen
        /// </summary>
        public double Scaling { get { return _scaling; } }

        /// <summary>
        /// get the rect in pixel sizes to be drawn onto the screen, it can simply be multiplied by
        /// the inital pixel size in order to get the rect on the physical device
        /// </summary>
        public Rect Rect { get { return _rect; } }

        public Rect PhysicalRect
        {
            get
            {
                return new Rect(
                    _rect.X * _pixelSizeOrigin.X,
                    _rect.Y * _pixelSizeOrigin.Y,
                    _rect.Width * _pixelSizeScreen.Width,
                    _rect.Height * _pixelSizeScreen.Height);
            }
        }

        /// <summary>
        /// Changes the rect's actual offset by a set amount
        /// </summary>
        /// <param name="p">The offset given as a point</param>
        public void Offset(Point p)
        {
            // _rect is the only writable field, so this changes this instance in place; calling
            // Offset on a copy, such as the value returned by a property or held in a readonly
            // field, leaves the original unmoved. WPF throws InvalidOperationException when
            // offsetting Rect.Empty, though Default's zero-sized rect is not empty.
            _rect.Offset(p.X, p.Y);
        }

        /// <summary>
        /// Provides the object's member properties in a human readable string but does not offer the option to
        /// recreate the default by method of parsing
        /// </summary>
        /// <returns>The human readable string</returns>
        public override string ToString()
        {
            // Formats with the current culture, so separators vary by locale.
            return PixelSizeOrigin.ToString() + " " + PixelSizeScreen.ToString() +
                   " " + Scaling.ToString() + " " + Rect.ToString();
        }

        public static bool operator ==(FieldOfView a, FieldOfView b)
        {
            // Members are compared with Equals rather than ==, so NaN coordinates or a NaN scaling
            // still compare equal to themselves.
            if (!a.PixelSizeOrigin.Equals(b.PixelSizeOrigin))
                return false;
            if (!a.PixelSizeScreen.Equals(b.PixelSizeScreen))
                return false;
            if (!a.Rect.Equals(b.Rect))
                return false;
            if (!a.Scaling.Equals(b.Scaling))
                return false;
            return true;
        }

        public static bool operator !=(FieldOfView a, FieldOfView b)
        {
            return !(a == b);
        }

        public override bool Equals(Object obj)
        {
            return obj is FieldOfView && (FieldOfView)obj == this;
        }

        public override int GetHashCode()
        {
            // Uses the same four members that == compares, so equal values always hash alike.
            return PixelSizeOrigin.GetHashCode()
                ^ PixelSizeScreen.GetHashCode()
                ^ Rect.GetHashCode()
                ^ Scaling.GetHashCode();
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through ICloneable and returns the copy
        /// boxed.
        /// </summary>
        object ICloneable.Clone()
        {
            return new FieldOfView(this);
        }
    }
}
