/*
 * Handles how plans are chosen and edited on the manual cutting plan page. It can start a fresh
 * plan set, append further plans of main, cross-head or along-head type, add rows to the current
 * plan's item grid, and recompute the optimization and the overview drawing. The main, along-head
 * and cross-head plan lists hold one item collection per plan, and per-plan lists such as
 * SeparatingCut, SeparatingCutEnabled and IsHeadPlanMode are all indexed by Plannumber, so the
 * handlers that create plans extend or rebuild them together. RefreshRects passes the current item
 * data to PlanProcessOptimization, keeps the returned plans, updates the remaining sizes and auto
 * widths, and repaints. The file also holds the zoom commands, tooltip wiring, material updates on
 * the first plan and the saw axis setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Model.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using CommonServiceLocator;
using System.ComponentModel;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
    {
        #region Commands
        #region CmdSelectAdd
        /// <summary>
        /// Appends one more plan of the requested type after the existing ones and makes it
        /// current. ActualSelectionType is reset to Main first. An argument that is not a PlanType
        /// becomes default(PlanType), the enum's zero value. A value that matches no case returns
        /// before any plan list is touched.
        /// </summary>
        private void OnCommandSelectAdd(object planType)
        {
            ActualSelectionType = PlanType.Main;
            _selectionType = planType as PlanType? ?? default(PlanType);

            switch (_selectionType)
            {
                case PlanType.Main:
                    LaengskopfVisibility = Visibility.Collapsed;
                    QuerkopfVisibility = Visibility.Collapsed;

                    // Each new plan gets an entry in all three lists, so the new Plannumber is a
                    // valid index into each of them. Only the main list, plus the head list for
                    // head types, is seeded with one item.
                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionHauptplanList.Last().Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList.Last();


                    // Every branch extends SeparatingCut and SeparatingCutEnabled by one entry.
                    SeparatingCut.Add(default);
                    SeparatingCutEnabled.Add(default);
                    // IsHeadPlanMode grows only while its count is at most the new Totalplans. For
                    // example, if Totalplans goes from 1 to 2 while the list holds 2 entries, one
                    // false is appended, giving 3.
                    Totalplans++;
                    if (IsHeadPlanMode.Count <= Totalplans)
                    {
                        IsHeadPlanMode.Add(false);
                    }
                    // The new plan is the last entry of the main list, so its index is count minus
                    // one. Indexing IsHeadPlanMode on the next line needs that list to already be
                    // this long.
                    Plannumber = OptimizeInfoCollectionHauptplanList.Count() - 1;
                    IsHeadPlanMode[Plannumber] = false;
                    // Raises change notifications so the bound HMI fields show the values of the
                    // newly selected plan.
                    UpdateHMI();

                    break;
                case PlanType.CrossHead:
                    LaengskopfVisibility = Visibility.Collapsed;
                    QuerkopfVisibility = Visibility.Visible;

                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());
                    // The cross-head list of the new plan gets one seed item, so GetHeadPlanWidth
                    // sees it as a cross-head plan.
                    OptimizeInfoCollectionQuerkopfList.Last().Add(new OptimizeInfo());
                    SeparatingCut.Add(default);
                    SeparatingCutEnabled.Add(default);
                    OptimizeInfoCollectionHauptplanList.Last().Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList.Last();


                    Totalplans++;
                    if (IsHeadPlanMode.Count <= Totalplans)
                    {
                        IsHeadPlanMode.Add(false);
                    }
                    Plannumber = OptimizeInfoCollectionHauptplanList.Count() - 1;
                    // Head plans set IsHeadPlanMode to true, which makes GetHeadPlanWidth look at
                    // the head lists instead of only returning the crosswise trim.
                    IsHeadPlanMode[Plannumber] = true;
                    break;
                case PlanType.AlineHead:
                    LaengskopfVisibility = Visibility.Visible;
                    QuerkopfVisibility = Visibility.Collapsed;

                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());
                    // The along-head list of the new plan gets one seed item. GetHeadPlanWidth
                    // checks this list before the cross-head list.
                    OptimizeInfoCollectionLaengskopfList.Last().Add(new OptimizeInfo());
                    SeparatingCut.Add(default);
                    SeparatingCutEnabled.Add(default);
                    OptimizeInfoCollectionHauptplanList.Last().Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList.Last();

                    Totalplans++;
                    if (IsHeadPlanMode.Count <= Totalplans)
                    {
                        IsHeadPlanMode.Add(false);
                    }
                    Plannumber = OptimizeInfoCollectionHauptplanList.Count() - 1;
                    IsHeadPlanMode[Plannumber] = true;
                    break;
                default:
                    return;
            }
            // Old optimization results are dropped. RefreshRects rebuilds them unless loading is
            // in progress or no optimizer is set.
            _plans = new Plaene();

            SelectedIndex = 0;
            PaintOverview();
            RefreshRects();
            Modified = true;
            SetPageHeader();
        }

        /// <summary>
        /// Changes no state. It only tells the bindings to re-read every HMI-facing property after
        /// Plannumber or the per-plan values change.
        /// </summary>
        private void UpdateHMI()
        {
            OnPropertyChanged(nameof(PlannumberHMI));
            OnPropertyChanged(nameof(TotalplansHMI));
            OnPropertyChanged(nameof(SeparatingCutHMI));
            OnPropertyChanged(nameof(BoardwidthHMI));
            OnPropertyChanged(nameof(BoardlengthHMI));
            OnPropertyChanged(nameof(BoardThicknessHMI));
            OnPropertyChanged(nameof(StackHMI));
            OnPropertyChanged(nameof(TargetQuantityHMI));
            OnPropertyChanged(nameof(SeparatingCutEnabledHMI));
            OnPropertyChanged(nameof(TrimAlongLeftHMI));
            OnPropertyChanged(nameof(TrimAlongRightHMI));
            OnPropertyChanged(nameof(TrimCrosswiseDownHMI));
            OnPropertyChanged(nameof(TrimCrosswiseUpHMI));
            OnPropertyChanged(nameof(MaterialHMI));
            OnPropertyChanged(nameof(MaterialCodeHMI));
            OnPropertyChanged(nameof(MaterialGroupHMI));
        }
        #endregion

        #region CmdSelectNew
        /// <summary>
        /// Throws away all plans and starts over with a single plan of the chosen type.
        /// Fasenparameter is emptied and the file name is reset to a new plan name. The three plan
        /// lists are replaced with new instances rather than cleared.
        /// </summary>
        private void OnCommandSelectNew(object planType)
        {
            ActualSelectionType = PlanType.Main;
            Fasenparameter.Clear();
            _selectionType = planType as PlanType? ?? default(PlanType);
            switch (_selectionType)
            {
                case PlanType.Main:
                    Plannumber = 0;
                    LaengskopfVisibility = Visibility.Collapsed;
                    QuerkopfVisibility = Visibility.Collapsed;
                    // Empties the collection that is currently shown before the current collection
                    // is pointed at the new plan's first collection.
                    OptimizeInfoCollection.Clear();
                    OptimizeInfoCollectionHauptplanList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());

                    OptimizeInfoCollectionHauptplanList[0].Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList[0];

                    // Only the Main branch makes sure index 0 exists in SeparatingCut and
                    // SeparatingCutEnabled and resets it. The head branches leave both lists as
                    // they are.
                    if (!SeparatingCut.Any())
                    {
                        SeparatingCut.Add(default);
                    }

                    SeparatingCut[0] = default;

                    if (!SeparatingCutEnabled.Any())
                    {
                        SeparatingCutEnabled.Add(default);
                    }
                    SeparatingCutEnabled[0] = default;
                    // Writes to IsHeadPlanMode[0], so that list must already hold at least one
                    // entry.
                    IsHeadPlanMode[Plannumber] = false;
                    break;
                case PlanType.CrossHead:
                    Plannumber = 0;
                    LaengskopfVisibility = Visibility.Collapsed;
                    QuerkopfVisibility = Visibility.Visible;
                    OptimizeInfoCollection.Clear();

                    OptimizeInfoCollectionHauptplanList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());

                    OptimizeInfoCollectionQuerkopfList[0].Add(new OptimizeInfo());
                    OptimizeInfoCollectionHauptplanList[0].Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList[0];

                    IsHeadPlanMode[Plannumber] = true;
                    break;
                case PlanType.AlineHead:
                    Plannumber = 0;
                    LaengskopfVisibility = Visibility.Visible;
                    QuerkopfVisibility = Visibility.Collapsed;
                    OptimizeInfoCollection.Clear();

                    OptimizeInfoCollectionHauptplanList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionLaengskopfList = new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
                    OptimizeInfoCollectionQuerkopfList= new List<OptimizeInfoCollection>();
                    OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());

                    OptimizeInfoCollectionLaengskopfList[0].Add(new OptimizeInfo());
                    OptimizeInfoCollectionHauptplanList[0].Add(new OptimizeInfo());
                    OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList[0];

                    IsHeadPlanMode[Plannumber] = true;
                    break;
                default:
                    return;
            }

            // Every valid type leaves exactly one plan.
            Totalplans = 1;
            _plans = new Plaene();
            string fileName = "NewPlan.may";
            // Other listeners get the new file name through a message. FileInfoProvider is
            // initialised with the same name, and SetPageHeader then reads it to build the header.
            SendNotificationMessage("SetOptimizeFilePathName", fileName);
            PaintOverview();
            RefreshRects();
            FileInfoProvider.Init(fileName);
            Modified = true;
            SetPageHeader();
        }
        #endregion

        #region CmdSelectPlan
        /// <summary>
        /// Casts the int straight to PlanType with no range check, so any number is stored in
        /// ActualSelectionType. The switch changes nothing further.
        /// </summary>
        private void OnCommandSelectPlan(int planType)
        {
            ActualSelectionType = (PlanType)planType;
            switch (ActualSelectionType)
            {
                case PlanType.Main:
                case PlanType.CrossHead:
                case PlanType.AlineHead:
                    break;
            }
        }
        #endregion

        #region Commands
        #region CmdAdd
        /// <summary>
        /// Adds a new grid row when the user moves on from a far enough column in the last row.
        /// Otherwise it only refreshes when the column at display index 5 is selected.
        /// </summary>
        private void OnAddItem()
        {
            // Last() needs a non-empty collection. RefreshRects keeps at least one item in it.
            OptimizeInfo lastItem = OptimizeInfoCollection.Last();
            int minimumRows = 5;           // Rect including AutoWidth property
            if (lastItem != null)
            {
                // The threshold is a column display index: 5 for a Rect row, which also has the
                // AutoWidth column, and 3 for a Stripe row.
                minimumRows = lastItem.Type == OptimizeItemType.Rect ? 5 : 3;   // Stripe -> 3 ; Rect -> 5
            }

            if (SelectedCell.Item == lastItem)
            {
                // For example, a Stripe last row adds a row when the selected column is at display
                // index 3 or higher, but not at index 2.
                if (SelectedCell.Column.DisplayIndex >= minimumRows)
                {
                    OptimizeItemType type = OptimizeItemType.Rect;
                    double height = default;
                    // In automatic mode the item types alternate. An even count appends a Stripe.
                    // An odd count appends a Rect whose height is the current plan's board length,
                    // for example a count of 1 gives a Rect.
                    if (_automaticPlanProcess)
                    {
                        if (OptimizeInfoCollection.Count % 2 == 0)
                        {
                            type = OptimizeItemType.Stripe;
                        }
                        else
                        {
                            height = Boardlength[Plannumber];
                        }
                    }

                    OptimizeInfo newInfo = new OptimizeInfo(Guid.NewGuid(), type, 0, height, 1, string.Empty, string.Empty, false);
                    OptimizeInfoCollection.Add(newInfo);
                    Modified = true;
                    int index = OptimizeInfoCollection.IndexOf(newInfo);
                    SelectedIndex = index;
                    // Moves keyboard focus one cell to the right of the selected cell so editing
                    // can continue in the new row.
                    GetDataGridCell(SelectedCell).MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
                    RefreshRects();
                }
            }
            else
            {
                try
                {
                    if (SelectedCell.Column.DisplayIndex == 5)        // Additional Column Name
                    {
                        Modified = true;
                        RefreshRects();
                    }
                }
                catch (NullReferenceException)
                {
                    RefreshRects();
                }
            }
        }
        #endregion

        /// <summary>
        /// Recomputes the optimization for the current data and repaints. It does nothing while
        /// _isLoading is set.
        /// </summary>
        private void RefreshRects()
        {
            if (_isLoading)
            {
                return;
            }

            // Keeps at least one item, a Stripe, in the shown collection. OnAddItem relies on
            // this.
            if (!OptimizeInfoCollection.Any())
            {
                OptimizeInfoCollection.Add(new OptimizeInfo(Guid.NewGuid(), OptimizeItemType.Stripe, 0, 0, 1, string.Empty, string.Empty, false));
            }

            if (!OptimizeInfoCollectionHauptplanList.Any())
            {
                OptimizeInfoCollectionHauptplanList.Add(new OptimizeInfoCollection());
                // The fresh empty collection is replaced at once, so main plan 0 refers to the
                // collection being shown. Each head list also gets a matching entry.
                OptimizeInfoCollectionHauptplanList[0] = OptimizeInfoCollection;
                OptimizeInfoCollectionQuerkopfList.Add(new OptimizeInfoCollection());
                OptimizeInfoCollectionLaengskopfList.Add(new OptimizeInfoCollection());
            }

            if (PlanProcessOptimization == null) return;

            // The remaining sizes and auto widths below are computed only after _plans holds the
            // new result.
            _plans = PlanProcessOptimization.Refresh(GetOptimizationInfoData());

            RemainingHeight = GetActualRemainingHeight();
            RemainingLength = GetActualRemainingLength(SelectedIndex);

            // Only Rect items flagged as auto width get their width overwritten. All other widths
            // stay as the user entered them.
            foreach (OptimizeInfo info in OptimizeInfoCollection)
            {
                if (info.Type == OptimizeItemType.Rect && info.IsAutoWidth)
                {
                    info.Width = GetAutoWidth();
                }
            }

            PaintOverview();
        }
        #region State functions
        /// <summary>
        /// Returns the width taken up by the head part of the current plan. A plan that is not a
        /// head plan, or a head plan with both head lists empty, gives just TrimCrosswiseDown. An
        /// along-head plan, or a cross-head plan with its separating cut enabled, gives the
        /// separating cut plus one saw blade width. Along-head is checked first, so it wins when
        /// both lists have items.
        /// </summary>
        private double GetHeadPlanWidth()
        {
            if (IsHeadPlanMode[Plannumber])
            {
                double width = default;
                if (OptimizeInfoCollectionLaengskopfList[Plannumber].Any())
                {
                    return SeparatingCut[Plannumber] + _sawBladeWidth;
                }

                if (OptimizeInfoCollectionQuerkopfList[Plannumber].Any())
                {
                    if (SeparatingCutEnabled[Plannumber])
                    {
                        return SeparatingCut[Plannumber] + _sawBladeWidth;
                    }
                    else
                    {
                        // Each cross-head stripe adds its height plus one blade width. For
                        // example, stripes of 300 and 200 with blade 4 and trim 10 give
                        // 300+4+200+4+10 = 518.
                        foreach (OptimizeInfo planInfo in OptimizeInfoCollectionQuerkopfList[Plannumber])
                        {
                            if (planInfo.Type == OptimizeItemType.Stripe)
                            {
                                width += planInfo.Height + _sawBladeWidth;
                            }
                        }
                        return width + TrimCrosswiseDown[Plannumber];
                    }
                }
            }
            return TrimCrosswiseDown[Plannumber];
        }


        /// <summary>
        /// Counts the stripes that come before the given item
        /// </summary>
        /// <param name="selectedIndex">Index of the item in the OptimizeInfoCollection</param>
        private int GetactualStripeIndex(int selectedIndex)
        {
            // For example, items Stripe, Rect, Stripe, Rect with selectedIndex 3 check indexes 0
            // to 2, giving 2. selectedIndex must not exceed the collection count.
            int stripeIndex = 0;
            for (int indexItem = 0; indexItem < selectedIndex; indexItem++)
            {
                if (OptimizeInfoCollection[indexItem].Type == OptimizeItemType.Stripe)
                {
                    stripeIndex += 1;
                }
            }

            return stripeIndex;
        }

        /// <summary>
        /// Marks the page as modified whenever a subscribed collection reports a change.
        /// </summary>
        private void OnCollectionModifiedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// Gets the DataGrid cell for a given DataGridCellInfo.
        /// </summary>
        /// <param name="cellInfo">The cell info to get the DataGridCell for.</param>
        /// <returns>The DataGridCell for the given DataGridCellInfo, or null if the cell info is invalid.</returns>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            // A null column, or a row that has no generated content, gives null. Otherwise the
            // content's parent element is returned as the cell.
            if (cellInfo.Column?.GetCellContent(cellInfo.Item) is FrameworkElement frameworkElement)
            {
                return (DataGridCell)frameworkElement.Parent;
            }

            return null;
        }

        /// <summary>
        /// Keeps the grid selection in step with the drawing. When a drawn item becomes selected,
        /// the grid row with the same Guid is selected. Deselection is ignored.
        /// </summary>
        private void OnChanged(object sender, DrawingPropertiesChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelected"))
            {
                if (sender is DrawingPropertiesViewModel dpvm && dpvm.IsSelected)
                {
                    SelectedIndex = OptimizeInfoCollection.FindItemIndex(dpvm.Guid);
                }
            }
        }

        private void SetPageHeader()
        {
            // Without an existing file the detail is an empty string, so the header detail is
            // cleared rather than left showing an old name.
            string fileName = FileInfoProvider.Exists ? FileInfoProvider.Name : null;
            string pageHeaderDetail = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                pageHeaderDetail = $@"[{fileName}]";
            }
            SendNotificationMessage("SetPageHeaderDetail", pageHeaderDetail);
        }
        #endregion
        #region command handling
        /// <summary>
        /// The zoom commands change Zoom in steps of 0.1. Their CanExecute checks keep zoom in
        /// while the value is below 2 and zoom out while it is above 0.5.
        /// </summary>
        private void OnCommandZoom100()
        {
            Zoom = 1;
        }
        /// <summary>
        /// Reset is only disabled when Zoom equals 1 exactly.
        /// </summary>
        private bool OnCanExecuteCommandZoom100()
        {
            return Zoom.Equals(1) ? false : true;
        }

        private void OnCommandZoomIn()
        {
            Zoom += 0.1;
        }

        private bool OnCanExecuteCommandZoomIn()
        {
            return Zoom < 2;
        }

        private void OnCommandZoomOut()
        {
            Zoom -= 0.1;
        }

        private bool OnCanExecuteCommandZoomOut()
        {
            return Zoom > 0.5;
        }

        /// <summary>
        /// Looks up a ToolTip resource by key from the overview canvas. A missing key leaves the
        /// item without a tooltip and without the opening handler.
        /// </summary>
        private void CreateToolTip(string tooltip, DrawingPropertiesViewModel dpvm)
        {
            if (_canvasOverview.TryFindResource(tooltip) is ToolTip toolTip)
            {
                dpvm.ToolTip = toolTip;
                dpvm.ToolTipOpening += OnToolTipOpening;
            }
        }

        /// <summary>
        /// Fills the tooltip's data at the moment it opens, so it shows the item's current
        /// formatted size, description and unit.
        /// </summary>
        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (sender is Shared.Drawings.DrawItems.DrawingItem drawingItem)
            {
                if (drawingItem.Tag is DrawingPropertiesViewModel drawingPropertiesViewModel)
                {
                    Size size = drawingPropertiesViewModel.GetFormatedMeasureUnit();
                    ComponentInfo tooltip = new ComponentInfo(size.Width, size.Height) { Description = drawingPropertiesViewModel.Description, Info = Unit };
                    ((ToolTip)drawingItem.ToolTip).DataContext = tooltip;
                }
            }
        }

        /// <summary>
        /// Writes the material only to the first plan's plate data and to every part of that plan.
        /// Other plans are left unchanged. PlanList needs at least one entry.
        /// </summary>
        private void UpdateMaterialCode(string material)
        {
            if (_plans != null && _plans.PlanList != null && _plans.PlanList[0] != null)
            {
                IPlan plan = _plans.PlanList[0];
                plan.Plattendaten.Materialart = material;
                foreach (IBauteil bauteil in plan.Bauteilliste)
                {
                    bauteil.Materialart = material;
                }
            }
        }

        /// <summary>
        /// Like UpdateMaterialCode, this touches only the first plan, and only its plate data.
        /// </summary>
        private void UpdateMaterialGroup(string material)
        {
            if (_plans != null && _plans.PlanList != null && _plans.PlanList[0] != null)
            {
                _plans.PlanList[0].Plattendaten.Materialgruppe = material;
            }
        }
        #endregion

        /// <summary>
        /// The interface setters are shifted by one: the Lineal data goes to cross saw axis 1, axis
        /// 1 data to axis 2 and axis 2 data to axis 3. Each setter sets the enabled flag before the
        /// value.
        /// </summary>
        public void SetSawAxisLinealData(double value, bool enable)
        {
            CrossSawAxis1Enabled = enable;
            CrossSawAxis1Value = value;
        }

        public void SetSawAxis1Data(double value, bool enable)
        {
            CrossSawAxis2Enabled = enable;
            CrossSawAxis2Value = value;
        }

        public void SetSawAxis2Data(double value, bool enable)
        {
            CrossSawAxis3Enabled = enable;
            CrossSawAxis3Value = value;
        }
        #endregion
        #endregion
    }
}
