/*
 * Holds one part record. FileHelpers fills the private fields in declaration order and skips those
 * marked FieldNotInFile, while the public properties give other code access to every field. The
 * memory-only fields keep their defaults until set through their properties: date, job, currency,
 * unit, plan id, OpenSydevanFile, texture direction and the four edge graphics. Convert rewrites
 * the six length and width values in place and leaves thickness, quantities and edge codes as they
 * are.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA010)]
    public class MA010 : Base,IElement
    {
        /// <summary>
        /// Not part of the record; fields with this attribute take no position in the field order.
        /// </summary>
        [FieldNotInFileAttribute]
        private string _date;
        [FieldNotInFileAttribute]
        private string _job;
        [FieldNotInFileAttribute]
        private string _currency;
        [FieldNotInFileAttribute]
        private string _unit;
        /// <summary>
        /// Plan id is kept only in memory and is 0 until set.
        /// </summary>
        [FieldNotInFileAttribute]
        private int _planId;
        [FieldNotInFileAttribute]
        private string _openSydevanFile;
        /// <summary>
        /// First field read from the record; every field below without FieldNotInFile follows in
        /// exactly this order, so moving one shifts every later value.
        /// </summary>
        private int _id;
        private string _materialCode;
        private double _thickness;
        private string _description;
        private double _length;
        private double _width;
        private int _targetQuantity;
        /// <summary>
        /// The texture flag comes from the record, but TextureDirection below does not.
        /// </summary>
        private bool _texture;
        [FieldNotInFileAttribute]
        private string _texturedirection;
        /// <summary>
        /// The four edge codes are read from the record here; MA010X marks the same fields
        /// FieldNotInFile, so its records carry four fewer values.
        /// </summary>
        private string _edgeCodeUp;
        private string _edgeCodeDown;
        private string _edgeCodeLeft;
        private string _edgeCodeRight;
        /// <summary>
        /// Three dimension pairs follow, and Convert rescales all six along with Length and Width.
        /// </summary>
        private double _finishedLength;
        private double _finishedWidth;
        private double _formatLength;
        private double _formatWidth;

        /// <summary>
        /// Optional, so a record may end before it; an empty value is read as 0.
        /// </summary>
        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        private int _formatTargetQuantity;

        [FieldOptional]
        [FieldNullValue(typeof(int), "0")]
        private int _formatRemainingQuantity;

        /// <summary>
        /// Collects from 1 up to 11 trailing values, and FieldOptional lets a record stop before
        /// them.
        /// </summary>
        [FieldArrayLength(1,11)]
        [FieldOptional]
        private string[] _text;

        /// <summary>
        /// The edge graphics live only in memory and are never read from or written to the record.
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
        /// Plain pass-through properties: setting one changes the backing field directly, with no
        /// conversion or validation.
        /// </summary>
        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public string Job
        {
            get { return _job; }
            set { _job = value; }
        }

        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public int PlanId
        {
            get { return _planId; }
            set { _planId = value; }
        }

        public string OpenSydevanFile
        {
            get { return _openSydevanFile; }
            set { _openSydevanFile = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string MaterialCode
        {
            get { return _materialCode; }
            set { _materialCode = value; }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int TargetQuantity
        {
            get { return _targetQuantity; }
            set { _targetQuantity = value; }
        }

        public bool Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        public string TextureDirection
        {
            get { return _texturedirection; }
            set { _texturedirection = value; }
        }

        public string EdgeCodeUp
        {
            get { return _edgeCodeUp; }
            set { _edgeCodeUp = value; }
        }

        public string EdgeCodeDown
        {
            get { return _edgeCodeDown; }
            set { _edgeCodeDown = value; }
        }

        public string EdgeCodeLeft
        {
            get { return _edgeCodeLeft; }
            set { _edgeCodeLeft = value; }
        }

        public string EdgeCodeRight
        {
            get { return _edgeCodeRight; }
            set { _edgeCodeRight = value; }
        }

        public double FinishedLength
        {
            get { return _finishedLength; }
            set { _finishedLength = value; }
        }

        public double FinishedWidth
        {
            get { return _finishedWidth; }
            set { _finishedWidth = value; }
        }

        public double FormatLength
        {
            get { return _formatLength; }
            set { _formatLength = value; }
        }

        public double FormatWidth
        {
            get { return _formatWidth; }
            set { _formatWidth = value; }
        }

        public int FormatTargetQuantity
        {
            get { return _formatTargetQuantity; }
            set { _formatTargetQuantity = value; }
        }

        public int FormatRemainingQuantity
        {
            get { return _formatRemainingQuantity; }
            set { _formatRemainingQuantity = value; }
        }

        public string[] Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string EdgeGraphicUp
        {
            get { return _edgeGraphicUp; }
            set { _edgeGraphicUp = value; }
        }

        public string EdgeGraphicDown
        {
            get { return _edgeGraphicDown; }
            set { _edgeGraphicDown = value; }
        }

        public string EdgeGraphicLeft
        {
            get { return _edgeGraphicLeft; }
            set { _edgeGraphicLeft = value; }
        }

        public string EdgeGraphicRight
        {
            get { return _edgeGraphicRight; }
            set { _edgeGraphicRight = value; }
        }

        /// <summary>
        /// Replaces each of the six dimensions with the result of the Convert extension for adp and
        /// convertToInch. A second call passes the already converted values through the extension
        /// again.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {
            // Thickness is left out of this list and stays as read.
            Length = Length.Convert(adp, convertToInch);
            Width = Width.Convert(adp, convertToInch);
            FinishedLength = FinishedLength.Convert(adp, convertToInch);
            FinishedWidth = FinishedWidth.Convert(adp, convertToInch);
            FormatLength = FormatLength.Convert(adp, convertToInch);
            FormatWidth = FormatWidth.Convert(adp, convertToInch);
        }
    }}
