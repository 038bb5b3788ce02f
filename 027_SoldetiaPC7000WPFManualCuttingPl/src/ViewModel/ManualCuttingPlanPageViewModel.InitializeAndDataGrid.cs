/*
 * Sets up the manual cutting plan page view model, loads optimization files into it and drives
 * keyboard and focus handling for its data grid. InitializeProperties seeds every per-plan list
 * with one default entry, reads machine capabilities through notification messages and subscribes
 * to saw axis changes; InitializeCommands binds each command to its handler. LoadOptimizeFile
 * converts every plan of a file into three per-plan collections, growing each per-plan list up to
 * the plan index before writing to it, and restores the previous file path when a plan has no
 * rectangles. The focus and key handlers start cell editing, keep row or cell selection in step
 * with the current cell and mirror the grid position into SelectedIndex. Terminate detaches the
 * collection handlers set up for the page.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Soldetia.Shared.WPF.Lib.Controls;
using System.Linq;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Windows;
	using System.Windows.Input;
    using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
	using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
	using Soldetia.PC7000.Service;
	using Soldetia.PC7000.Service.Interface.OptimizationComponents;
	using Soldetia.PC7000.WPF.ViewModel;
	using Soldetia.Shared.Common;
	using Soldetia.Shared.Common.Composition;
	using Soldetia.Shared.Common.Extensions;
	using Soldetia.Shared.Common.IO;
	using Soldetia.Shared.UIService.Interface;
	using Soldetia.Shared.WPF.Lib.ViewModel;
	using Soldetia.Shared.WPF.Localization;
	using GalaSoft.MvvmLight.CommandWpf;

	/// <summary>
	/// ViewModel for Manuell Zuschnittplanung konfigurieren page
	/// </summary>
	public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
	{
		#region Public ViewModel Methods
		/// <summary>
		/// Initialize the ViewModel
		/// </summary>
		protected override void InitializeProperties()
		{
			base.InitializeProperties();

		    // Hands this instance to the axis control bar as its IControlSawAxisValues, so the bar
		    // reads and writes saw axis values through this view model.
		    AxisControlBarViewModel.ControlSawAxisValues = this;

			// Composition runs on this instance before the notification and workflow service calls
			// further down.
			ApplicationServices.ComposeParts(this);

			// Raised while the properties are seeded and cleared again at the end of this method.
			_isLoading = true;

			SendNotificationMessage("SetPageHeaderDetail", "");
			// Each per-plan list starts with exactly one default entry, so index 0 exists for the
			// first plan before any file is loaded; LoadOptimizeFile pads these lists further when
			// a file holds more plans.
			Boardwidth = new List<double>() { 0 };
			Boardlength = new List<double>() { 0 };
			Stack = new List<int>() { 0 };
			TargetQuantity = new List<int>() { 0 };
			RemainingQuantity = new List<int>() { 0 };
			BoardThickness = new List<double>() { 0 };
			MaterialCode = new List<int>() { 0 };
			MaterialGroup = new List<string>() { "" };
			TrimAlongLeft = new List<double>() { 0 };
			TrimAlongRight = new List<double>() { 0 };
			TrimCrosswiseDown = new List<double>() { 0 };
			TrimCrosswiseUp = new List<double>() { 0 };
			Fasenparameter = new List<MA205>() { new MA205() };
			SeparatingCut = new List<double>() { 0 };
			SeparatingCutEnabled = new List<bool>() { false };
			
			// Table height bounds the board length and table width bounds the board width; the
			// separating cut may reach the larger of the two, e.g. 4100 and 2100 give 4100.
			MaxBoardLength = SendNotificationMessageAction<double>("GetTableHeigth");
			MaxBoardWidth = SendNotificationMessageAction<double>("GetTableWidth");
			MaxSeparationCut = Math.Max(MaxBoardLength, MaxBoardWidth);
			// With robot feed active the stack limit is 5 instead of 99, and the separating cut is
			// hidden; the status is requested separately for each use.
			MaxStack = SendNotificationMessageAction<bool>("GetRobotFeedStatus") ? 5 : 99;
			_separatingCutVisible = !SendNotificationMessageAction<bool>("GetRobotFeedStatus");
            SendNotificationMessageAction<bool>("GetManualCuttingPlanExtensionStatus");

            bool multiFeed = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
			bool liftingTable = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
			bool vacuum = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
			SawBladeType sawBladeType = (SawBladeType)SendNotificationMessageAction<int>("GetSawBladeType");
			// The extended parameters dialog is offered for a double spindle saw blade or when any
			// of multi-feed, lifting table or vacuum feed is reported.
			ShowExtendedParamsDialog = sawBladeType == SawBladeType.DoubleSpindle || multiFeed ||
									   liftingTable || vacuum;

		    // Each of the three saw axis difference variables gets its own change handler.
		    WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxisLinealDiff, OnSawAxisLinealDiffChanged);

		    WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis1Diff, OnSawAxis1DiffChanged);

		    WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.SawAxis2Diff, OnSawAxis2DiffChanged);

			_isLoading = false;
		}

		/// <summary>
		/// Initialize the commands
		/// </summary>
		protected override void InitializeCommands()
		{
			base.InitializeCommands();
			// Every RelayCommand pairs an action with an optional can-execute predicate; commands
			// built without one, such as OpenCommand, are always enabled.
			ZoomInCommand = new RelayCommand(OnCommandZoomIn, OnCanExecuteCommandZoomIn);
			ZoomOutCommand = new RelayCommand(OnCommandZoomOut, OnCanExecuteCommandZoomOut);
			Zoom100Command = new RelayCommand(OnCommandZoom100, OnCanExecuteCommandZoom100);

			// These four commands receive the routed event arguments from the view and feed the
			// data grid focus and key handlers in this file.
			GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
			GotKeyboardFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotKeyboardFocus);
			PreviewKeyDownToCommand =
				new RelayCommand<KeyEventArgs>(OnDataGridCellPreviewKeyDown);
			LostFocusToCommand =
			new RelayCommand<RoutedEventArgs>(OnDataGridCellLostFocus);

			RefreshViewCommand = new RelayCommand(OnRefreshViewCommand);

			SaveCommand = new RelayCommand(OnSaveCommand, OnCanExecuteCommandSave);
			OpenCommand = new RelayCommand(OnOpenCommand);
			AddPlanCommand = new RelayCommand(OnAddPlanCommand, OnCanExecuteAddPlanCommand);
			RemovePlanCommand = new RelayCommand(OnRemovePlanCommand, OnCanExecuteRemovePlanCommand);
			NewPlanCommand = new RelayCommand(OnNewPlanCommand, CanExecuteNewPlanCommand);
			CommandCopyItems = new RelayCommand(OnCommandCopyItems, CanExecuteCommandCopyItems);
			CommandFillItems = new RelayCommand(OnCommandFillItems, CanExecuteCommandFillItems);
			CommandInsertItem = new RelayCommand(OnCommandInsertItem, CanExecuteCommandInsertItem);
			CommandDeleteItems = new RelayCommand(OnCommandDeleteItems, CanExecuteCommandDeleteItems);
			CommandDeleteAllItems = new RelayCommand(OnCommandDeleteAllItems, CanExecuteCommandDeleteAllItems);
			CommandUpItem = new RelayCommand(OnCommandUpItem, CanExecuteCommandUpItem);
			CommandDownItem = new RelayCommand(OnCommandDownItem, CanExecuteCommandDownItem);
			CommandSwitchToProcessing = new RelayCommand(OnCommandSwitchToProcessing, CanExecuteCommandSwitchToProcessing);
			ContextMenuOpeningNewToCommand = new RelayCommand(OnCommandContextMenuOpeningNew);
			ContextMenuOpeningAddToCommand = new RelayCommand(OnCommandContextMenuOpeningAdd);
			CommandSelectNew =
				new RelayCommand<object>(OnCommandSelectNew);
			CommandSelectAdd =
				new RelayCommand<object>(OnCommandSelectAdd);
			CommandSelectPlan =
				new RelayCommand<int>(OnCommandSelectPlan);
            CommandShowExtendedParams = new RelayCommand(OnCommandShowExtendedParams);
		}

		/// <summary>
		/// Terminates the ViewModel
		/// </summary>
		protected override void Terminate()
		{
			// The axis bar is cleaned up first, then the Modified handler is detached and
			// notification switched off before the base class finishes termination.
			if (_axisControlBarViewModel != null)
			{
				_axisControlBarViewModel.Cleanup();
			}
			OptimizeInfoCollection.Modified -= OnCollectionModifiedChanged;
			OptimizeInfoCollection.EnableNotification = false;
			base.Terminate();
		}

		#endregion

		/// <summary>
		/// Loads all necessary parts of the machine configuration
		/// Used by Saw PC to get Component file
		/// </summary>
		/// <param name="filePathName">filepath for the componentsfile</param>
		private bool LoadComponentFile(string filePathName)
		{
			// Returns false without touching any state when the path is null or empty.
			bool fileLoaded = false;
			if (!string.IsNullOrEmpty(filePathName))
			{
				FileComponentProvider.Init(filePathName);

				// The file info comes from FileExists on the provider that was just initialised
				// with the path.
				_componentInfoFile.FileInfo = FileComponentProvider.FileExists();

				ComponentInfoFile information = _componentInfoFile.Load();
				ComponentInfoCol = information.FileContent;
				// Success means the component load recorded no errors; Modified is cleared whether
				// or not errors occurred.
				fileLoaded = !_componentInfoFile.HasErrors();

				Modified = false;
			}
			return fileLoaded;
		}

		/// <summary>
		/// Load the optimization file as plan
		/// </summary>
		public bool LoadOptimizeFile(string filePathName)
		{
			// Remembers the currently loaded file so the providers can be pointed back at it if
			// the new file holds an empty plan.
			string oldFile = "";
			if (!String.IsNullOrEmpty(filePathName))
			{
				if (FileInfoProvider.Exists)
				{
					oldFile = FileInfoProvider.FullName;
				}
				FileInfoProvider.Init(filePathName);
				DirectoryInfoProvider.Init(FileInfoProvider.Directory.FullName);
			}
			else
			{ 
				// A null or empty path fails at once and leaves the providers unchanged.
				return false;
			}
			// Opens the file and returns one OptimizationInfoData per plan; _plans is passed by
			// reference and may be replaced by the call.
			List<OptimizationInfoData> plans = PlanProcessOptimization.OpenOptimization(ref _plans, filePathName);

			for (int i = 0; i < plans.Count; i++)
			{
				OptimizationInfoData plan = plans[i];


				// A plan with no Hauptplan, Querkopf or Laengskopf rectangles makes the whole load
				// fail; plans before it in the loop keep the data already converted into the
				// collections.
				if (!plan.HauptplanRects.Any() && !plan.QuerkopfRects.Any() && !plan.LaengskopfRects.Any())
				{
					FileInfoProvider.Init(oldFile);
					DirectoryInfoProvider.Init(oldFile);
					return false;
				}

				// IsHeadPlanMode gets one entry per plan and starts as false; it becomes true
				// below only when a head collection has items.
				if (IsHeadPlanMode.Count <= i)
				{
					IsHeadPlanMode.Add(false);
				}
				IsHeadPlanMode[i] = false;

				if (_optimizeInfoCollectionHauptplanList.Count <= i)
				{
					_optimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
				}
				if (_optimizeInfoCollectionLaengskopfList.Count <= i)
				{
					_optimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
				}
				if (_optimizeInfoCollectionQuerkopfList.Count <= i)
				{
					_optimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());
				}
				// The same plan is converted three times with selectors 0, 1 and 2 to fill the
				// Hauptplan, Laengskopf and Querkopf collections at this plan index.
				_optimizeInfoCollectionHauptplanList[i].ConvertFrom(plan, 0);
				_optimizeInfoCollectionLaengskopfList[i].ConvertFrom(plan, 1);
				_optimizeInfoCollectionQuerkopfList[i].ConvertFrom(plan, 2);

				// Laengskopf data takes precedence over Querkopf; in the Laengskopf case the
				// separating cut is always enabled, regardless of its value.
				if (_optimizeInfoCollectionLaengskopfList[i].Any())
				{
					IsHeadPlanMode[i] = true;
					LaengskopfVisibility = Visibility.Visible;
					// Each while loop pads a list with defaults up to index i so the indexed write
					// does not throw; e.g. a list seeded with one entry gets two more entries for
					// plan index 2.
					while (SeparatingCut.Count <= i)
					{
						SeparatingCut.Add(0.0);
					}
					SeparatingCut[i] = plan.SeparatingCut;
					while (SeparatingCutEnabled.Count <= i)
					{
						SeparatingCutEnabled.Add(false);
					}
					SeparatingCutEnabled[i] = true;
					while (TrimAlongLeft.Count <= i)
					{
						TrimAlongLeft.Add(0.0);
					}
					TrimAlongLeft[i] = plan.TrimAlongLeft;
					while (TrimAlongRight.Count <= i)
					{
						TrimAlongRight.Add(0.0);
					}
					TrimAlongRight[i] = plan.TrimAlongRight;
					while (TrimCrosswiseUp.Count <= i)
					{
						TrimCrosswiseUp.Add(0.0);
					}
					TrimCrosswiseUp[i] = plan.TrimCrosswiseUp;
					while (TrimCrosswiseDown.Count <= i)
					{
						TrimCrosswiseDown.Add(0.0);
					}
					TrimCrosswiseDown[i] = plan.TrimCrosswiseDown;
				}
				else if (_optimizeInfoCollectionQuerkopfList[i].Any())
				{
					IsHeadPlanMode[i] = true;
					QuerkopfVisibility = Visibility.Visible;
					while (SeparatingCut.Count <= i)
					{
						SeparatingCut.Add(0.0);
					}
					SeparatingCut[i] = plan.SeparatingCut;
					while (SeparatingCutEnabled.Count <= i)
					{
						SeparatingCutEnabled.Add(false);
					}
					// For a Querkopf plan the separating cut is enabled only when its value is
					// positive, so a stored cut of 0 leaves it disabled.
					if (SeparatingCut[i] > 0)
					{
						SeparatingCutEnabled[i] = true;
					}
					else
					{
						SeparatingCutEnabled[i] = false;
					}
					while (TrimAlongLeft.Count <= i)
					{
						TrimAlongLeft.Add(0.0);
					}
					TrimAlongLeft[i] = plan.TrimAlongLeft;
					while (TrimAlongRight.Count <= i)
					{
						TrimAlongRight.Add(0.0);
					}
					TrimAlongRight[i] = plan.TrimAlongRight;
					while (TrimCrosswiseUp.Count <= i)
					{
						TrimCrosswiseUp.Add(0.0);
					}
					TrimCrosswiseUp[i] = plan.TrimCrosswiseUp;
					while (TrimCrosswiseDown.Count <= i)
					{
						TrimCrosswiseDown.Add(0.0);
					}
					TrimCrosswiseDown[i] = plan.TrimCrosswiseDown;
				}
				else
				{
					// A plan without head data keeps its separating cut value but always has the
					// cut disabled.
					while (SeparatingCut.Count <= i)
					{
						SeparatingCut.Add(0.0);
					}
					SeparatingCut[i] = plan.SeparatingCut;
					while (SeparatingCutEnabled.Count <= i)
					{
						SeparatingCutEnabled.Add(false);
					}
					SeparatingCutEnabled[i] = false;

					while (TrimAlongLeft.Count <= i)
					{
						TrimAlongLeft.Add(0.0);
					}
					TrimAlongLeft[i] = plan.TrimAlongLeft;
					while (TrimAlongRight.Count <= i)
					{
						TrimAlongRight.Add(0.0);
					}
					TrimAlongRight[i] = plan.TrimAlongRight;
					while (TrimCrosswiseUp.Count <= i)
					{
						TrimCrosswiseUp.Add(0.0);
					}
					TrimCrosswiseUp[i] = plan.TrimCrosswiseUp;
					while (TrimCrosswiseDown.Count <= i)
					{
						TrimCrosswiseDown.Add(0.0);
					}
					TrimCrosswiseDown[i] = plan.TrimCrosswiseDown;
				}

				// FilePathName and SelectedIndex are set on every pass with the same values, so
				// they end as the new path and row 0.
				FilePathName = filePathName;
				SelectedIndex = 0;
				while (Boardwidth.Count <= i)
				{
					Boardwidth.Add(0.0);
				}
				// Board width comes from BoardSize.Width and board length from BoardSize.Height.
				Boardwidth[i] = plans[i].BoardSize.Width;
				while (Boardlength.Count <= i)
				{
					Boardlength.Add(0.0);
				}
				Boardlength[i] = plans[i].BoardSize.Height;
				while (BoardThickness.Count <= i)
				{
					BoardThickness.Add(0.0);
				}
				BoardThickness[i] = plans[i].Thickness;
				while (SeparatingCut.Count <= i)
				{
					SeparatingCut.Add(0.0);
				}
				SeparatingCut[i] = plans[i].SeparatingCut;
				while (RemainingQuantity.Count <= i)
				{
					RemainingQuantity.Add(0);
				}
				RemainingQuantity[i] = plans[i].RemainingQuantity;
				while (TargetQuantity.Count <= i)
				{
					TargetQuantity.Add(0);
				}
				TargetQuantity[i] = plans[i].TargetQuantity;
				while (Stack.Count <= i)
				{
					Stack.Add(0);
				}
				Stack[i] = plans[i].Stack;
				while (Fasenparameter.Count <= i)
				{
					Fasenparameter.Add(new MA205());
				}
				Fasenparameter[i] = new MA205(plans[i].Fasenparameter);
				// The cross saw axis values are single properties, not per-plan lists, so after
				// the loop they hold the values of the last plan.
				CrossSawAxis1Value = plans[i].CrossSawAxis1;
				CrossSawAxis2Value = plans[i].CrossSawAxis2;
				CrossSawAxis3Value = plans[i].CrossSawAxis3;
				Totalplans = plans.Count();
				while (Material.Count <= i)
				{
					// Material is padded with a single space rather than an empty string.
					Material.Add(" ");
				}
				Material[i] = plans[i].MaterialCode;
				int materialCodeAsInt;
				// MaterialCode is written, and padded, only when the code parses as an integer;
				// for a code such as "A12" it is left unchanged for this plan.
				if (int.TryParse(plans[i].MaterialCode, out materialCodeAsInt))
				{
					while (MaterialCode.Count <= i)
					{
						MaterialCode.Add(0);
					}
					MaterialCode[i] = materialCodeAsInt;
				}
				while (MaterialGroup.Count <= i)
				{
					MaterialGroup.Add(" ");
				}
				MaterialGroup[i] = plans[i].MaterialGroup;

			}
			// Only the first plan's saw blade width is compared with the machine width; the
			// comparison is exact, so any difference shows a warning naming both widths.
			Plannumber = 0;
			if (plans[Plannumber].SawBladeWidth.Equals(_sawBladeWidth) == false)
			{
				MessageBoxService.ShowMessageBox(new MessageBoxInfo
				{
					Buttons = MessageBoxButton.OK,
					Title = Phrase2String.GetString("Attension"),
					Text = Phrase2String.GetString("ManualPlanProcessDifferentSawBladeWidth").FormatWith(_sawBladeWidth, plans[Plannumber].SawBladeWidth)
				});
			}
			// After the warning the first plan adopts the machine's saw blade width, so the loaded
			// plan is handled with the width actually fitted.
			plans[Plannumber].SawBladeWidth = _sawBladeWidth;
			RefreshRects();
			// Loading counts as no unsaved change, so Modified is cleared after the rectangles are
			// rebuilt.
			Modified = false;
			return true;
		}

		/// <summary>
		/// The focus in cell done, now set the focus in the combox box for selecting some entries.
		/// </summary>
		/// <param name="e">datagridcell</param>
		private void OnDataGridCellGotKeyboardFocus(
			 RoutedEventArgs e)
		{
			// The type is compared exactly, so subclasses of DataGrid or TextBoxMaskable do not
			// take these branches.
			if (e.OriginalSource.GetType() == typeof(DataGrid))
			{
				var dataGrid = e.OriginalSource as DataGrid;
				if (dataGrid != null)
				{
					// Keyboard focus on the grid itself starts edit mode at once and stops the
					// event from routing further.
					dataGrid.BeginEdit(e);
				}
				e.Handled = true;
				return;
			}
			if (e.OriginalSource.GetType() == typeof (TextBoxMaskable))
			{
				var tb = e.OriginalSource as TextBoxMaskable;
				if (tb != null)
				{
					// A masked text box receiving keyboard focus is switched into its editing
					// state.
					tb.IsEditing = true;
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Get control cell from the datagrid
		/// </summary>
		/// <param name="dataGrid">Data grid</param>
		/// <param name="rowContainer">Datagrid row</param>
		/// <param name="column">StackPanel column</param>
		public DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
		{
			if (rowContainer != null)
			{
				// The cells presenter only exists once the row template is applied, so the
				// template is applied and the search repeated when it is missing.
				DataGridCellsPresenter presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
				if (presenter == null)
				{
					rowContainer.ApplyTemplate();
					presenter = GetFirstChildByType<DataGridCellsPresenter>(rowContainer);
				}
				if (presenter != null)
				{
					var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
					// With virtualization the cell container may not exist yet; scrolling the row
					// and column into view generates it before the second lookup. Returns null
					// when the row or presenter is missing.
					if (cell == null)
					{
						dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
						cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
					}
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// The focus is moved to the combobox, Start edit mode for selection 
		/// </summary>
		/// <param name="e">datagridcell</param>
		private void OnDataGridCellGotFocus(
			 RoutedEventArgs e)
		{
			// When a cell gains focus, edit mode starts, the first control inside the cell takes
			// focus, and the current cell or its row is selected according to the grid's
			// SelectionUnit.
			if (e.OriginalSource.GetType() == typeof(DataGridCell))
			{
				var dataGrid = (DataGrid) e.Source;
				dataGrid.BeginEdit(e);

				var control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
				if (control != null)
				{
					control.Focus();
				}

				var newDataGridCell = GetDataGridCell(dataGrid.CurrentCell);
				var parentDataGrid = FindVisualParent<DataGrid>(newDataGridCell);
				if (parentDataGrid != null)
				{
					if (parentDataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
					{
						if (newDataGridCell.IsSelected == false)
						{
							newDataGridCell.IsSelected = true;
						}
					}
					else
					{
						var newDataGridRow = FindVisualParent<DataGridRow>(newDataGridCell);
						if ((newDataGridRow != null) && (newDataGridRow.IsSelected == false))
						{
							newDataGridRow.IsSelected = true;
						}
					}
				}
			}
			else if (e.OriginalSource.GetType() == typeof(DataGrid))
			{
				SelectedIndex = 0;

				var dataGrid = (DataGrid)e.Source;
				dataGrid.BeginEdit(e);

				var row = dataGrid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
				var cell = GetCell(dataGrid, row, 0);
				if (cell != null)
				{
					cell.Focus();
				}
			}
			// The height limit is recomputed for the selected index after either branch, and also
			// when neither source type matches.
			MaxHeight = GetActualMaxHeight(SelectedIndex);
		}

		/// <summary>
		/// While Tab is not pressed, the software saves the last entries when moved the curser to somewhere else.
		/// </summary>
		/// <param name="e">DateGrid</param>
		private void OnDataGridCellLostFocus(
			 RoutedEventArgs e)
		{
			var dataGrid = (DataGrid)e.Source;
			var currentItem = dataGrid.CurrentCell.Item as OptimizeInfo;
			// With no current cell the item is not an OptimizeInfo; only stripe rows recompute the
			// height limit.
			if (currentItem?.Type == OptimizeItemType.Stripe)
			{
				MaxHeight = GetActualMaxHeight(SelectedIndex);
			}
		}

		private void OnDataGridCellPreviewKeyDown(KeyEventArgs e)
		{
			var datagrid = (DataGrid) e.Source;

			// Return ends editing of the masked box, adds an item and then injects a Tab press so
			// focus moves on as with a real Tab.
			if (e.Key == Key.Return) //Cell saved and go to Add-button
			{
				TextBoxMaskable tb = ((e.OriginalSource as TextBoxMaskable));
				if (tb != null)
				{
					tb.IsEditing = false;
				}
				OnAddItem();

				ProcessTabKey(e, true);
			}
			else if ((e.Key == Key.Tab) && (Keyboard.Modifiers == ModifierKeys.Shift))
			{
				var cell = GetDataGridCell(datagrid.CurrentCell);
				if (cell == null) return;

				e.Handled = true;
				cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
				if ((cell.Column.DisplayIndex == 0 && SelectedIndex == 0))
				{
					datagrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
				}

				var item = datagrid.CurrentCell.Item;
				// With no current item the cell reports UnsetValue and SelectedIndex keeps its
				// value.
				if (item == DependencyProperty.UnsetValue)
				{
					return;
				}

				var newIndex = OptimizeInfoCollection.IndexOf((OptimizeInfo) item);
				SelectedIndex = newIndex;
			}
			else if ((e.Key == Key.Down) || (e.Key == Key.Up) || (e.Key == Key.Left) || (e.Key == Key.Right) ||
					 (e.Key == Key.Home))
			{
				var dataGridCell = GetDataGridCell(datagrid.CurrentCell);
				if (dataGridCell == null)
				{
					return;
					}

				// Arrow keys and Home are marked handled here so the grid's own navigation does
				// not also run.
				e.Handled = true;
				FocusNavigationDirection direction = FocusNavigationDirection.Down;
				switch (e.Key)
				{
					case Key.Down:
						direction = FocusNavigationDirection.Down;
						break;
					case Key.Up:
						direction = FocusNavigationDirection.Up;
						break;
					case Key.Left:
						direction = FocusNavigationDirection.Left;
						break;
					case Key.Right:
						direction = FocusNavigationDirection.Right;
						break;
					case Key.Home:
						SelectedIndex = 0;
						SelectFirstCell(datagrid);
						return;
				}
				// Left stops at column 0 in extended mode and at column 1 otherwise; e.g. Left in
				// display column 1 outside extended mode does nothing, and the key is still
				// swallowed.
				int columnToStopFrom = ExtendedMode ? 0 : 1;
				if (dataGridCell.Column.DisplayIndex == columnToStopFrom && direction == FocusNavigationDirection.Left) return;
				// Right stops at display column 6, Down at the last item and Up at the first item.
				if (dataGridCell.Column.DisplayIndex == 6 && direction == FocusNavigationDirection.Right) return;
				if (OptimizeInfoCollection.Last() == datagrid.CurrentCell.Item &&
					direction == FocusNavigationDirection.Down) return;
				if (OptimizeInfoCollection.First() == datagrid.CurrentCell.Item &&
					direction == FocusNavigationDirection.Up) return;
				// The edit is committed before moving so the value typed into the current cell is
				// kept.
				datagrid.CommitEdit();
				dataGridCell.MoveFocus(new TraversalRequest(direction));
				var newIndex = OptimizeInfoCollection.IndexOf((OptimizeInfo) datagrid.CurrentCell.Item);
				SelectedIndex = newIndex;
			}
			else if (e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.NumPad1 || e.Key == Key.NumPad2)
			{
				var combobox = e.OriginalSource as ComboBox;
				if (combobox != null)
				{
					e.Handled = true;
					// The virtual key code is read as a character and parsed; e.g. D1 gives '1',
					// which selects combo box entry 0.
					char keyChar = (char) KeyInterop.VirtualKeyFromKey(e.Key);
					int target;
					if (int.TryParse(keyChar.ToString(CultureInfo.InvariantCulture), out target))
					{
						combobox.SelectedIndex = target - 1;
					}
				}
			}
		}

		/// <summary>
		/// Set focus to the first cell of the datagrid
		/// </summary>
		/// <param name="grid"></param>
		private void SelectFirstCell(DataGrid grid)
		{
			// If row 0 has no container yet, GetCell gets null and no cell is focused.
			var row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
			var firstCell = GetCell(grid, row, 0);
			if (firstCell != null)
			{
				firstCell.Focus();
			}
		}

		/// <summary>
		/// Move cursor focus to the selected new datagrid cell
		/// </summary>
		private void GetNewFocusedCell()
		{
			// Focus goes to the combo box inside the selected cell, and only when both the cell
			// and a combo box exist.
			var dataGridCell = GetDataGridCell(SelectedCell);
			if (dataGridCell != null)
			{
				var combobox = GetFirstChildByType<ComboBox>(dataGridCell);
				if (combobox != null)
				{
					combobox.Focus();
				}
			}
		} 

		/// <summary>
		/// Process the tab key
		/// </summary>
		/// <param name="e">key event</param>
		/// <param name="handled">tab</param>
		private static void ProcessTabKey(InputEventArgs e, bool handled)
		{
			// Builds a Tab key-down event on the active input source with the original timestamp
			// and sends it through the input manager; without an active source no Tab is sent, but
			// Handled is still set.
			if ((Keyboard.PrimaryDevice != null) &&
				(Keyboard.PrimaryDevice.ActiveSource != null))
			{
				var args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, e.Timestamp, Key.Tab)
				{
					RoutedEvent = Keyboard.KeyDownEvent
				};

				InputManager.Current.ProcessInput(args);
			}
			e.Handled = handled;
		}

		/// <summary>
		/// Refresh WorkView on Modified
		/// </summary>
		private void OnRefreshViewCommand()
		{
			RefreshRects();
		}
	}
}
