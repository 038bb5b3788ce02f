using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Rect = Soldetia.PC7000.Service.Interface.OptimizationComponents.Rect;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// A strip of the board with fixed height; parts are placed side by side along its width, with
    /// one saw blade width consumed after each placed part.
    /// </summary>
    class OptimizationStripe
    {
        #region Backingfelder
        /// <summary>
        /// Feld zum Speichern der Blattbreite
        /// </summary>
        private double _sawbladewidth;

        /// <summary>
        /// Feld zum Speichern der aktuellen Breite
        /// </summary>
        private double _actwidth;

        /// <summary>
        /// Feld zum Speichern der maximalen Breite
        /// </summary>
        private double _maxwidth;

        /// <summary>
        /// Feld zum Speichern der verbleibenden Breite
        /// </summary>
        private double _remainingwidth;

        /// <summary>
        /// Feld zum Speichern der Höhe
        /// </summary>
        private double _height;

        /// <summary>
        /// Feld zum Speichern der verbleibenden Höhe
        /// </summary>
        private double _remainingheight;

        /// <summary>
        /// Liste zum Speichern der Rechtecke
        /// </summary>
        private List<Rect> _rects;

        /// <summary>
        /// Feld zum Speichern der Startkoordinate
        /// </summary>
        private Point _firstPoint;

        /// <summary>
        /// Feld zum Speichern der Endkoordinate
        /// </summary>
        private Point _secondPoint;

        #endregion Backingfelder

        #region Properties
        /// <summary>
        /// Getter/Setter Feld für die aktulle Breite
        /// </summary>
        public double Actwidth
        {
            get { return _actwidth; }
            set { _actwidth = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die maximale Breite
        /// </summary>
        public double Maxwidth
        {
            get { return _maxwidth; }
            set { _maxwidth = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die verbleibende Breite
        /// </summary>
        public double Remainingwidth
        {
            get { return _remainingwidth; }
            set { _remainingwidth = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die Höhe
        /// </summary>
        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die verbleibende Höhe
        /// </summary>
        public double Remainingheight
        {
            get { return _remainingheight; }
            set { _remainingheight = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die Koordinaten
        /// </summary>
        public Point FirstPoint
        {
            get { return _firstPoint; }
            set { _firstPoint = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die Koordinaten
        /// </summary>
        public Point SecondPoint
        {
            get { return _secondPoint; }
            set { _secondPoint = value; }
        }

        /// <summary>
        /// Getter/Setter-Feld für die Liste der Rechtecke
        /// </summary>
        public List<Rect> Rects
        {
            get { return _rects; }
            set { _rects = value; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Methode zum Hinzufügen eines Rechtecks
        /// </summary>
        /// <param name="rect">Das zu hinzufügende Rechteck</param>
        public bool AddRect(Rect rect)
        {
            // Before using fresh width, try to stack the part under an existing Multiple part of
            // exactly the same width, using the height left over in that column.
            for (int i = 0; i < Rects.Count; i++)
            {
                Rect TempRect = Rects[i];
                if (TempRect.Type == Rect.RectType.Multiple)
                {
                    if (TempRect.Width == rect.Width)
                    {
                        double storeHeight = Height;
                        int firstMultipleIndex = 0;
                        // The column's free height starts as strip height minus the Multiple part
                        // and one blade cut, e.g. height 600, part 250, blade 4 gives 346.
                        storeHeight -= TempRect.Height + _sawbladewidth;
                        if (Rects.Count() > i)
                        {
                            firstMultipleIndex = i + 1;
                            // SubRect entries directly after the Multiple belong to its column;
                            // their heights are subtracted without an extra blade width each.
                            while (firstMultipleIndex < Rects.Count && Rects[firstMultipleIndex].Type == Rect.RectType.SubRect && Rects[firstMultipleIndex] != null)
                            {
                                storeHeight -= Rects[firstMultipleIndex].Height;
                                firstMultipleIndex++;
                            }
                            // The new part goes right after the last SubRect of the column, so the
                            // column's parts stay contiguous in the list.
                            if (storeHeight >= rect.Height)
                            {
                                rect.Type = Rect.RectType.SubRect;
                                Rects.Insert(firstMultipleIndex, rect);
                                return true;
                            }
                            else
                            {
                                if (Rects.Count() > firstMultipleIndex + 1)
                                {
                                    // On failure the scan skips past this column's SubRects, since
                                    // the loop increment moves to firstMultipleIndex.
                                    i = firstMultipleIndex - 1;
                                }
                            }
                        }
                    }
                }
            }

            // A part as high as the strip fills it fully (Single); a lower one leaves height that
            // later parts of equal width can use (Multiple). A taller part keeps its type
            // unchanged.
            if (Height == rect.Height)
            {
                rect.Type = Rect.RectType.Single;
            }
            else
            {
                if (rect.Height < Height)
                {
                    rect.Type = Rect.RectType.Multiple;
                }
            }
            // Only the part's own width must fit; the blade cut is subtracted afterwards, so
            // Remainingwidth can go negative after the last part, e.g. 100 left, part 100, blade 4
            // gives -4.
            if (Remainingwidth >= rect.Width)
            {
                Rects.Add(rect);
                Remainingwidth -= (_sawbladewidth + rect.Width);
                return true;
            }
            else
            {
                // Returns false without changing the strip, so the caller can try another strip.
                return false;
            }
        }

        #endregion Methods

        #region Ctors
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="OptimizationStripe"/>-Klasse.
        /// Standard-Ctor
        /// </summary>
        /// <param name="maxwidth">Die maximale Breite des Streifens</param>
        /// <param name="height">Die Höhe des Streifens</param>
        /// <param name="sawBladeWidth">Die Breite des Sägeblatts</param>
        public OptimizationStripe(double maxwidth, double height, double sawBladeWidth)
        {
            Maxwidth = maxwidth;
            Height = height;
            Actwidth = 0;
            _sawbladewidth = sawBladeWidth;
            _firstPoint = new Point(0, 0);
            _secondPoint = new Point(0, 0);
            Rects = new List<Rect>();
            // Remaining height is set here but never reduced by AddRect.
            Remainingwidth = maxwidth;
            Remainingheight = height;
        }
        #endregion Ctors
        /// <summary>
        /// Copies this strip's state into other; Actwidth is not copied.
        /// </summary>
        public void clone(OptimizationStripe other)
        {

            other._sawbladewidth = this._sawbladewidth;
            other._maxwidth = this._maxwidth;
            other._remainingheight = _remainingheight;
            other._remainingwidth = this._remainingwidth;
            other._height = this._height;
            other._firstPoint = new Point(_firstPoint.X, _firstPoint.Y);
            other._secondPoint = new Point(_secondPoint.X, _secondPoint.Y);
            // A new list holding the same Rect entries, so later inserts into either list do not
            // affect the other.
            other.Rects = new List<Rect>(Rects);
        }

    }
}
