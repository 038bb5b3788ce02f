/*
 * Runs a single-cut page where the operator's cut measure drives three things: a drawing of three
 * stacked rectangles (remaining piece, saw kerf, cutting piece), a rescaled Y ruler, and a
 * leftover value whose brush switches to the error colour when it goes negative. Settings are read
 * and written through named notification messages. Machine actions go to the imported workflow
 * service: starting a cut, choosing absolute or chain measure, trimming, saw axis data, tech-data,
 * postforming and feed parameters. The constructor loads the label layout, InitializeProperties
 * reads machine values and initializes the workflow, OnWindowLoaded styles and sizes the drawing
 * and restores the measure mode, and Terminate writes the measure values back.
 * SingleCutMeasureValue, AbsoluteMeasure, SawBladeWidth and PhysicalLength are the shared inputs
 * of UpdateItems and CalculateLeftOver, so setters that change the first two rerun those
 * calculations.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.PC7000.WPF.Controls.Controls;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Drawings.DrawItems.Items;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using CommonServiceLocator;

namespace Soldetia.PC7000.WPF.SingleCutProgPage.ViewModel
{
	/// <summary>
	/// Implements IControlSawAxisValues by forwarding each saw axis value to the workflow service;
	/// the axis control bar receives this instance in InitializeProperties.
	/// </summary>
	public class SingleCutProgViewModel : ProgViewModel, IControlSawAxisValues
	{
		#region Constants.

		/// <summary>
		/// Constant for FileFilter LabelPrinter.
		/// </summary>
		private const string LabelPrinterFileFilter = "LabelPrinterFileFilter";

		#endregion

		#region Private fields.

		/// <summary>
		/// Export target passed to PrintToFile, read once in the constructor from the
		/// GetPathCoWinData message.
		/// </summary>
		private readonly string _fileToPrintPathName;
		private string _currentMaterial;
		private string _currentPostforming;
		/// <summary>
		/// Not null after the constructor, which falls back to a default instance; its Test flag is
		/// overwritten from PrintingTest before each print.
		/// </summary>
		private readonly PrintJobSetupParam _printerParam;
		/// <summary>
		/// Canvas whose actual size becomes the drawing's physical position in OnWindowLoaded, with
		/// a zero dimension replaced by 1.
		/// </summary>
		private readonly Canvas _canvas;
		private string _labelFileName;
		private bool _printer;
		private bool _printingTest;
		/// <summary>
		/// Both label flags come from the same print status message combined with the printer type:
		/// Printing enables the thermal label path, Exporting enables the file path.
		/// </summary>
		private bool _labelToPrintEnable;
		private bool _labelToFileEnable;
		/// <summary>
		/// Label layout loaded from the label file; PrintComponent sets its data source to the
		/// entries to print.
		/// </summary>
		private Neodynamic.SDK.Printing.ThermalLabel _thermalLabel;

		private double _scoringDepth;
		private bool _cuttingHeightEnable;
		private double _sawbladeOverhang;
		private double _sawbladeDiameter;


		private double _lengthValue;
		private double _widthValue;
		private double _sawBladeWidth;
		/// <summary>
		/// Set in InitializeProperties to -1 or 1 from the saw carriage direction.
		/// </summary>
		private double _sawBladeScaleX = 1;
		private Point _chipPoint;
		/// <summary>
		/// Must exist before LengthValue changes, because CalculateScale writes into it without a
		/// null check; InitializeProperties creates it before the first SingleCutMeasureValue
		/// assignment.
		/// </summary>
		private MeasureInfo _measureInfoY;
		private bool _absoluteMeasure;
		private bool _autoTrimmingVisible;
		private bool _workflowStarted;
		private string _defaultText;

		/// <summary>
		/// Drawing host whose CurrentFOV is rebuilt by CalculateScale and whose PhysicalPosition is
		/// taken from the canvas.
		/// </summary>
		private readonly DrawingsViewModel _drawingsViewModel = new DrawingsViewModel();
		/// <summary>
		/// The three rectangles share one drawing; UpdateItems stacks them along Y in an order that
		/// depends on the measure mode.
		/// </summary>
		private readonly DrawingPropertiesViewModel _elementItem = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.RemainingPiece));
		private readonly DrawingPropertiesViewModel _elementSaw = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.Saw));
		private readonly DrawingPropertiesViewModel _elementArea = new DrawingPropertiesViewModel(EnumUtil.GetDescription(ItemType.CuttingPiece));
		/// <summary>
		/// Filled in OnWindowLoaded with the remaining piece, cutting piece and saw, in that order,
		/// then handed to the drawing view model.
		/// </summary>
		private readonly ObservableCollection<DrawingPropertiesViewModel> _drawingPropertiesViewModels = new ObservableCollection<DrawingPropertiesViewModel>();
		private readonly Soldetia.Shared.Common.Extensions.MeasureUnits _measureUnits = new Soldetia.Shared.Common.Extensions.MeasureUnits();

		private double _physicalLength;
		private double _singleCutMeasureValue;
		private double _trimMeasureValue;
		private double _leftOverCalculateValue;
		/// <summary>
		/// Its Length follows SingleCutMeasureValue; label printing works on a copy of it.
		/// </summary>
		private ComponentInfo _componentInfo = new ComponentInfo(0D, 0D);
		private readonly LabelPrintFileHandler _labelPrinterFile = new LabelPrintFileHandler();
		private readonly UnitTextViewModel _elementLeftOverText = new UnitTextViewModel("ElementLeftOver");
		private readonly UnitTextViewModel _elementMeasureText = new UnitTextViewModel("ItemMeasure");

		/// <summary>
		/// Ready colour while LeftOverCalculateValue is zero or positive, error colour once it
		/// turns negative.
		/// </summary>
		private Brush _foregroundColorLeftOver = new SolidColorBrush(Colors.LeftOverReadyClr);
		private bool _techDataEnable;
		private ObservableCollection<MenuItemViewModel> _contextMenuTechDatas = new ObservableCollection<MenuItemViewModel>();
		private ObservableCollection<Material> _materials;
		private TechDataConfigs _techDataConfigs;
		private bool _feedStatusEnable;
		private bool _loadingPlatePutDown;
		private bool _loadingIsLoaded;
		private bool _loadingUnloadedIsEmpty;
		/// <summary>
		/// Starts true and afterwards holds the inverse of the workflow's
		/// LoadingPreventDataTransmission flag.
		/// </summary>
		private bool _feedEnable = true;
		private string _feedToolTip;
		private bool _postformingEnable;
		private ObservableCollection<MenuItemViewModel> _contextMenuPostforming = new ObservableCollection<MenuItemViewModel>();
		private Postformings _postformings;
		/// <summary>
		/// Receives this instance as its ControlSawAxisValues in InitializeProperties and is
		/// cleaned up in Terminate.
		/// </summary>
		private AxisControlBarViewModel _axisControlBarViewModel = new AxisControlBarViewModel(true);
		/// <summary>
		/// Updated from the workflow's LoadingType value and named in the multi-feed warning.
		/// </summary>
		private FeedType _feedType;

		[Import]
		private IWorkFlowService WorkFlowService { get; set; }

		[Import]
		private IFileInfoProvider FileLabelProvider { get; set; }

		[Import]
		private ILabelSetupDialogService LabelSetupDialogService { get; set; }

		[Import]
		private IPrintDataService PrintDataService { get; set; }

		[Import]
		private IPrintSelectionDialogService PrintSelectionDialogService { get; set; }

		[Import]
		private ITechDataService TechDataService { get; set; }

		[Import]
		private IVacuumFeedDialogService VacuumFeedDialogService { get; set; }

		[Import]
		private ILiftingTableDialogService LiftingTableDialogService { get; set; }

		[Import]
		private IPostformingDataService PostformingDataService { get; set; }

		[Import]
		private IMessageBoxService MessageBoxService { get; set; }

		/// <summary>
		/// Gets the color settings wrapper.
		/// </summary>
		private static readonly ColorsViewModel Colors = ServiceLocator.Current.GetInstance<ColorsViewModel>();

		/// <summary>
		/// Gets the view model of the drawings.
		/// </summary>
		public DrawingsViewModel Drawings
		{
			get
			{
				return _drawingsViewModel;
			}
		}

		/// <summary>
		/// Gets the collection of measure units.
		/// </summary>
		public Soldetia.Shared.Common.Extensions.MeasureUnits MeasureUnits
		{
			get
			{
				return _measureUnits;
			}
		}

		/// <summary>
		/// Gets the element leftover text.
		/// </summary>
		public string ElementLeftOverText
		{
			get
			{
				return _elementLeftOverText.Text;
			}
		}

		/// <summary>
		/// Gets the element sprung dimension text.
		/// </summary>
		public string ElementMeasureText
		{
			get
			{
				return _elementMeasureText.Text;
			}
		}

		/// <summary>
		/// Gets or sets shown file to print.
		/// </summary>
		public string LabelFileName
		{
			get
			{
				return _labelFileName;
			}

			set
			{
				_labelFileName = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to print directly to the printer.
		/// </summary>
		public bool Printer
		{
			get
			{
				return _printer;
			}

			set
			{
				_printer = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to print test mode.
		/// </summary>
		public bool PrintingTest
		{
			get
			{
				return _printingTest;
			}

			set
			{
				_printingTest = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether to select label.
		/// </summary>
		public bool SelectLabelEnable
		{
			get
			{
				// True only when labels go to the thermal printer and not to an export file;
				// computed from the two flags on every read.
				return _labelToPrintEnable && !_labelToFileEnable;
			}
		}

		/// <summary>
		/// Gets a value indicating whether to print is enabled.
		/// </summary>
		public bool PrintEnable
		{
			get
			{
				// True when either output path, thermal printing or file export, is enabled.
				return _labelToPrintEnable || _labelToFileEnable;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to print directly to the printer.
		/// </summary>
		public bool LabelToPrintEnable
		{
			get
			{
				return _labelToPrintEnable;
			}

			set
			{
				_labelToPrintEnable = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to create a print file.
		/// </summary>
		public bool LabelToFileEnable
		{
			get
			{
				return _labelToFileEnable;
			}

			set
			{
				_labelToFileEnable = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the Thermal label.
		/// </summary>
		public Neodynamic.SDK.Printing.ThermalLabel ThermalLabel
		{
			get
			{
				return _thermalLabel;
			}

			set
			{
				_thermalLabel = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the component info of the current material to be single cut.
		/// </summary>
		public ComponentInfo ComponentInfo
		{
			get
			{
				return _componentInfo;
			}

			set
			{
				_componentInfo = value;
				OnPropertyChanged();
			}
		}


		public double ScoringDepth
		{
			get
			{
				return _scoringDepth;
			}

			set
			{
				_scoringDepth = value;
				OnPropertyChanged();
			}
		}

		public bool CuttingHeightEnable
		{
			get
			{
				return _cuttingHeightEnable;
			}
			set
			{
				_cuttingHeightEnable = value;
				OnPropertyChanged();
			}
		}

		public double SawbladeOverhang
		{
			get
			{
				return _sawbladeOverhang;
			}

			set
			{
				_sawbladeOverhang = value;
				OnPropertyChanged();
			}
		}

		public double SawbladeDiameter
		{
			get
			{
				return _sawbladeDiameter;
			}

			set
			{
				_sawbladeDiameter = value;
				OnPropertyChanged();
			}
		}





		/// <summary>
		/// Gets or sets the length value.
		/// </summary>
		public double LengthValue
		{
			get
			{
				return _lengthValue;
			}

			set
			{
				// The guard ends the chain LengthValue → CalculateScale → UpdateItems() →
				// UpdateItems(double) → LengthValue: the inner call computes the same length from
				// unchanged inputs, so without it the setter would recurse without end.
				if (_lengthValue.Equals(value))
				{
					return;
				}

				_lengthValue = value;
				// Each new drawn length picks a new ruler range, field of view and width before
				// the change is announced.
				CalculateScale();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width value.
		/// </summary>
		public double WidthValue
		{
			get
			{
				return _widthValue;
			}

			set
			{
				if (_widthValue.Equals(value))
				{
					return;
				}

				// Written by CalculateScale as 90% of the field of view's physical width; every
				// rectangle spans it.
				_widthValue = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width of the saw blade.
		/// </summary>
		public double SawBladeWidth
		{
			get
			{
				return _sawBladeWidth;
			}

			set
			{
				_sawBladeWidth = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the horizontal scale factor of the saw blade.
		/// </summary>
		public double SawBladeScaleX
		{
			get
			{
				return _sawBladeScaleX;
			}

			set
			{
				_sawBladeScaleX = value;
				OnPropertyChanged();
			}
		}


		/// <summary>
		/// Gets or sets the chip point.
		/// </summary>
		public Point ChipPoint
		{
			get
			{
				return _chipPoint;
			}

			set
			{
				_chipPoint = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the measure info for the y axis.
		/// </summary>
		public MeasureInfo MeasureInfoY
		{
			get
			{
				return _measureInfoY;
			}

			set
			{
				if (_measureInfoY == value)
				{
					return;
				}

				_measureInfoY = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether measure mode is absolute.
		/// </summary>
		public bool AbsoluteMeasure
		{
			get
			{
				return _absoluteMeasure;
			}

			set
			{
				_absoluteMeasure = value;
				// Switching mode changes the header text, zeroes or recomputes the leftover and
				// swaps the rectangle order, so all three run before the change notification.
				SetPageHeader(_absoluteMeasure);
				CalculateLeftOver();
				UpdateItems(SingleCutMeasureValue);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use auto trimming.
		/// </summary>
		public bool AutoTrimmingVisible
		{
			get
			{
				return _autoTrimmingVisible;
			}

			set
			{
				if (_autoTrimmingVisible.Equals(value))
				{
					return;
				}

				_autoTrimmingVisible = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the flag for workflow started.
		/// </summary>
		public bool WorkflowStarted
		{
			get
			{
				return _workflowStarted;
			}

			set
			{
				if (_workflowStarted.Equals(value))
				{
					return;
				}

				_workflowStarted = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets default text.
		/// </summary>
		public string DefaultText
		{
			get
			{
				return _defaultText;
			}

			set
			{
				_defaultText = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the physical length.
		/// </summary>
		public double PhysicalLength
		{
			get
			{
				return _physicalLength;
			}

			set
			{
				_physicalLength = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the single cut measure value.
		/// </summary>
		public double SingleCutMeasureValue
		{
			get
			{
				return _singleCutMeasureValue;
			}

			set
			{
				_singleCutMeasureValue = value;
				// Keeps the component used for label printing at the current cut length.
				ComponentInfo.Length = value;
				// Leftover and drawing are recalculated on every assignment, even when the value
				// is unchanged.
				CalculateLeftOver();
				UpdateItems(value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Sets the drawn length to twice the cut measure, at least 20 and at most the table
		/// length, then lays the rectangles out top to bottom. Chain mode puts the remaining piece
		/// at 0, the saw at LengthValue - value and the cutting piece after the kerf; absolute mode
		/// puts the cutting piece at 0, the saw at value and the remaining piece after the kerf.
		/// Example: value 300, table 5000, kerf 4 gives LengthValue 600; chain mode then yields
		/// remaining 0–300, saw 300–304, cutting piece 304–604.
		/// </summary>
		private void UpdateItems(double value)
		{
			// A cut below 10 still gets a 20-unit view; value 4 gives LengthValue min(20,
			// PhysicalLength).
			double targetItemMInHeight = Math.Max(value, 10);
			// This assignment can run CalculateScale, which calls back into this method through
			// UpdateItems(); the LengthValue guard stops that second pass.
			LengthValue = Math.Min(2 * targetItemMInHeight, PhysicalLength);

			if (!AbsoluteMeasure)
			{
				if (_elementItem != null)
				{
					_elementItem.Top = 0;
					double height = LengthValue - value;
					// Clamps to 1 when the cut exceeds the drawn length: value 6000 with a 5000
					// table gives LengthValue 5000 and height -1000, drawn as 1.
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue - 0;
					if (width < 0)
					{
						width = 1;
					}

					_elementItem.Height = height;
					_elementItem.Width = width;
				}

				if (_elementSaw != null)
				{
					double top = LengthValue - value;
					double height = SawBladeWidth;
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue;
					if (width < 0)
					{
						width = 1;
					}

					_elementSaw.Top = top;
					_elementSaw.Height = height;
					_elementSaw.Width = width;
				}

				if (_elementArea != null)
				{
					// Starts just below the saw: LengthValue 600, value 300 and kerf 4 give top
					// 304.
					double top = LengthValue - value + SawBladeWidth;
					double height = value;
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue;
					if (width < 0)
					{
						width = 1;
					}

					_elementArea.Top = top;
					_elementArea.Height = height;
					_elementArea.Width = width;
				}
			}
			else
			{
				if (_elementArea != null)
				{
					// A negative cut measure is drawn 1 unit high.
					double height = value;
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue;
					if (width < 0)
					{
						width = 1;
					}

					_elementArea.Top = 0;
					_elementArea.Height = height;
					_elementArea.Width = width;
				}

				if (_elementSaw != null)
				{
					double height = SawBladeWidth;
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue;
					if (width < 0)
					{
						width = 1;
					}

					// In absolute mode the saw sits directly at the cut measure, counted from the
					// top.
					_elementSaw.Top = value;
					_elementSaw.Height = height;
					_elementSaw.Width = width;
				}

				if (_elementItem != null)
				{
					double height = LengthValue - value;
					if (height < 0)
					{
						height = 1;
					}

					double width = WidthValue;
					if (width < 0)
					{
						width = 1;
					}

					// Placed right after the kerf: value 300 and kerf 4 give top 304; its height
					// is what remains of the drawn length.
					_elementItem.Top = value + SawBladeWidth;
					_elementItem.Height = height;
					_elementItem.Width = width;
				}
			}
		}

		/// <summary>
		/// The leftover is CurrentValue minus the cut and the kerf; for example, 1000 - 300 - 4 =
		/// 696. Absolute mode always reports 0. Assigning through LeftOverCalculateValue also
		/// selects the ready or error brush.
		/// </summary>
		private void CalculateLeftOver()
		{
			double leftOver = CurrentValue - SingleCutMeasureValue - _sawBladeWidth;
			if (AbsoluteMeasure)
			{
				leftOver = 0;
			}

			LeftOverCalculateValue = leftOver;
		}

		/// <summary>
		/// Gets or sets the trim measure value.
		/// </summary>
		public double TrimMeasureValue
		{
			get
			{
				return _trimMeasureValue;
			}

			set
			{
				_trimMeasureValue = value;
				// The new value goes to settings first; the workflow service is then informed
				// through TrimMeasureValueUpdate.
				SendNotificationMessage<double>("SetTrimMeasure", _trimMeasureValue);
				if (WorkFlowService != null)
				{
					WorkFlowService.TrimMeasureValueUpdate();
				}

				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the left over value.
		/// </summary>
		public double LeftOverCalculateValue
		{
			get
			{
				return _leftOverCalculateValue;
			}

			set
			{
				_leftOverCalculateValue = value;
				// Zero counts as ready; a new brush is created on every assignment.
				ForegroundColorLeftOver = _leftOverCalculateValue >= 0 ? new SolidColorBrush(Colors.LeftOverReadyClr) : new SolidColorBrush(Colors.LeftOverErrorClr);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the left over calculate value brush.
		/// </summary>
		public Brush ForegroundColorLeftOver
		{
			get
			{
				return _foregroundColorLeftOver;
			}

			set
			{
				_foregroundColorLeftOver = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets property for tech data status.
		/// </summary>
		public bool TechDataEnable
		{
			get
			{
				return _techDataEnable;
			}

			// MVVM Light's Set stores the value and raises the change only when it differs from
			// the current one.
			set { Set(() => TechDataEnable, ref _techDataEnable, value); }
		}

		/// <summary>
		/// Gets or sets the context menu TechDatas.
		/// </summary>
		public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
		{
			get
			{
				return _contextMenuTechDatas;
			}

			set { Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value); }
		}

		/// <summary>
		/// Gets or sets the tech data Collection.
		/// </summary>
		public ObservableCollection<Material> Materials
		{
			get
			{
				return _materials;
			}

			set { Set(() => Materials, ref _materials, value); }
		}



		/// <summary>
		/// Gets the tech data configs.
		/// </summary>
		public TechDataConfigs TechDataConfigs
		{
			get
			{
				return _techDataConfigs;
			}
		}

		/// <summary>
		/// Gets or sets the variable FeedVisibility.
		/// </summary>
		public bool FeedStatusEnable
		{
			get
			{
				return _feedStatusEnable;
			}

			set { Set(() => FeedStatusEnable, ref _feedStatusEnable, value); }
		}
		/// <summary>
		/// Gets or sets the loading device.
		/// </summary>
		public bool LoadingPlatePutDown
		{
			get
			{
				return _loadingPlatePutDown;
			}

			set { Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value); }
		}

		/// <summary>
		/// Gets or sets the state of LoadingIsLoaded.
		/// </summary>
		public bool LoadingIsLoaded
		{
			get
			{
				return _loadingIsLoaded;
			}

			set { Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value); }
		}

		/// <summary>
		/// Gets or sets the state of LoadingUnloadedIsEmpty.
		/// </summary>
		public bool LoadingUnloadedIsEmpty
		{
			get
			{
				return _loadingUnloadedIsEmpty;
			}

			set { Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value); }
		}

		/// <summary>
		/// Gets or sets the state of enable feed.
		/// </summary>
		public bool FeedEnable
		{
			get
			{
				return _feedEnable;
			}

			set { Set(() => FeedEnable, ref _feedEnable, value); }
		}

		/// <summary>
		/// Gets or sets the feed tool tip.
		/// </summary>
		public string FeedToolTip
		{
			get
			{
				return _feedToolTip;
			}

			set { Set(() => FeedToolTip, ref _feedToolTip, value); }
		}

		/// <summary>
		/// Gets or sets property for postforming status.
		/// </summary>
		public bool PostformingEnable
		{
			get
			{
				return _postformingEnable;
			}

			set { Set(() => PostformingEnable, ref _postformingEnable, value); }
		}

		/// <summary>
		/// Gets or Sets the Context Menu Postforming.
		/// </summary>
		public ObservableCollection<MenuItemViewModel> ContextMenuPostforming
		{
			get
			{
				return _contextMenuPostforming;
			}

			set { Set(() => ContextMenuPostforming, ref _contextMenuPostforming, value); }
		}

		/// <summary>
		/// Gets or sets the postforming Collection.
		/// </summary>
		public Postformings Postformings
		{
			get
			{
				return _postformings;
			}

			set { Set(() => Postformings, ref _postformings, value); }
		}

		public AxisControlBarViewModel AxisControlBarViewModel
		{
			get
			{
				return _axisControlBarViewModel;
			}

			set
			{
				Set(() => AxisControlBarViewModel, ref _axisControlBarViewModel, value);
			}
		}

		/// <summary>
		/// Gets or sets feed type.
		/// </summary>
		public FeedType FeedType
		{
			get
			{
				return _feedType;
			}

			set { Set(() => FeedType, ref _feedType, value); }
		}

		/// <summary>
		/// Gets or sets a command to select label file.
		/// </summary>
		public ICommand CommandSelectLabelFile { get; set; }

		/// <summary>
		/// Gets or sets a command to print label file.
		/// </summary>
		public ICommand CommandPrintLabel { get; set; }

		/// <summary>
		/// Gets or sets a command for the absolute measure.
		/// </summary>
		public ICommand CommandAbsoluteMeasure { get; set; }

		/// <summary>
		/// Gets or sets a command for the chain measure.
		/// </summary>
		public ICommand CommandChainMeasure { get; set; }

		/// <summary>
		/// Gets or sets a command for the auto trimming.
		/// </summary>
		public ICommand CommandAutoTrimming { get; set; }

		/// <summary>
		/// Gets or sets context menu opening TechData To CommandTo.
		/// </summary>
		public ICommand ContextMenuOpeningTechdataToCommand { get; set; }

		/// <summary>
		/// Gets or Sets a Command Select Current TechData.
		/// </summary>
		public ICommand CommandSelectCurrentTechData { get; set; }

		/// <summary>
		/// Gets or sets context menu opening Postforming To CommandTo.
		/// </summary>
		public ICommand ContextMenuOpeningPostformingToCommand { get; set; }

		/// <summary>
		/// Gets or Sets a Command Select Current Postforming.
		/// </summary>
		public ICommand CommandSelectCurrentPostforming { get; set; }

		/// <summary>
		/// Gets or sets a command for feed.
		/// </summary>
		public ICommand CommandFeed { get; set; }

		#endregion

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="SingleCutProgViewModel"/> class.
		/// </summary>
		/// <param name="canvas"> Drawing canvase</param>
		public SingleCutProgViewModel(Canvas canvas)
		{
			_canvas = canvas;

			// Uses the stored label file path, falling back to the label layout path when none is
			// stored.
			var singleProgSettingsLabelFilePath = "";
			singleProgSettingsLabelFilePath = SendNotificationMessageAction<string>("GetSingleProgSettingsLabelFilePathName");
			if (string.IsNullOrEmpty(singleProgSettingsLabelFilePath))
			{
				singleProgSettingsLabelFilePath = SendNotificationMessageAction<string>("GetPathLabelLayout");
			}

			_printerParam = SendNotificationMessageAction<PrintJobSetupParam>("GetLabelPrinterSettings");

			// Falls back to default printer settings so later prints always have an object to set
			// Test on.
			if (_printerParam == null)
			{
				_printerParam = new PrintJobSetupParam();
			}

			// The message returns an int, cast here to PrinterType.
			var printerType = (PrinterType)SendNotificationMessageAction<int>("GetPrinterType");
			_labelToPrintEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Printing;
			_labelToFileEnable = SendNotificationMessageAction<bool>("GetLabelPrintStatus") && printerType == PrinterType.Exporting;
			_printer = SendNotificationMessageAction<bool>("GetPrinterEnable");
			_fileToPrintPathName = SendNotificationMessageAction<string>("GetPathCoWinData");

			// The label file is loaded only at run time, not in the designer.
			if (!IsInDesignMode)
			{
				LoadSingleProgSettingsLabelFile(singleProgSettingsLabelFilePath);

				// When no path was found, or the handler ended up with a different file than the
				// stored path, the provider is repointed at the handler's file so LabelFileName
				// names the layout actually loaded.
				if (string.IsNullOrEmpty(singleProgSettingsLabelFilePath) || !singleProgSettingsLabelFilePath.Equals(_labelPrinterFile.FileInfo.FullName))
				{
					FileLabelProvider.Init(_labelPrinterFile.FileInfo.FullName);
					LabelFileName = FileLabelProvider.Name;
				}
			}

			// _absoluteMeasure is still false here, so the header starts in chain mode with the
			// label name.
			SetPageHeader(_absoluteMeasure);
		}

	
		#endregion

		#region Overridden methods.

		/// <summary>
		/// Calculates the scale for the drawing.
		/// </summary>
		private void CalculateScale()
		{
			// Rounds the length up to the next step of 10, 50, 100 or 500 by adding 0.5 before
			// rounding away from zero, so an exact multiple moves one step up. Examples: 600 → 6.5
			// → 7 → 700; 650 → 7.0 → 700; 15 → 2.0 → 20.
			if (LengthValue < 20)
			{
				MeasureInfoY.PhysicalLength = (Math.Round((LengthValue / 10) + 0.5, MidpointRounding.AwayFromZero)) * 10;
				MeasureInfoY.Divisor = 10;
			}
			else if (LengthValue < 200)
			{
				MeasureInfoY.PhysicalLength = (Math.Round((LengthValue / 50) + 0.5, MidpointRounding.AwayFromZero)) * 50;
				MeasureInfoY.Divisor = 10;
			}
			else if (LengthValue < 2000)
			{
				MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 100) + 0.5, MidpointRounding.AwayFromZero) * 100;
				MeasureInfoY.Divisor = 100;
			}
			else
			{
				MeasureInfoY.PhysicalLength = Math.Round((LengthValue / 500) + 0.5, MidpointRounding.AwayFromZero) * 500;
				MeasureInfoY.Divisor = 1000;
			}

			// Without a positive canvas height, only the ruler range is updated and no field of
			// view is built.
			if (_drawingsViewModel.PhysicalPosition.Height <= 0)
			{
				return;
			}

			// Physical units per pixel, used for both X and Y; a 700 range on a 350-pixel canvas
			// gives 2.
			var scale = MeasureInfoY.PhysicalLength / _drawingsViewModel.PhysicalPosition.Height;
			var fov = new FieldOfView(scale, scale, 1D, new Rect(0D, 0D, _drawingsViewModel.PhysicalPosition.Width, _drawingsViewModel.PhysicalPosition.Height));
			_drawingsViewModel.CurrentFOV = fov;
			// 90% of the field of view's physical width.
			WidthValue = _drawingsViewModel.CurrentFOV.PhysicalRect.Width - (_drawingsViewModel.CurrentFOV.PhysicalRect.Width * 0.1);
			// Lays out the rectangles with the current cut measure once the new field of view
			// exists.
			UpdateItems();
		}

		/// <summary>
		/// Initializes the commands used by this instance.
		/// </summary>
		protected override void InitializeCommands()
		{
			base.InitializeCommands();
			CommandAbsoluteMeasure = new RelayCommand(OnCommandAbsoluteMeasure, CanExecuteCommandAbsoluteMeasure);
			CommandChainMeasure = new RelayCommand(OnCommandChainMeasure, CanExecuteCommandChainMeasure);

			CommandAutoTrimming = new RelayCommand(OnCommandAutoTrimming);
			CommandSelectLabelFile = new RelayCommand(OnCommandSelectLabelFile, CanExecuteCommandSelectLabelFile);
			CommandPrintLabel = new RelayCommand(OnCommandPrintLabel, CanExecuteCommandPrintLabel);

			ContextMenuOpeningTechdataToCommand = new RelayCommand(OnCommandContextMenuOpeningTechData);
			CommandSelectCurrentTechData = new RelayCommand<object>(OnCommandSelectCurrentTechData);

			ContextMenuOpeningPostformingToCommand = new RelayCommand(OnCommandContextMenuOpeningPostforming);
			CommandSelectCurrentPostforming = new RelayCommand<object>(OnCommandSelectCurrentPostforming);


            // The feed checks run in sequence, and each active one overwrites CommandFeed and
            // FeedToolTip. With several active, the last wins, in the order multi, manual, lifting
            // table, vacuum, warehouse. With none active, CommandFeed is not assigned here.
            bool warehouseActive = SendNotificationMessageAction<bool>("GetWarehouseStatus");
			if (warehouseActive)
			{
				FeedToolTip = Phrase2String.GetString("WarehouseFeedPage");
				CommandFeed = new RelayCommand(OnCommandWarehouseFeed);

			}
			bool vacuumFeedActive = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
			if (vacuumFeedActive)
			{
				FeedToolTip = Phrase2String.GetString("VacuumFeedPage");
				CommandFeed = new RelayCommand(OnCommandVacuumFeed);
			}

			bool liftingTableActive = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
			if (liftingTableActive)
			{
				FeedToolTip = Phrase2String.GetString("LiftingTablePage");
				CommandFeed = new RelayCommand(OnCommandLiftingTableFeed);
			}

			bool manuelFeedActive = SendNotificationMessageAction<bool>("GetManuelFeedStatus");
			if (manuelFeedActive)
			{

				FeedToolTip = Phrase2String.GetString("ManuelFeedPage");
				CommandFeed = new RelayCommand(OnCommandManuelFeed);
			}

			bool multiFeedActive = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
			if (multiFeedActive)
			{
				FeedToolTip = Phrase2String.GetString("MultiFeedPage");
				CommandFeed = new RelayCommand(OnCommandMultiFeed);
			}

			// Assigned to the field rather than through Set; multi-feed is not part of this
			// condition.
			_feedStatusEnable = vacuumFeedActive || liftingTableActive || manuelFeedActive || warehouseActive;
		}

		/// <summary>
		/// Initializes the properties used by this instance.
		/// </summary>
		protected override void InitializeProperties()
		{
			base.InitializeProperties();

			// Gives the axis control bar this instance as its IControlSawAxisValues.
			AxisControlBarViewModel.ControlSawAxisValues = this;


			DefaultText = "0,0000";
			// Metric or imperial decides the ruler's division.
			bool isMetric = MeasureUnit.Type == MeasureUnitType.Metric;
			ComponentInfo.Unit = MeasureUnit.Abbreviation;
			PhysicalLength = SendNotificationMessageAction<double>("GetTableWidth");
			// Created before SingleCutMeasureValue is set, because that setter reaches
			// CalculateScale, which writes into MeasureInfoY. A table width of 0 or less falls
			// back to 5000.
			MeasureInfoY = new MeasureInfo
			{
				PhysicalLength = (PhysicalLength > 0) ? PhysicalLength : 5000,
				Dimension = DisplayUnit.M,
				Divisor = 1000,
				Divides = isMetric ? Division.Metric : Division.Imperial,
				InchNumerator = Shared.Drawings.DrawItems.Items.InchNumerator.One,
				FlowDirection = FlowDirection.LeftToRight
			};


			// The setter recalculates the leftover and the drawing from the stored cut measure.
			SingleCutMeasureValue = SendNotificationMessageAction<double>("GetSingleCutMeasureValue");
			// Assigned to the field, so the setter's SetTrimMeasure message and workflow call
			// don't run yet; the workflow is updated after InitializeWorkflow instead.
			_trimMeasureValue = SendNotificationMessageAction<double>("GetTrimMeasure");
			SawBladeWidth = SendNotificationMessageAction<double>("GetSawbladeWidth");
			_currentMaterial = SendNotificationMessageAction<string>("GetCurrentMaterial");
			TechDataEnable = SendNotificationMessageAction<bool>("GetTechDatabaseStatus");
			_techDataConfigs = SendNotificationMessageAction<TechDataConfigs>("GetTechData");


			bool resetTechDataToManual = SendNotificationMessageAction<bool>("GetResetTechDataToManual");
			// With tech data on and the reset option set, the material falls back to manual input.
			// The empty name is stored in settings and in the tech-data service, and
			// ChangeDefaultStepcut is sent.
			if (TechDataEnable && resetTechDataToManual)
			{
				_currentMaterial = "";
				SendNotificationMessage<string>("SetCurrentMaterial", _currentMaterial);
				TechDataService.SetCurrentMaterial(_currentMaterial);
				SendNotificationMessage("ChangeDefaultStepcut");
			}

            _currentPostforming = SendNotificationMessageAction<string>("GetCurrentPostforming");
			PostformingEnable = SendNotificationMessageAction<bool>("GetPostformingStatus");

			AutoTrimmingVisible = SendNotificationMessageAction<bool>("GetBtnAutoTrimming");

			CuttingHeightEnable = SendNotificationMessageAction<bool>("GetCuttingHeightController");
			ScoringDepth = SendNotificationMessageAction<double>("GetScoringDepth");
			SawbladeOverhang = SendNotificationMessageAction<double>("GetSawbladeOverhang");
			SawbladeDiameter = SendNotificationMessageAction<double>("GetSawbladeDiameter");
			// -1 when the carriage runs right to left, otherwise 1.
			double value = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft") ? -1 : 1;
			SawBladeScaleX = value;

			if (WorkFlowService != null)
			{
				// The workflow is initialized with the current saw settings and material before
				// the trim value and measure mode are sent.
				WorkFlowService.InitializeWorkflow(new SingleCutWorkflowCommand(ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, _currentMaterial));

				WorkFlowService.TrimMeasureValueUpdate();
				// AbsoluteMeasure still holds its field value here; OnWindowLoaded sends the mode
				// again after reading the stored setting.
				if (AbsoluteMeasure)
				{
					WorkFlowService.SetAbsoluteMeasure();
				}
				else
				{
					WorkFlowService.SetChainMeasure();
				}
			}

			if (TechDataService != null)
			{
				// Materials and Postformings fill the context menus and stay null when their
				// service is absent.
				Materials = TechDataService.GetEnabledMaterials();
			}

			if (PostformingDataService != null)
			{
				Postformings = PostformingDataService.GetEnabledPostformings();
			}
		}

		/// <summary>
		/// Registers the on changed functions defined in this class.
		/// </summary>
		protected override void RegisterWorkflowPropertyChanged()
		{
			// Each handler copies one workflow variable into a bindable property;
			// UnregisterWorkflowPropertyChanged removes the same variable and handler pairs.
			base.RegisterWorkflowPropertyChanged();

			if (WorkFlowService != null)
			{
				WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.WorkflowStarted, OnWorkflowStartedChanged);
				WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
				WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
				WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
				WorkFlowService.RegisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
				WorkFlowService.RegisterOnChanged<short>(WorkflowBaseVars.LoadingType, OnLoadingType);
			}
		}

		/// <summary>
		/// Unregisters all tracked variables.
		/// </summary>
		protected override void UnregisterWorkflowPropertyChanged()
		{
			base.UnregisterWorkflowPropertyChanged();

			if (WorkFlowService != null)
			{
				WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.WorkflowStarted, OnWorkflowStartedChanged);
				WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingUnloadedIsEmpty, OnLoadingUnloadedIsEmptyChanged);
				WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingIsLoaded, OnLoadingIsLoadedChanged);
				WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPlatePutDown, OnLoadingPlatePutDownChanged);
				WorkFlowService.UnregisterOnChanged<bool>(WorkflowBaseVars.LoadingPreventDataTransmission, OnLoadingPreventDataTransmission);
				WorkFlowService.UnregisterOnChanged<short>(WorkflowBaseVars.LoadingType, OnLoadingType);
			}
		}

		/// <summary>
		/// Called when the GUI is loaded completly.
		/// </summary>
		/// <param name="e">Provides data for <see cref="RoutedEvent"/>.</param>
		protected override void OnWindowLoaded(RoutedEventArgs e)
		{
			base.OnWindowLoaded(e);

			// Cleared so a repeated load does not add the three items twice.
			_drawingPropertiesViewModels.Clear();

			// The remaining piece starts at 0,0 with width 1 until UpdateItems sizes it.
			_elementItem.StrokeThickness = 0;
			_elementItem.Stroke = ColorsDefinition.Instance.BelizeHoleBrush;
			_elementItem.Background = ColorsDefinition.Instance.BelizeHoleBrush;
			_elementItem.TextBackground = ColorsDefinition.Instance.BelizeHoleBrush;
			_elementItem.Description = Phrase2String.GetString("RemainingPiece");
			_elementItem.IsSelectable = false;
			_elementItem.Left = 0;
			_elementItem.Top = 0;
			_elementItem.Width = 1;
			_elementItem.ShowText = true;
			_elementItem.TextFontSize = 20;

			// The saw strip has its own Guid and an animate adorner and cannot be selected.
			_elementSaw.Name = "Saw";
			_elementSaw.StrokeThickness = 0;
			_elementSaw.StrokeSelection = new SolidColorBrush(System.Windows.Media.Colors.Blue);
			_elementSaw.Background = ColorsDefinition.Instance.PomegranateBrush;
			_elementSaw.Guid = Guid.NewGuid();
			_elementSaw.ShowAnimateAdorner = true;
			_elementSaw.IsSelectable = false;

			// The cutting piece shows a sizer without its X handle and displays the measure unit
			// in its text.
			_elementArea.Name = "Area";
			_elementArea.ShowSizer = true;
			_elementArea.Background = ColorsDefinition.Instance.SunflowerBrush;
			_elementArea.TextBackground = new SolidColorBrush(ColorsDefinition.Instance.ClrWhite);
			_elementArea.Guid = Guid.NewGuid();
			_elementArea.IsSelectable = false;
			_elementArea.MeasureUnit = MeasureUnit;
			_elementArea.MeasureUnits = MeasureUnits;
			_elementArea.SizerXVisible = false;
			_elementArea.Description = Phrase2String.GetString("CuttingPiece");
			_elementArea.ShowText = true;
			_elementArea.TextFontSize = 20;

			_drawingPropertiesViewModels.Add(_elementItem);
			_drawingPropertiesViewModels.Add(_elementArea);
			_drawingPropertiesViewModels.Add(_elementSaw);

			// An unmeasured canvas would report 0; using 1 keeps the height positive so
			// CalculateScale builds a field of view.
			_drawingsViewModel.PhysicalPosition = new Rect(0, 0, _canvas.ActualWidth > 0 ? _canvas.ActualWidth : 1, _canvas.ActualHeight > 0 ? _canvas.ActualHeight : 1);

			// The scale is computed before OnViewLoaded hands the canvas and items to the drawing.
			CalculateScale();
			_drawingsViewModel.ResetNumberForDrawingType();
			_drawingsViewModel.ConfigValues.Stroke = (Brush)new BrushConverter().ConvertFromString("Yellow");
			_drawingsViewModel.ConfigValues.StrokeThickness = 1;
			_drawingsViewModel.OnViewLoaded(_canvas, _drawingPropertiesViewModels);

			// The setter reruns the header, leftover and layout for the stored mode; the workflow
			// then receives the same mode.
			AbsoluteMeasure = SendNotificationMessageAction<bool>("GetAbsoluteMeasure");

			if (WorkFlowService != null)
			{
				if (AbsoluteMeasure)
				{
					WorkFlowService.SetAbsoluteMeasure();
				}
				else
				{
					WorkFlowService.SetChainMeasure();
				}
			}
		}

		/// <summary>
		/// Entry point for CalculateScale; does nothing until the field of view has a non-empty
		/// physical rect.
		/// </summary>
		private void UpdateItems()
		{
			if (_drawingsViewModel.CurrentFOV.PhysicalRect.IsEmpty)
			{
				return;
			}

			if (_drawingPropertiesViewModels == null)
			{
				return;
			}

			UpdateItems(SingleCutMeasureValue);
		}

		/// <summary>
		/// Terminates instance of this class.
		/// </summary>
		protected override void Terminate()
		{
			// Cleans up the axis bar, stores the mode, cut and trim values through settings
			// messages, informs the workflow of the page change, and runs base cleanup last.
			if (_axisControlBarViewModel != null)
			{
					_axisControlBarViewModel.Cleanup();

			}
			SendNotificationMessage("SetAbsoluteMeasure", AbsoluteMeasure);
			SendNotificationMessage("SetSingleCutMeasureValue", SingleCutMeasureValue);
			SendNotificationMessage("SetTrimMeasure", TrimMeasureValue);

			if (WorkFlowService != null)
			{
				WorkFlowService.PageChanged();
			}

			base.Terminate();
		}

		#region On-Workflow-Property-Changed functions.

		/// <summary>
		/// The handlers below copy the new workflow value into the matching property, which
		/// notifies only on change.
		/// </summary>
		private void OnWorkflowStartedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
		{
			WorkflowStarted = args.NewValue;
		}

		private void OnLoadingPlatePutDownChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
		{
			LoadingPlatePutDown = args.NewValue;
		}

		private void OnLoadingIsLoadedChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
		{
			LoadingIsLoaded = args.NewValue;
		}

		private void OnLoadingUnloadedIsEmptyChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
		{
			LoadingUnloadedIsEmpty = args.NewValue;
		}

		private void OnLoadingPreventDataTransmission(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, bool> args)
		{
			// Blocked data transmission disables the feed command.
			FeedEnable = !args.NewValue;
		}

		private void OnLoadingType(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, short> args)
		{
			// Assigned to the field, so no change notification is raised; the feed info is written
			// to the output and to the log.
			_feedType = (FeedType)args.NewValue;
			var typeInfo = FeedInfo.GetInfo(_feedType);
			SendOutputMessage($"Beschickung Art: [{typeInfo}]");
			Loggers.GetLoggerFor(typeof(SingleCutProgViewModel)).Info.Write($"Beschickung Art: [{typeInfo}]");
		}
		#endregion

		#endregion
		
		#region Event-Handler.

		protected override void OnStartCutting()
		{
			// Ignored while a workflow runs. The command carries mode, leftover, cut, kerf and saw
			// data, plus the material name when tech data is enabled and null otherwise.
			if (WorkFlowService.WorkflowInProcess())
			{
				return;
			}

			string materialName = _techDataEnable ? _currentMaterial : null;
			var cmd = new SingleCutWorkflowCommand(AbsoluteMeasure, LeftOverCalculateValue, SingleCutMeasureValue, SawBladeWidth, ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, WorkflowBaseVars.StartCutting, materialName);
			WorkFlowService.ExecuteWorkflow(cmd);
		}

		protected override void OnCuttingActive()
		{
			if (WorkFlowService.WorkflowInProcess())
			{
				return;
			}

			// If any saw axis is enabled, all three axes are flagged to start together before the
			// cut command.
			if (AxisControlBarViewModel.SawAxisConfigs.IsOneEnabled)
			{
				WorkFlowService.SetSawAxisStart(SawAxisData.SawAxisLineal | SawAxisData.SawAxis1 | SawAxisData.SawAxis2);
			}

			string materialName = _techDataEnable ? _currentMaterial : null;
			var cmd = new SingleCutWorkflowCommand(AbsoluteMeasure, LeftOverCalculateValue, SingleCutMeasureValue, SawBladeWidth, ScoringDepth, CuttingHeightEnable, SawbladeOverhang, SawbladeDiameter, WorkflowBaseVars.CuttingActive, materialName);
			WorkFlowService.ExecuteWorkflow(cmd);
		}

		protected override void OnCurrentValueChanged()
		{
			// A new CurrentValue affects only the leftover, not the drawing.
			CalculateLeftOver();
		}

		/// <summary>
		/// With a path, the provider is pointed at it and its file info is handed to the handler,
		/// which then loads its file. Without a path, the provider takes the loaded file's name.
		/// Either way, LabelFileName follows the provider.
		/// </summary>
		private void LoadSingleProgSettingsLabelFile(string filePathName)
		{
			if (!string.IsNullOrEmpty(filePathName))
			{
				FileLabelProvider.Init(filePathName);
				_labelPrinterFile.FileInfo = FileLabelProvider.FileExists();
			}

			var theFile = _labelPrinterFile.Load();
			ThermalLabel = theFile.FileContent.ThermalLabel;
			if (string.IsNullOrEmpty(filePathName))
			{
				filePathName = theFile.FileName;
				FileLabelProvider.Init(filePathName);
			}

			LabelFileName = FileLabelProvider.Name;
		}

		private void OnCommandSelectLabelFile()
		{
			if (LabelSetupDialogService == null)
			{
				return;
			}

			// The dialog opens in the current label file's folder; an empty result means cancel.
			var path = FileLabelProvider.Directory.FullName;
			var labelFileName = LabelSetupDialogService.GetNameOfFileToOpen(Phrase2String.GetString(LabelPrinterFileFilter), path);
			if (string.IsNullOrEmpty(labelFileName))
			{
				return;
			}

			FileLabelProvider.Init(labelFileName);
			// The choice is stored in settings before the label is loaded.
			SendNotificationMessage("SetSingleProgSettingsLabelFilePathName", labelFileName);

			LoadSingleProgSettingsLabelFile(labelFileName);
			// The header includes the label name, so it is rebuilt.
			SetPageHeader(_absoluteMeasure);
		}

		private bool CanExecuteCommandSelectLabelFile()
		{
			return true;
		}

		/// <summary>
		/// Opens a dialog to print labels.
		/// </summary>
		private void OnCommandPrintLabel()
		{
			// The dialog edits a copy, so the page's ComponentInfo stays unchanged; only the first
			// element returned is printed.
			var ci = new ComponentInfo(ComponentInfo);
			var elementCollection = new ElementCollection { ci };
			var elementDialogOpened = new PrintSelectionParam { Elements = elementCollection };

			if (!PrintSelectionDialogService.OpenDialog(elementDialogOpened))
			{
				return;
			}

			_printerParam.Test = PrintingTest;
			PrintComponent(_printerParam, elementDialogOpened.Elements[0]);
		}

		/// <summary>
		/// Prints a component.
		/// </summary>
		/// <param name="param">The print parameter.</param>
		/// <param name="ci">component info.</param>
		private void PrintComponent(PrintJobSetupParam param, ComponentInfo ci)
		{
			// The print conditions are checked again before any data is built.
			if (!CanExecuteCommandPrintLabel())
			{
				return;
			}

			var cmCollection = new Collection<ComponentInfo>();

			// Adds one entry per copy, all referencing the same object: Count 3 gives three
			// entries, and Count 0 gives an empty collection.
			for (var i = 0; i < ci.Count; i++)
			{
				cmCollection.Add(ci);
			}

			// Export mode writes the entries to the file path and skips the thermal label.
			if (LabelToFileEnable)
			{
				PrintDataService.PrintToFile(cmCollection, _fileToPrintPathName, param.Test, Phrase2String.GetString("SingleCutProgPage"));
				return;
			}

			// The entries become the label's data source for the printer.
			ThermalLabel.DataSource = cmCollection;
			PrintDataService.PrintLabel(ThermalLabel, param.PrinterSettings, 1, param.PrintOrientation);
		}

		private bool CanExecuteCommandPrintLabel()
		{
			// Requires Printer, and then either a named label file with thermal printing enabled,
			// or file export enabled.
			return Printer && ((!string.IsNullOrEmpty(LabelFileName) && LabelToPrintEnable) || LabelToFileEnable);
		}

		/// <summary>
		/// Executes the command for the absolute measure.
		/// </summary>
		private void OnCommandAbsoluteMeasure()
		{
			// When already absolute, the assignment reruns the setter (header, leftover, layout)
			// without calling the workflow; otherwise the mode switches and the workflow is told.
			if (AbsoluteMeasure)
			{
				AbsoluteMeasure = true;
				return;
			}

			AbsoluteMeasure = true;

			if (WorkFlowService != null)
			{
				WorkFlowService.SetAbsoluteMeasure();
			}
		}

		private bool CanExecuteCommandAbsoluteMeasure()
		{
			return true;
		}

		/// <summary>
		/// Executes the command for the chain measure.
		/// </summary>
		private void OnCommandChainMeasure()
		{
			// Same pattern as absolute measure: the workflow is called only on a real switch to
			// chain measure.
			if (!AbsoluteMeasure)
			{
				AbsoluteMeasure = false;
				return;
			}

			AbsoluteMeasure = false;

			if (WorkFlowService != null)
			{
				WorkFlowService.SetChainMeasure();
			}
		}

		private bool CanExecuteCommandChainMeasure()
		{
			return true;
		}

		private void OnCommandAutoTrimming()
		{
			if (WorkFlowService != null)
			{
				WorkFlowService.SetTrimMeasure();
			}
		}
		private void OnCommandContextMenuOpeningTechData()
		{
			// Rebuilt on every opening. Manual input comes first and is checked when no material
			// is selected; its parameter is an empty string, which selection then stores as the
			// material.
			ContextMenuTechDatas.Clear();

			var manualInputMenuItem = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentTechData, "", string.IsNullOrEmpty(_currentMaterial));
			ContextMenuTechDatas.Add(manualInputMenuItem);

			// Without tech data, only manual input is offered.
			if (!_techDataEnable)
			{
				return;
			}

			var toolTipStyle = Application.Current.FindResource("TechDataToolTipStyle") as Style;

			// Each material's group name serves as both header and selection parameter, is checked
			// when it equals the current material, and gets a tooltip bound to the tech data
			// configs.
			foreach (Material material in Materials)
			{
				var techdataMenuItem = new MenuItemViewModel(material.MaterialGroup, 
					CommandSelectCurrentTechData, material.MaterialGroup, _currentMaterial == material.MaterialGroup, 
					new TechDataToolTip { Style = toolTipStyle, Material = material, MeasureUnit = MeasureUnit, DataContext =  TechDataConfigs});

				ContextMenuTechDatas.Add(techdataMenuItem);
			}
		}

		private void OnCommandSelectCurrentTechData(object materialCode)
		{
			// A non-string parameter yields null. The choice is always sent to settings, but the
			// service, workflow and header are updated only with tech data enabled.
			_currentMaterial = materialCode as string;
			SendNotificationMessage<string>("SetCurrentMaterial", _currentMaterial);

			if (_techDataEnable)
			{
				TechDataService.SetCurrentMaterial(_currentMaterial);
				Material material = TechDataService.GetMaterial(_currentMaterial);

				if(WorkFlowService != null)
				{
					WorkFlowService.UpdateTechData(material);
				}

				SetPageHeader(_absoluteMeasure);
			}
		}

		private void OnCommandContextMenuOpeningPostforming()
		{
			// Built like the tech-data menu: manual input first with an empty parameter, then one
			// entry per enabled postforming keyed by its description.
			ContextMenuPostforming.Clear();

			var postformingManualInputMenuItem = new MenuItemViewModel(Phrase2String.GetString("ManualInput"), CommandSelectCurrentPostforming, "", string.IsNullOrEmpty(_currentPostforming));
			ContextMenuPostforming.Add(postformingManualInputMenuItem);

			if (!_postformingEnable)
			{
				return;
			}

			var toolTipStyle = Application.Current.FindResource("PostformingDataToolTipStyle") as Style;

			foreach (Postforming postforming in Postformings)
			{
				var postformingMenuItem = new MenuItemViewModel(postforming.Description, CommandSelectCurrentPostforming, postforming.Description, _currentPostforming == postforming.Description,
					new PostformingDataToolTip { Style = toolTipStyle, Postforming = postforming, MeasureUnit = MeasureUnit });

				ContextMenuPostforming.Add(postformingMenuItem);
			}
		}

		private void OnCommandSelectCurrentPostforming(object data)
		{
			_currentPostforming = data as string;
			SendNotificationMessage<string>("SetCurrentPostforming", _currentPostforming);
			if (_postformingEnable)
			{
				PostformingDataService.SetCurrentPostforming(_currentPostforming);
				// Workflow settings are sent only when a postforming is found for the name.
				var postforming = PostformingDataService.GetPostforming(_currentPostforming, 0);

				if(WorkFlowService != null && postforming != null)
				{
					var postformingSettings = new PostformingDataSettings(postforming.SawCarriageSpeed, postforming.PopupMeasure);
					WorkFlowService.UpdatePostformingData(postformingSettings);
				}

				SetPageHeader(_absoluteMeasure);
			}
		}

		private void OnCommandWarehouseFeed()
		{
			// Warehouse feed uses the vacuum feed dialog with the warehouse flag set.
			DoVacuumFeed(true);
		}


		private void OnCommandVacuumFeed()
		{
			DoVacuumFeed(false);
		}
		
		private void DoVacuumFeed(bool useForWarehouse)
		{
			// Shows the stored feed settings in the dialog. On accept, it stores the edited values
			// and sends the parameters, then a start, to warehouse or vacuum feed. Cancel leaves
			// everything unchanged.
			FeedSettings settings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

			var vacuumFeedParam = new VacuumFeedParam
			{
				Width = settings.Width,
				Length = settings.Length,
				NumberOfPlates = settings.NumberOfPlates,
				Thickness = settings.Thickness,
				UseForWarehouse = useForWarehouse
			};


			if (VacuumFeedDialogService.OpenDialog(vacuumFeedParam))
			{
				settings.Width = vacuumFeedParam.Width;
				settings.Length = vacuumFeedParam.Length;
				settings.NumberOfPlates = vacuumFeedParam.NumberOfPlates;
				settings.Thickness = vacuumFeedParam.Thickness;

				SendNotificationMessage("SetFeedSettings", settings);

				if (WorkFlowService != null)
				{
					if (useForWarehouse)
					{
						// Warehouse feed receives the thickness; vacuum feed passes 0 in that
						// position.
						WorkFlowService.WarehouseFeedSetParam(settings.Width, settings.Length, settings.NumberOfPlates, settings.Thickness);
						WorkFlowService.WarehouseFeedStart(true);
					}
					else
					{
						WorkFlowService.VacuumFeedSetParam(settings.Width, settings.Length, settings.NumberOfPlates, 0);
						WorkFlowService.VacuumFeedStart(true);

					}
				}
			}
		}

		private void OnCommandLiftingTableFeed()
		{
			// Same dialog round trip as vacuum feed but with lifting height; the workflow receives
			// height, width and length and no start call.
			FeedSettings settings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

			var liftingTableParam = new LiftingTableParam
			{
				Width = settings.Width,
				Length = settings.Length,
				LiftingHeight = settings.Height,
				Thickness = settings.Thickness,
				NumberOfPlates = settings.NumberOfPlates
			};


			if (LiftingTableDialogService.OpenDialog(liftingTableParam))
			{
				settings.Width = liftingTableParam.Width;
				settings.Length = liftingTableParam.Length;
				settings.Height = liftingTableParam.LiftingHeight;
				settings.Thickness = liftingTableParam.Thickness;
				settings.NumberOfPlates = liftingTableParam.NumberOfPlates;

				SendNotificationMessage("SetFeedSettings", settings);

				if (WorkFlowService != null)
				{
					WorkFlowService.LiftingTableSetParam(settings.Height, settings.Width, settings.Length, 0);
				}
			}
		}

		private void OnCommandManuelFeed()
		{
			FeedSettings settings = SendNotificationMessageAction<FeedSettings>("GetFeedSettings");

			// Manual feed reuses the lifting table dialog with UseForManuelFeed set and sends the
			// same parameters.
			var liftingTableParam = new LiftingTableParam
			{
				Width = settings.Width,
				Length = settings.Length,
				LiftingHeight = settings.Height,
				Thickness = settings.Thickness,
				NumberOfPlates = settings.NumberOfPlates,
				UseForManuelFeed = true
			};


			if (LiftingTableDialogService.OpenDialog(liftingTableParam))
			{
				settings.Width = liftingTableParam.Width;
				settings.Length = liftingTableParam.Length;
				settings.Height = liftingTableParam.LiftingHeight;
				settings.Thickness = liftingTableParam.Thickness;
				settings.NumberOfPlates = liftingTableParam.NumberOfPlates;

				SendNotificationMessage("SetFeedSettings", settings);

				if (WorkFlowService != null)
				{
					WorkFlowService.LiftingTableSetParam(settings.Height, settings.Width, settings.Length, 0);
				}
			}
		}

		private void OnCommandMultiFeed()
		{
			// Only shows a warning naming the current FeedType, and sends nothing to the workflow;
			// without a message box service it does nothing.
			if (MessageBoxService == null)
			{
				return;
			}

			var caption = Phrase2String.GetString("MultiFeedPage");
			var text = Phrase2String.GetString("MultiFeedTypeError").FormatWith(Phrase2String.GetString(EnumUtil.GetDescription(FeedType)));
			var messageDialog = new MessageDialogInfo()
			{
				Title = caption,
				Text = text,
				Icon = MessageBoxImage.Warning,
				AcceptButton = Phrase2String.GetString("ButtonOK"),
				DefaultResult = MessageDialogResult.Accept
			};
			MessageBoxService.ShowMessageDialog(messageDialog);
		}

		
		/// <summary>
		/// Builds the mode text, adds " - " and the label name when a label file exists and thermal
		/// printing is the output, then appends the material and the postforming in brackets when
		/// each is set and enabled.
		/// </summary>
		private void SetPageHeader(bool absoluteMeasure)
		{
			string headerText = absoluteMeasure ? Phrase2String.GetString("AbsoluteMeasure") : Phrase2String.GetString("ChainMeasure");

			if (FileLabelProvider.Exists && _labelToPrintEnable && !_labelToFileEnable)
			{
				if (!string.IsNullOrEmpty(headerText))
				{
					headerText = headerText + " - " + FileLabelProvider.Name;
				}
				else
				{
					headerText = FileLabelProvider.Name;
				}
			}

			if (!_currentMaterial.IsNullOrEmpty() && _techDataEnable)
			{
				headerText += string.Format(" [{0}]", _currentMaterial);
			}

			if (!_currentPostforming.IsNullOrEmpty() && _postformingEnable)
			{
				headerText += string.Format(" [{0}]", _currentPostforming);
			}

			SendNotificationMessage("SetPageHeaderDetail", headerText);
		}

		/// <summary>
		/// The three axis methods forward the value and enable flag with their axis flag, and do
		/// nothing without a workflow service.
		/// </summary>
		public void SetSawAxisLinealData(double value, bool enable)
		{
			if (WorkFlowService != null)
			{
				WorkFlowService.SetSawAxisData(SawAxisData.SawAxisLineal, value, enable);
			}
		}
				
		public void SetSawAxis1Data(double value, bool enable)
		{
			if (WorkFlowService != null)
			{
				WorkFlowService.SetSawAxisData(SawAxisData.SawAxis1, value, enable);
			}
		}

		public void SetSawAxis2Data(double value, bool enable)
		{
			if (WorkFlowService != null)
			{
				WorkFlowService.SetSawAxisData(SawAxisData.SawAxis2, value, enable);
			}
		}

		#endregion

	}
}
