/*
 * Holds the settings for one optimization run in a single mutable object. These are three groups
 * of rectangles, the board size and a file name, plus four trim values and the thickness. It also
 * carries quantities, stack, saw blade width, material code and group, three cross-saw axis
 * positions with their enable flags, and an MA205 parameter set. The constructor fills every field
 * in one call, and every argument after thickness has a default. Afterwards each value is read or
 * replaced through a plain property. No property validates or raises change events, so keeping
 * values consistent with each other is up to callers.
 */
namespace Soldetia.PC7000.Service.Interface.OptimizationComponents
{
    using System.Collections.Generic;
    using System.Windows;

    using Model.PlanProcessModel.Allgemein;

    public class OptimizationInfoData
    {
        #region private fields

        /// <summary>
        /// The three rectangle groups are held as RectInfoCollection objects. Their properties
        /// return and replace those objects directly, without copying.
        /// </summary>
        private RectInfoCollection _hauptplanrects;
        private RectInfoCollection _querkopfrects;
        private RectInfoCollection _laengskopfrects;
        private double _separatingCut;
        private Size _boardSize;
        private string _filename;
        private double _trimAlongLeft;
        private double _trimAlongRight;
        private double _trimCrosswiseUp;
        private double _trimCrosswiseDown;
        private double _thickness;
        /// <summary>
        /// TargetQuantity, RemainingQuantity and Stack default to 1 in the constructor. Nothing
        /// here keeps RemainingQuantity within TargetQuantity or above zero.
        /// </summary>
        private int _targetQuantity;
        private int _remainingQuantity;
        private int _stack;
        private double _sawBladeWidth;
        private string _materialCode;
        /// <summary>
        /// Three axis positions, each paired with one of the Enable flags below. When omitted from
        /// the constructor, the positions are 0 and the flags are false.
        /// </summary>
        private double _crossSawAxis1;
        private double _crossSawAxis2;
        private double _crossSawAxis3;
        private bool _crossSawAxis1Enable;
        private bool _crossSawAxis2Enable;
        private bool _crossSawAxis3Enable;
        private MA205 _fasenparameter;

        private string _materialGroup;


        #endregion

        #region public Properties

        public RectInfoCollection HauptplanRects
        {
            get => _hauptplanrects;
            set => _hauptplanrects = value;
        }

        public RectInfoCollection QuerkopfRects
        {
            get => _querkopfrects;
            set => _querkopfrects = value;
        }

        public RectInfoCollection LaengskopfRects
        {
            get => _laengskopfrects;
            set => _laengskopfrects = value;
        }

        public double SeparatingCut
        {
            get => _separatingCut;
            set => _separatingCut = value;
        }

        public Size BoardSize
        {
            get => _boardSize;
            set => _boardSize = value;
        }

        public string Filename
        {
            get => _filename;
            set => _filename = value;
        }

        public double TrimAlongLeft
        {
            get => _trimAlongLeft;
            set => _trimAlongLeft = value;
        }

        public double TrimAlongRight
        {
            get => _trimAlongRight;
            set => _trimAlongRight = value;
        }

        public double TrimCrosswiseUp
        {
            get => _trimCrosswiseUp;
            set => _trimCrosswiseUp = value;
        }

        public double TrimCrosswiseDown
        {
            get => _trimCrosswiseDown;
            set => _trimCrosswiseDown = value;
        }

        public double Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        public int TargetQuantity
        {
            get => _targetQuantity;
            set => _targetQuantity = value;
        }

        public int RemainingQuantity
        {
            get => _remainingQuantity;
            set => _remainingQuantity = value;
        }

        public int Stack
        {
            get => _stack;
            set => _stack = value;
        }

        public double SawBladeWidth
        {
            get => _sawBladeWidth;
            set => _sawBladeWidth = value;
        }

        public string MaterialCode
        {
            get => _materialCode;
            set => _materialCode = value;
        }

        public double CrossSawAxis1
        {
            get => _crossSawAxis1;
            set => _crossSawAxis1 = value;
        }

        public double CrossSawAxis2
        {
            get => _crossSawAxis2;
            set => _crossSawAxis2 = value;
        }

        public double CrossSawAxis3
        {
            get => _crossSawAxis3;
            set => _crossSawAxis3 = value;
        }

        public bool CrossSawAxis1Enable
        {
            get => _crossSawAxis1Enable;
            set => _crossSawAxis1Enable = value;
        }

        public bool CrossSawAxis2Enable
        {
            get => _crossSawAxis2Enable;
            set => _crossSawAxis2Enable = value;
        }

        public bool CrossSawAxis3Enable
        {
            get => _crossSawAxis3Enable;
            set => _crossSawAxis3Enable = value;
        }

        public MA205 Fasenparameter
        {
            get => _fasenparameter;
            // Stores a new MA205 built from value instead of the caller's instance; a null value
            // is stored as null.
            set => _fasenparameter = value != null ? new MA205(value) : null;
        }

        public string MaterialGroup
        {
            get => _materialGroup;
            set => _materialGroup = value;
        }

        #endregion

        #region public Methods

        /// <summary>
        /// Arguments are positional: the four trims come in the order left, right, up, down. When
        /// omitted, the later arguments default as follows: targetQuantity, remainingQuantity and
        /// stack to 1, sawbladewidth to 0, materialCode and materialGroup to empty strings,
        /// fasenparameter to null, the axes to 0 and csAE1 to csAE3 to false. For example, new
        /// OptimizationInfoData(h, q, l, size, "a", 5, 5, 10, 10, 19) gives thickness 19, all three
        /// quantities 1 and a null Fasenparameter.
        /// </summary>
        public OptimizationInfoData(IEnumerable<Rect> hr, IEnumerable<Rect> qr, IEnumerable<Rect> lr, Size b,string fn, double trimalongLeft, double trimalongRight, double trimcrosswiseUp,  double trimcrosswiseDown,double thickness, int targetQuantity = 1, int remainingQuantity = 1, int stack = 1, double sawbladewidth = 0, string materialCode = "", 
            MA205 fasenparameter =  null, double crossSawAxis1 = 0, double crossSawAxis2 = 0, double crossSawAxis3 = 0, bool csAE1 =false, bool csAE2 = false, bool csAE3 = false, string materialGroup = "")
        {

            // Each Rect sequence is wrapped in a new RectInfoCollection rather than stored as the
            // sequence object itself.
            _hauptplanrects = new RectInfoCollection(hr);
            _querkopfrects = new RectInfoCollection(qr);
            _laengskopfrects = new RectInfoCollection(lr);
            _boardSize = new Size(b.Width, b.Height);
            _filename = fn;
            _trimAlongLeft = trimalongLeft;
            _trimCrosswiseUp = trimcrosswiseUp;
            _trimAlongRight = trimalongRight;
            _trimCrosswiseDown = trimcrosswiseDown;
            _thickness = thickness;
            _targetQuantity = targetQuantity;
            _remainingQuantity = remainingQuantity;
            _stack = stack;
            _sawBladeWidth = sawbladewidth;
            _materialCode = materialCode;
            _materialGroup = materialGroup;

            // Kept as the instance passed in, unlike the Fasenparameter setter, which stores a new
            // MA205 built from its value.
            _fasenparameter = fasenparameter;

            _crossSawAxis1 = crossSawAxis1;
            _crossSawAxis2 = crossSawAxis2;
            _crossSawAxis3 = crossSawAxis3;
            _crossSawAxis1Enable = csAE1;
            _crossSawAxis2Enable = csAE2;
            _crossSawAxis3Enable = csAE3;
        }

        #endregion
    }
}
