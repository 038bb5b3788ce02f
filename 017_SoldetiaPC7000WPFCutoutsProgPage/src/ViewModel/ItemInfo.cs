/*
 * A rectangular cutout item with position, size, type, enabled flag and cut count, plus geometry
 * tests against other items. Items sort by length, width, X and Y; Contains and IsContainedBy test
 * inclusion with edges included, and GetIntersectionRanges reports as flags which sides of another
 * item this one spans. IsValid applies the same blade-fit rule as the converters.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
	/// <summary>
	/// Bit flags so sides can be combined; All is X1|X2|Y1|Y2 (1+2+4+8=15).
	/// </summary>
	[Flags]
	public enum IntersectPositionType
	{
		[Description("None")]
		None = 0,
		[Description("X1")]
		X1 = 1,
		[Description("X2")]
		X2 = 2,
		[Description("Y1")]
		Y1 = 4,
		[Description("Y2")]
		Y2 = 8,
		[Description("All")]
		All = 15
	}

	public enum ItemInfoType
	{
		[Description("TopLeft")]
		TopLeft,
		[Description("TopRight")]
		TopRight,
		[Description("BottomLeft")]
		BottomLeft,
		[Description("BottomRight")]
		BottomRight,
		[Description("Position")]
		Position
	}

	public class ItemInfo : ObservableObjectEx, IComparable
	{
		#region private member
		private int _id;
		private bool _isEnable;
		private ItemInfoType _itemInfoType;

		private double _length;
		private double _width;
		private double _xPos;
		private double _yPos;
		private int _numberOfCuts;
		#endregion

		#region Constructors
		/// <summary>
		/// A new item is a zero-sized, enabled Position at the origin, with Id and NumberOfCuts
		/// left at 0.
		/// </summary>
		public ItemInfo()
		{
			_length = 0.0;
			_width = 0.0;
			_xPos = 0.0;
			_yPos = 0.0;
			_itemInfoType = ItemInfoType.Position;
			_isEnable = true;
		}


		public ItemInfo(ItemInfoType type, double xPos = 0.0, double yPos = 0.0, double length = 0.0, double width = 0.0)
		{
			_length = length;
			_width = width;
			_xPos = xPos;
			_yPos = yPos;
			_itemInfoType = type;
			_isEnable = true;
		}
		#endregion

		#region Properties for XmlSerializer
		/// <summary>
		/// Excluded from XML serialization; CopyFrom does not copy it either.
		/// </summary>
		[XmlIgnore]
		public int Id
		{
			get { return _id; }
			set { Set(() => Id, ref _id, value); }
		}

		public bool IsEnable
		{
			get { return _isEnable; }
			set { Set(() => IsEnable, ref _isEnable, value); }
		}


		public ItemInfoType ItemInfoType
		{
			get { return _itemInfoType; }
			set { Set(() => ItemInfoType, ref _itemInfoType, value); }
		}
		#endregion

		#region public Properties
		public double Length
		{
			get { return _length; }
			set { SetExtended(() => Length, ref _length, value); }
		}

		public double Width
		{
			get { return _width; }
			set { SetExtended(() => Width, ref _width, value); }
		}

		public double XPos
		{
			get { return _xPos; }
			set { SetExtended(() => XPos, ref _xPos, value); }
		}

		public double YPos
		{
			get { return _yPos; }
			set { SetExtended(() => YPos, ref _yPos, value); }
		}

		public int NumberOfCuts
		{
			get { return _numberOfCuts; }
			set { Set(() => NumberOfCuts, ref _numberOfCuts, value); }
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Compares Length, then Width, XPos and YPos; null sorts before any item, and a
		/// non-ItemInfo argument throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null) { return 1; }
			ItemInfo other = obj as ItemInfo;
			if (other != null)
			{
				int result = Length.CompareTo(other.Length);
				if (result != 0) { return result; }
				result = Width.CompareTo(other.Width);
				if (result != 0) { return result; }
				result = XPos.CompareTo(other.XPos);
				if (result != 0) { return result; }
				return YPos.CompareTo(other.YPos);
			}
			else
				throw new ArgumentException("Object is not a ItemInfo");
		}

		public virtual void CopyFrom(ItemInfo item)
		{
			if (item != null)
			{
				Length = item.Length;
				Width = item.Width;
				XPos = item.XPos;
				YPos = item.YPos;
				ItemInfoType = item.ItemInfoType;
				IsEnable = item.IsEnable;
				NumberOfCuts = item.NumberOfCuts;
			}
		}

		public virtual void CopyFrom(double length, double width, double xPos, double yPos)
		{
			Length = length;
			Width = width;
			XPos = xPos;
			YPos = yPos;
		}

		/// <summary>
		/// Clears geometry and cut count but keeps Id, type and IsEnable.
		/// </summary>
		public void Reset()
		{
			Length = 0.0;
			Width = 0.0;
			XPos = 0.0;
			YPos = 0.0;
			NumberOfCuts = 0;
		}

		public bool IsValid(double sawbladeDiameter, double sawbladeCorrection)
		{
			// && binds tighter than ||, so non-Position types are always valid. Example: diameter
			// 100, correction 5 needs length and width of at least 90.
			return (sawbladeDiameter <= Length + 2 * sawbladeCorrection) && (sawbladeDiameter <= Width + 2 * sawbladeCorrection) || ItemInfoType != ItemInfoType.Position;
		}

		/// <summary>
		/// Tests one scalar on both axes: it must lie in [XPos, XPos+Width] and in [YPos,
		/// YPos+Length].
		/// </summary>
		public bool Contains(double value)
		{
			Assert.NotNull("value", value);

			if (XPos.CompareTo(value) <= 0)
			{
				if ((XPos + Width).CompareTo(value) >= 0)
				{
					if (YPos.CompareTo(value) <= 0)
					{
						return (YPos + Length).CompareTo(value) >= 0;
					}
					return false;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// True when value lies wholly inside this item, with X spanning Width and Y spanning
		/// Length; identical items contain each other.
		/// </summary>
		public bool Contains(ItemInfo value)
		{
			Assert.NotNull("value", value);
			int rs = XPos.CompareTo(value.XPos);
			int re = (XPos + Width).CompareTo(value.XPos + value.Width);
			int os = YPos.CompareTo(value.YPos);
			int oe = (YPos + Length).CompareTo(value.YPos + value.Length);
			return ((rs <= 0) && (re >= 0) && (os <= 0) && (oe >= 0));

		}

		public bool IsContainedBy(ItemInfo value)
		{
			Assert.NotNull("value", value);
			return value.Contains(this);
		}

		/// <summary>
		/// Here the X span is XPos+Length and the Y span YPos+Width. If this X span covers value's,
		/// X1 marks a Y start at or before value's and X2 a Y end at or after it; Y1 and Y2 do the
		/// same for X when the Y span covers value's. Identical items compare 0 everywhere, giving
		/// All.
		/// </summary>
		public IntersectPositionType GetIntersectionRanges(ItemInfo value)
		{
			IntersectPositionType type = IntersectPositionType.None;
			Assert.NotNull("value", value);
			int rs = XPos.CompareTo(value.XPos);
			int re = (XPos + Length).CompareTo(value.XPos + value.Length);
			int os = YPos.CompareTo(value.YPos);
			int oe = (YPos + Width).CompareTo(value.YPos + value.Width);
			if ((rs <= 0) && (re >= 0))
			{
				// Plain assignment suffices because type is still None here.
				if (os <= 0) type = IntersectPositionType.X1;
				if (oe >= 0) type |= IntersectPositionType.X2;
			}
			if ((os <= 0) && (oe >= 0))
			{
				if (rs <= 0) type |= IntersectPositionType.Y1;
				if (re >= 0) type |= IntersectPositionType.Y2;
			}
			return type;
		}
		#endregion
	}
}
