/*
 * Fixed numbers for machine pages, one PVI error code, and the set of value types a PVI property
 * can have. Page holds int page numbers with gaps between them, and PviPropertyType attaches a
 * text Description to each type.
 */
using System;
using Soldetia.PC7000.Driver;
using Soldetia.PC7000.Driver.Interface;

namespace Soldetia.PC7000.Driver.Interface.Definitions
{
    /// <summary>
    /// Numbers jump, for example from 6 to 8 and from 9 to 16, so these values cannot be treated as
    /// a dense range or used directly as array indexes.
    /// </summary>
    public static class Page
    {
        public const int Current = 0;
        public const int Empty = 2;
        public const int SingleCutProgram = 3;
        public const int StripeProgram = 4;
        public const int FormatProgram = 5;
        public const int RabbetProgram = 6;
        public const int MitercutProgram = 8;
        public const int WindowcutProgram = 9;
        public const int PlanProcessProgram = 16;
        public const int Parameter = 22;
        public const int CalibrateMaterialSlider = 25;
        public const int CalibrateSawbladeOverhang = 26;
        public const int CalibrateLiftingTable = 27;
        public const int Maintenance = 37;
        public const int CalibrateScoringUnit = 42;
    }

    public static class PviErrors
    {
        public const int ConnectionNotAvailable = 4808;
    }

    /// <summary>
    /// Values run without gaps from 0 to 12, and every Description repeats its member name, so
    /// reading the attribute yields the same text as calling ToString on the value.
    /// </summary>
    public enum PviPropertyType
    {
        [System.ComponentModel.Description("None")]
        None = 0,
        [System.ComponentModel.Description("Bool")]
        Bool = 1,
        [System.ComponentModel.Description("Short")]
        Short = 2,
        [System.ComponentModel.Description("UShort")]
        UShort = 3,
        [System.ComponentModel.Description("Int")]
        Int = 4,
        [System.ComponentModel.Description("UInt")]
        UInt = 5,
        [System.ComponentModel.Description("Double")]
        Double = 6,
        [System.ComponentModel.Description("UIntUInt")]
        UIntUInt = 7,
        [System.ComponentModel.Description("IntDouble")]
        IntDouble = 8,
        [System.ComponentModel.Description("UIntDouble")]
        UIntDouble = 9,
        [System.ComponentModel.Description("DoubleDouble")]
        DoubleDouble = 10,
        [System.ComponentModel.Description("Array")]
        Array = 11,
        [System.ComponentModel.Description("ByteArray")]
        ByteArray = 12
    }
}
