/*
 * A WPF control whose only code is four dependency properties: a length text, a unit, a display
 * unit and a segmentation count. Its look comes entirely from a default style keyed to its own
 * type. Changes to the unit, display unit or segmentation mark the control for re-rendering.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners;

public class SizeChrome : Control
{
	public static readonly DependencyProperty LengthProperty;
	public static readonly DependencyProperty UnitProperty;
	public static readonly DependencyProperty DisplayUnitProperty;
	public static readonly DependencyProperty SegmentationProperty;

	public string Length
	{
		get { return (string)GetValue(LengthProperty); }
		set { SetValue(LengthProperty, value); }
	}

	public Unit Unit
	{
		get { return (Unit)GetValue(UnitProperty); }
		set { SetValue(UnitProperty, value); }
	}

	public DisplayUnit DisplayUnit
	{
		get { return (DisplayUnit)GetValue(DisplayUnitProperty); }
		set { SetValue(DisplayUnitProperty, value); }
	}

	public int Segmentation
	{
		get { return (int)GetValue(SegmentationProperty); }
		set { SetValue(SegmentationProperty, value); }
	}

	static SizeChrome()
	{
		// Length defaults to the literal "Text" and, unlike the other three, has no AffectsRender
		// flag, so changing it does not by itself invalidate rendering.
		LengthProperty = DependencyProperty.Register(nameof(Length), typeof(string), typeof(SizeChrome), new FrameworkPropertyMetadata("Text"));
		UnitProperty = DependencyProperty.Register(nameof(Unit), typeof(Unit), typeof(SizeChrome), new FrameworkPropertyMetadata(Unit.Cm, FrameworkPropertyMetadataOptions.AffectsRender));
		DisplayUnitProperty = DependencyProperty.Register(nameof(DisplayUnit), typeof(DisplayUnit), typeof(SizeChrome),
			new FrameworkPropertyMetadata(DisplayUnit.None, FrameworkPropertyMetadataOptions.AffectsRender));
		// Segmentation defaults to 1, and no validation callback is registered, so zero or
		// negative values are stored as given.
		SegmentationProperty = DependencyProperty.Register(nameof(Segmentation), typeof(int), typeof(SizeChrome),
			new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsRender));
		// This makes WPF look up the style keyed by typeof(SizeChrome), usually in
		// Themes/Generic.xaml; without one, this templateless Control draws nothing.
		DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome), new FrameworkPropertyMetadata(typeof(SizeChrome)));
	}
}
