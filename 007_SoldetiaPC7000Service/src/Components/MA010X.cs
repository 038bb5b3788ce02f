/*
 * Same part record as MA010, except that the four edge codes are kept out of the file, so after
 * the texture flag the record continues directly with the finished length. FileHelpers maps the
 * non-excluded private fields in declaration order, the properties expose every field to other
 * code, and Convert rescales the six dimension values in place. The two classes share names but
 * not layouts, so a record must be parsed with the class whose field list matches it.
 */
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using FileHelpers;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA010X)]
    public class MA010X : Base, IElement
    {
        /// <summary>
        /// Kept only in memory, like the other FieldNotInFile fields down to the plan id and
        /// OpenSydevanFile.
        /// </summary>
        [FieldNotInFileAttribute]
        private string _date;
        [FieldNotInFileAttribute]
        private string _job;
        [FieldNotInFileAttribute]
        private string _currency;
        [FieldNotInFileAttribute]
        private string _unit;
        [FieldNotInFileAttribute]
        private int _planId;
        [FieldNotInFileAttribute]
        private string _openSydevanFile;
        /// <summary>
        /// The record starts here; the order of the following non-excluded fields is the order of
        /// values in each record, so reordering them changes the format.
        /// </summary>
        private int _id;
        private string _materialCode;
        private double _thickness;
        private string _description;
        private double _length;
        private double _width;
        private int _targetQuantity;
        /// <summary>
        /// Last value before the dimensions in this layout, because the texture direction and the
        /// edge codes below are all excluded.
        /// </summary>
        private bool _texture;
        [FieldNotInFileAttribute]
        private string _texturedirection;
        /// <summary>
        /// Unlike in MA010, the edge codes are not read from the record and stay null until set
        /// through their properties.
        /// </summary>
        [FieldNotInFileAttribute]
        private string _edgeCodeUp;
        [FieldNotInFileAttribute]
        private string _edgeCodeDown;
        [FieldNotInFileAttribute]
        private string _edgeCodeLeft;
        [FieldNotInFileAttribute]
        private string _edgeCodeRight;
        /// <summary>
        /// The finished and format sizes directly follow the texture flag in the record.
        /// </summary>
        private double _finishedLength;
        private double _finishedWidth;
        private double _formatLength;
        private double _formatWidth;

        /// <summary>
        /// Both format quantities are optional and read an empty value as 0.
        /// </summary>
        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        private int _formatTargetQuantity;

        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        private int _formatRemainingQuantity;

        /// <summary>
        /// Takes 1 to 11 trailing values and may be absent because of FieldOptional.
        /// </summary>
        [FieldArrayLength(1,11)]
        [FieldOptional]
        private string[] _text;

        /// <summary>
        /// The edge graphics are also memory-only.
        /// </summary>
        [FieldNotInFileAttribute]
        [FieldNullValue(typeof(string), "")]
        private string _edgeGraphicUp;

        [FieldNotInFileAttribute]
        [FieldNullValue(typeof(string), "")]
        private string _edgeGraphicDown;

        [FieldNotInFileAttribute]
        [FieldNullValue(typeof(string), "")]
        private string _edgeGraphicLeft;

        [FieldNotInFileAttribute]
        [FieldNullValue(typeof(string), "")]
        private string _edgeGraphicRight;

        /// <summary>
        /// Expression-bodied pass-throughs to the backing fields; they do no conversion, so values
        /// set here are stored as given.
        /// </summary>
        public string Date
        {
            get => _date;
            set => _date = value;
        }

        public string Job
        {
            get => _job;
            set => _job = value;
        }

        public string Currency
        {
            get => _currency;
            set => _currency = value;
        }

        public string Unit
        {
            get => _unit;
            set => _unit = value;
        }

        /// <summary>
        /// PlanId stays 0 unless set, because it is never read from the record.
        /// </summary>
        public int PlanId
        {
            get => _planId;
            set => _planId = value;
        }

        /// <summary>
        /// Id is read from the record even though its property is declared after memory-only ones;
        /// record order comes from the fields, not the properties.
        /// </summary>
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        public string OpenSydevanFile
        {
            get => _openSydevanFile;
            set => _openSydevanFile = value;
        }

        public string MaterialCode
        {
            get => _materialCode;
            set => _materialCode = value;
        }

        public double Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public double Length
        {
            get => _length;
            set => _length = value;
        }

        public double Width
        {
            get => _width;
            set => _width = value;
        }

        public int TargetQuantity
        {
            get => _targetQuantity;
            set => _targetQuantity = value;
        }

        public bool Texture
        {
            get => _texture;
            set => _texture = value;
        }

        public string TextureDirection
        {
            get => _texturedirection;
            set => _texturedirection = value;
        }

        public string EdgeCodeUp
        {
            get => _edgeCodeUp;
            set => _edgeCodeUp = value;
        }

        public string EdgeCodeDown
        {
            get => _edgeCodeDown;
            set => _edgeCodeDown = value;
        }

        public string EdgeCodeLeft
        {
            get => _edgeCodeLeft;
            set => _edgeCodeLeft = value;
        }

        public string EdgeCodeRight
        {
            get => _edgeCodeRight;
            set => _edgeCodeRight = value;
        }

        public double FinishedLength
        {
            get => _finishedLength;
            set => _finishedLength = value;
        }

        public double FinishedWidth
        {
            get => _finishedWidth;
            set => _finishedWidth = value;
        }

        public double FormatLength
        {
            get => _formatLength;
            set => _formatLength = value;
        }

        public double FormatWidth
        {
            get => _formatWidth;
            set => _formatWidth = value;
        }

        public int FormatTargetQuantity
        {
            get => _formatTargetQuantity;
            set => _formatTargetQuantity = value;
        }

        public int FormatRemainingQuantity
        {
            get => _formatRemainingQuantity;
            set => _formatRemainingQuantity = value;
        }

        public string[] Text
        {
            get => _text;
            set => _text = value;
        }

        public string EdgeGraphicUp
        {
            get => _edgeGraphicUp;
            set => _edgeGraphicUp = value;
        }

        public string EdgeGraphicDown
        {
            get => _edgeGraphicDown;
            set => _edgeGraphicDown = value;
        }

        public string EdgeGraphicLeft
        {
            get => _edgeGraphicLeft;
            set => _edgeGraphicLeft = value;
        }

        public string EdgeGraphicRight
        {
            get => _edgeGraphicRight;
            set => _edgeGraphicRight = value;
        }

        /// <summary>
        /// Each of the six dimensions is overwritten with the extension's result for adp and
        /// convertToInch, so a repeated call runs the extension again on converted values;
        /// thickness is not included.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {
            Length = Length.Convert(adp, convertToInch);
            Width = Width.Convert(adp, convertToInch);
            FinishedLength = FinishedLength.Convert(adp, convertToInch);
            FinishedWidth = FinishedWidth.Convert(adp, convertToInch);
            FormatLength = FormatLength.Convert(adp, convertToInch);
            FormatWidth = FormatWidth.Convert(adp, convertToInch);
        }
    }}
