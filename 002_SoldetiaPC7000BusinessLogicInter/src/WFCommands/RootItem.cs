/*
 * Declares the item kinds stored in Items. RootItem and its four subclasses count as section
 * starts for the Items searches and sequence count. DistanceItem and CutItem derive straight from
 * BaseItem, so they never count. Every constructor only forwards length and tag.
 */
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class RootItem : BaseItem
    {
        #region Constructor

        public RootItem(double length, object tag) : base(length, tag) { }

        #endregion //Constructor
    }

    [Serializable]
    public class AbsoluteCalculationItem : RootItem
    {
        public AbsoluteCalculationItem(double length, object tag) : base(length, tag) { }
    }

    [Serializable]
    public class AbsoluteItem : RootItem
    {
        /// <summary>
        /// Items.AddValues creates one of these for the first value added at the start of the list.
        /// </summary>
        public AbsoluteItem(double length, object tag) : base(length, tag) { }
    }

    [Serializable]
    public class AbsoluteNoCutItem : RootItem
    {
        public AbsoluteNoCutItem(double length, object tag) : base(length, tag) { }
    }

    [Serializable]
    public class AutoMeasureItem : RootItem
    {
        public AutoMeasureItem(double length, object tag) : base(length, tag) { }
    }

    [Serializable]
    public class DistanceItem : BaseItem
    {
        public DistanceItem(double length, object tag) : base(length, tag) { }
    }

    [Serializable]
    public class CutItem : BaseItem
    {
        public CutItem(double length, object tag) : base(length, tag) { }
    }
}
