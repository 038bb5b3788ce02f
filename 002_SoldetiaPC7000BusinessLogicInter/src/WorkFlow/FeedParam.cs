using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
	/// <summary>
	/// Feed parameter for multi-feeder
	/// </summary>
    public class MultiFeedParam : FeedParam
    {
		/// <summary>
		/// Type of material
		/// </summary>
		public string MaterialType { get; private set; }

		/// <summary>
		/// Type of feed processing
		/// </summary>
        public int FeedType { get; private set; }

		/// <summary>
		/// Type of feed processing as string
		/// </summary>
		public string FeedTypeDescription
		{
			get
			{
				try
				{
					// The int is cast to FeedTyp without a range check. Any exception from the
					// description lookup or the localization falls through to the fixed fallback
					// text below.
					return ((Service.Interface.FeedTyp)FeedType).GetDescription().GetString();
				}
				catch (Exception)
				{
					// This fixed text is returned as is and is not passed through GetString, so it
					// is not localized.
					return "unkown";
				}
			}
		}

		/// <summary>
		/// Production order number
		/// </summary>
        public string OrderNumber { get; private set; }

		/// <summary>
		///   Gets the vacuum pressure.
		/// </summary>
		/// <value>
		///   The vacuum pressure.
		/// </value>
		public double VacuumPressure { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="feedType">Type of feed processing</param>
		/// <param name="length">Length of panel stack</param>
		/// <param name="width">Width of panel stack</param>
		/// <param name="thickness">Thickness of panel stack</param>
		/// <param name="stackCount">Number of panels in stack.</param>
		/// <param name="leftOver">Remaining panels. Number of panels which could not combined in an complete stack</param>
		/// <param name="orderNumber">Production order number</param>
		/// <param name="materialType">Type of material</param>
		/// <param name="vacuumPressure">vacuumPressure</param>
		public MultiFeedParam(int feedType,   double length, double width, double thickness, int stackCount, int leftOver,
           string orderNumber, string materialType, double vacuumPressure)
            : base(length, width, thickness, stackCount, leftOver, false, 1, false)
        {
			// The base call fixes PlaceNr at 1 and both TurnPlate and PassThrough at false, so a
			// multi-feeder stack always reports the first stacking place.
			FeedType = feedType;
			OrderNumber = orderNumber;
			VacuumPressure = vacuumPressure;
			MaterialType = materialType;
		}

		/// <summary>
		/// Creats an string from the object
		/// </summary>
		/// <returns>formatted string</returns>
		public override string ToString()
		{
			// The base text comes first, so every feeder kind logs the shared dimensions in the
			// same leading order and appends its own fields after them.
			return "{0} FeedTyp:{1} OrderNumber:{2} MaterialTyp:{3} VacuumPressure:{4} ".FormatWith(base.ToString(), FeedType, OrderNumber, MaterialType, VacuumPressure);
		}
    }

	/// <summary>
	/// Provides feed parameter for robot feeder
	/// </summary>
    public class RobotFeedParam : FeedParam
    {
		/// <summary>
		/// Types of material
		/// </summary>
		public int MaterialTyp { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="materialTyp">Type of panel material</param>
		/// <param name="length">Length of panel stack</param>
		/// <param name="width">Width of panel stack</param>
		/// <param name="thickness">Thickness of panel stack</param>
		/// <param name="stackCount">Number of panels in stack.</param>
		/// <param name="leftOver">Remaining panels. Number of panels which could not combined in an complete stack</param>
		public RobotFeedParam(int materialTyp, double length, double width, double thickness, int stackCount, int leftOver)
			: base(length, width, thickness, stackCount, leftOver, false, 1, false)
		{
			// Here MaterialTyp is an int code, while MultiFeedParam keeps its material type as a
			// string. Like the multi-feeder, the robot feeder is fixed to place 1 with no turn and
			// no pass-through.
			MaterialTyp = materialTyp;
		}

		/// <summary>
		/// Creats an string from the object
		/// </summary>
		/// <returns>formatted string</returns>
		public override string ToString()
		{
			return "{0} MaterialTyp:{1}".FormatWith(base.ToString(), MaterialTyp);
		}
	}

	/// <summary>
	/// Provides feed parameter for feeder with lifting table
	/// </summary>
	public class LiftingTableFeedParam : FeedParam
	{
		/// <summary>
		/// Lifting height
		/// </summary>
		public double LiftingHeight { get; private set; }

		/// <summary>
		/// no turn back
		/// </summary>
		public bool NotTurnBack { get; private set; }

		/// <summary>
		/// UseSlider width or automatic width detection
		/// </summary>
		public bool UseSliderLength { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="length">Length of panel stack</param>
		/// <param name="width">Width of panel stack</param>
		/// <param name="thickness">Thickness of panel stack</param>
		/// <param name="liftingHeight">Lifting height of panel</param>
		/// <param name="stackCount">Number of panels in stack.</param>
		/// <param name="leftOver">Remaining panels. Number of panels which could not combined in an complete stack</param>
		/// <param name="turnPlate">TurnPlate before stacking</param>
		/// <param name="notTurnBack">Place panel without turn back in stack (previous: carrier turns back with 180° after stacking)</param>
		/// <param name="useSliderLength">UseSlider width or automatic width detection</param>
		public LiftingTableFeedParam(double length, double width, double thickness, double liftingHeight, int stackCount, int leftOver, bool turnPlate, bool notTurnBack, bool useSliderLength)
			: base(length, width, thickness, stackCount, leftOver, turnPlate, 1, false)
		{
			// Only TurnPlate is forwarded to the base for this feeder kind. PlaceNr is still fixed
			// at 1 and PassThrough at false.
			LiftingHeight = liftingHeight;
			NotTurnBack = notTurnBack;
			UseSliderLength = useSliderLength;
		}

		/// <summary>
		/// Creats an string from the object
		/// </summary>
		/// <returns>formatted string</returns>
		public override string ToString()
		{
			// This output extends the base ToString output in the same way as the other feeder
			// kinds.
			return "{0} LiftingHeight:{1} NotTurnBack:{2} UseSliderLength:{3}".FormatWith(base.ToString(), LiftingHeight, NotTurnBack, UseSliderLength);
		}
	}

	/// <summary>
	/// Provides feed parameter for general feeder
	/// </summary>
	public class FeedParam
	{
		/// <summary>
		/// Length of panel stack
		/// </summary>
        public double Length { get; private set; }

		/// <summary>
		/// Width of panel stack
		/// </summary>
		public double Width { get; private set; }

		/// <summary>
		///  Thickness of panel stack
		/// </summary>
		public double Thickness { get; private set; }

		/// <summary>
		/// Number of panels in stack.
		/// </summary>
		public int StackCount { get; private set; }

		/// <summary>
		/// TurnPlate before stacking
		/// </summary>
        public bool TurnPlate { get; private set; }

		/// <summary>
		/// Place number of feeder table
		/// </summary>
        public int PlaceNr { get; private set; }

		/// <summary>
		/// passthrough plate
		/// </summary>
		public bool PassThrough { get; private set; }

		/// <summary>
		/// Remaining panels. Number of panels which could not combined in an complete stack
		/// </summary>
		public int LeftOver { get; private set; }

		/// <summary>
		/// Place number of feeder table as string
		/// </summary>
		public string PlaceNrDescription
		{
			get
			{
				try
				{
					// A PlaceNr of 0 shows the description of FeedTyp value 0 instead of a
					// stacking place.
					if (PlaceNr == 0)
					{
						return ((Service.Interface.FeedTyp)0).GetDescription().GetString();
					}
					else
					{
						// PlaceNr counts places from 1, but the localization keys count from 0.
						// For example, PlaceNr 3 is looked up as "StackingPlaces[2]". A negative
						// PlaceNr produces an index of -2 or lower. That key is still passed to
						// GetString.
						return "StackingPlaces[{0}]".FormatWith(PlaceNr - 1).GetString();
					}
				}
				catch (Exception)
				{
					// Any failure in either branch shows this fixed, non-localized text instead of
					// throwing out of a binding getter.
					return "unkown";
				}
			}
		}

		/// <summary>
		/// Gets the turn description.
		/// </summary>
		/// <value>
		///   The turn description.
		/// </value>
		public string TurnPlateDescription
		{
			get
			{
				// Both texts are localization keys. The display shows the localized yes or no, not
				// the raw bool.
				return (TurnPlate ? "ButtonYes" : "ButtonNo").GetString();
			}
		}

		/// <summary>
		/// general constructor
		/// </summary>
		/// <param name="length">Length of panel stack</param>
		/// <param name="width">Width of panel stack</param>
		/// <param name="thickness">Thickness of panel stack</param>
		/// <param name="stackCount">Number of panels in stack.</param>
		/// <param name="leftOver">Remaining panels. Number of panels which could not combined in an complete stack</param>
		/// <param name="turnPlate">TurnPlate before stacking</param>
		/// <param name="placeNr">Place number of feeder table</param>
		/// <param name="passThrough">passthrough panel/stack</param>
		public FeedParam(double length, double width, double thickness, int stackCount, int leftOver, bool turnPlate, int placeNr, bool passThrough)
		{
			// All values are stored unchecked. Zero, negative or NaN dimensions and counts are
			// kept exactly as given.
			Length = length;
			Width = width;
			Thickness = thickness;
			StackCount = stackCount;
			TurnPlate = turnPlate;
			PlaceNr = placeNr;
			PassThrough = passThrough;
			LeftOver = leftOver;
		}

		/// <summary>
		/// Creats an string from the object
		/// </summary>
		/// <returns>formatted string</returns>
		public override string ToString()
		{
			// LeftOver is printed before TurnPlate, which is not the constructor's parameter
			// order. Anything that parses this text depends on the printed order.
			return "Length:{0} Width:{1} Thickness:{2} StackCount:{3} LeftOver:{4} TurnPlate:{5} PlaceNr:{6} PassThrough:{7}".FormatWith(Length, Width, Thickness, StackCount, LeftOver, TurnPlate, PlaceNr, PassThrough);
		}
	}

	/// <summary>
	/// List of FeedParam-objects
	/// </summary>
    public class FeedParams : ObservableCollectionEx<FeedParam>
	{
	}
}
