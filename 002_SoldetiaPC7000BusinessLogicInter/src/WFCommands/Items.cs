/*
 * Declares the enums that label a cut's mode, type, cut-out position and end type. Also declares
 * BaseItem, the serializable entry stored in Items, which the root, cut, distance, cut-out and
 * rabbet item classes extend. Only length and tag come from BaseItem's constructor. Its mode, type
 * and flag properties start at None, Normal or false until a workflow sets them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    /// <summary>
    /// Members without a value count on from None = 0, so ItemCut is 3 and Cutting is 11. Done and
    /// LengthAxis equal Cutting, and RemainderMeasureCut and CutoutsNumberCountChange equal
    /// ItemCut. A switch or comparison therefore can't tell an alias from its original, and
    /// ToString may return either name.
    /// </summary>
    public enum CutMode
    {
        [Description("None")]
        None = 0,

        [Description("PreCut")]
        PreCut,

        [Description("PreCutEnd")]
        PreCutEnd,

        [Description("ItemCut")]
        ItemCut,

        [Description("PostCut")]
        PostCut,

        [Description("FinishedCut")]
        FinishedCut,

        [Description("ProgramEnd")]
        ProgramEnd,

        [Description("ProgramCancel")]
        ProgramCancel,

        [Description("Started")]
        Started,

        [Description("Ready")]
        Ready,

        [Description("Pending")]
        Pending,

        [Description("Cutting")]
        Cutting,

        [Description("DoneAndNext")]
        DoneAndNext,

        [Description("LastCut")]
        LastCut,

        [Description("Aborted")]
        Aborted,

        [Description("IdleWaiting")]
        IdleWaiting,

        [Description("RabbetCutting")]
        RabbetCutting,

        [Description("AutoRemainder")]
        AutoRemainder,

        [Description("RemainderCut")]
        RemainderCut,

        [Description("SelectItem")]
        SelectItem,

        [Description("JigSaw")]
        JigSaw,

        [Description("LabelToSydevan")]
        LabelToSydevan,

        [Description("PckLayerCutStarted")]
        PckLayerCutStarted,

        [Description("PckLayerCutfinsihed")]
        PckLayerCutfinsihed,

        [Description("PckSideCutStarted")]
        PckSideCutStarted,

        [Description("PckSideCutFinished")]
        PckSideCutFinished,

        // The pages' names for what the workflows send: a strip cut done (037), a cut counted
        // (022, 017) and a cut-out started (017).
        [Description("Done")]
        Done = Cutting,

        [Description("RemainderMeasureCut")]
        RemainderMeasureCut = ItemCut,

        [Description("LengthAxis")]
        LengthAxis = Cutting,

        [Description("CutoutsNumberCountChange")]
        CutoutsNumberCountChange = ItemCut,
    }
    public enum CutType
    {
        [Description("Normal")]
        Normal = 0,
        [Description("Chipping")]
        Chipping = 1,
        [Description("Rest")]
        Rest = 2,
        [Description("LastCutWithRest")]
        LastCutWithRest = 3,
        [Description("LastCut")]
        LastCut = 4,
        [Description("PreLastCut")]
        PreLastCut = 5,
        [Description("LastCutWithScratch")]
        LastCutWithScratch = 6,
        /// <summary>
        /// From here the numbers count on from LastCutWithScratch = 6, so Phantom is 7 and
        /// FinishedAfterCutByLength is 14.
        /// </summary>
        [Description("Phantom")]
        Phantom,
        [Description("RemainderExclusive")]
        RemainderExclusive,
        [Description("RemainderNoGoodPart")]
        RemainderNoGoodPart,
        [Description("WasteLastItem")]
        WasteLastItem,
        [Description("WasteTwoToPlate")]
        WasteTwoToPlate,
        [Description("LastFinished")]
        LastFinished,
        [Description("LastCutToScoring")]
        LastCutToScoring,
        [Description("FinishedAfterCutByLength")]
        FinishedAfterCutByLength,
    }
    public enum CutoutMode
    {
        [Description("None")]
        None = 0,
        [Description("BeginOfPlate")]
        BeginOfPlate = 1,
        [Description("EndOfPlate")]
        EndOfPlate = 2
    }

    public enum EndType
    {
        Sequence = 0,
        TensionFree=1,
        Program=2,
        ScratchEndProgram=3,
        ScratchEndSequence=4,
        /// <summary>
        /// Activate continues from ScratchEndSequence = 4 as 5, and the list runs up to Warehouse
        /// as 14.
        /// </summary>
        Activate,
        ActivateTensionFree,
        TensionFreeNew,
        Atmo,
        NotFinished,
        FinishedAfterCutByLength,
        Last,
        LastFinished,
        ToScorer,
        Warehouse
    }

    [Serializable]
    public class BaseItem
    {
        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        public BaseItem(double length, object tag)
        {
            // CutoutMode and CutType stay at their zero members, None and Normal, and
            // ContainsGoodPart stays false.
            CutMode = CutMode.None;
            WasteflipOpen = false;
            Length = length;
            Tag = tag;
        }

        #endregion //Constructor

        #region Properties 

        #region Sync

        /// <summary>
        /// Stays null until a caller assigns a handle; nothing here creates or disposes it.
        /// </summary>
        public EventWaitHandle Sync { get; set; }

        #endregion //Sync

        #region Tag

        /// <summary>
        /// CutoutItem.Intersect merges tags only when they are Collection&lt;object&gt;.
        /// </summary>
        public object Tag { get; set; }

        #endregion //Tag

        #region Length

        public double Length { get; set; }

        #endregion //Length

        #region CutMode

        public CutMode CutMode { get; set; }

        #endregion //CutMode

        #region CutoutMode

        public CutoutMode CutoutMode { get; set; }

        #endregion //CutoutMode

        #region CutType

        public CutType CutType { get; set; }

        #endregion //CutType

        #region ContainsGoodPart

        public bool ContainsGoodPart { get; set; }

        #endregion //ContainsGoodPart

        public bool WasteflipOpen { get; set; }

        #endregion //Properties
    }
}
