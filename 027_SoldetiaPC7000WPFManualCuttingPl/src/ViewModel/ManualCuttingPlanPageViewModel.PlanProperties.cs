/*
 * Holds the per-plan settings of a manual cutting plan page and checks a plan for robot
 * processing. Parallel lists for board size, trims, separating cut, material, quantities and head
 * plan mode all share one index, Plannumber, and each "HMI" property shows or edits that plan's
 * entry. Setting Plannumber pads every list up to the new index, copies the plan's values into the
 * HMI properties, shows the plan's main collection and decides whether the head plans are visible.
 * ActualSelectionType switches the shown collection between the main, length head and cross head
 * plans, and raises _semaphore so that IsMainAutoWidthSelected does not write back while the
 * switch runs. While _isLoading is set, both setters store their value and skip every side effect.
 * CheckPlanForRobotMode checks the current plan against robot limits, gathers all defects into one
 * message dialog and returns how many it found.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.WPF.ViewModel;
using Soldetia.Shared.Drawings.DrawItems;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.UIService.Interface;
using PlanModelPlanProcess = Soldetia.PC7000.Model.PlanProcessModel;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
    {
        #region public members
        /// <summary>
        /// Visibility of main plan depending on mode
        /// </summary>
        public Visibility HauptplanVisibility
        {
            get
            {
                return _hauptplanVisibility;
            }
            set
            {
                Set(() => HauptplanVisibility, ref _hauptplanVisibility, value);
            }
        }

        /// <summary>
        /// Visibility of cross head plan depending on mode
        /// </summary>
        public Visibility QuerkopfVisibility
        {
            get
            {
                return _querkopfVisibility;
            }
            set
            {
                Set(() => QuerkopfVisibility, ref _querkopfVisibility, value);
            }
        }

        /// <summary>
        /// Visibility of length head plan depending on mode
        /// </summary>
        public Visibility LaengskopfVisibility
        {
            get
            {
                return _laengskopfVisibility;
            }
            set
            {
                Set(() => LaengskopfVisibility, ref _laengskopfVisibility, value);
            }
        }

        /// <summary>
        /// Visibility of cross saw axis control depending on machine type
        /// </summary>
        public Visibility CrossSawAxisVisibility
        {
            get
            {
                return _crossSawAxisVisibility;
            }
            set
            {
                Set(() => CrossSawAxisVisibility, ref _crossSawAxisVisibility, value);
            }
        }

        /// <summary>
        /// Totalplans for navigation
        /// </summary>
        public int Totalplans
        {
            get
            {
                return _totalplans;
            }
            set
            {
                Set(() => Totalplans, ref _totalplans, value);
            }
        }


        /// <summary>
        /// Actual plannumber for navigation
        /// </summary>
        public int Plannumber
        {
            get
            {
                // A negative backing value is reported as 0, so every list index taken through
                // this getter is at least 0. For example, a stored -1 reads as plan 0.
                if (_plannumber < 0)
                {
                    return 0;
                }
                else return _plannumber;
            }
            set
            {
                // Outside loading, a value outside 0..Totalplans-1 ends the setter early and the
                // stored plan number stays as it was. With Totalplans 3, setting 3 or -1 has no
                // effect. During loading the range check is skipped, so any value is stored.
                if (value < 0 || value >= Totalplans)
                {
                    if (!_isLoading)
                    {
                        value = 0;
                        return;
                    }
                }


                Set(() => Plannumber, ref _plannumber, value);


                // While loading, only the number is stored. List padding, HMI copies, visibility
                // and redraw all wait for a later assignment.
                if (_isLoading)
                {
                    return;

                }

               

                // Choosing a plan always shows its main plan, whatever ActualSelectionType was
                // before. This list is not padded here, so it must already have an entry at value.
                this.OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList[value];


                // add default value if needed
                while (Boardwidth.Count <= value)
                {
                    // Each per-plan list is padded with defaults up to index value so that the HMI
                    // copies below never index past the end. For example, if Boardwidth holds 2
                    // entries and value is 4, three entries of 1 are appended.
                    Boardwidth.Add(1d);
                }

                // add default value if needed
                while (Boardlength.Count <= value)
                {
                    Boardlength.Add(1d);
                }

                // add default value if needed
                while (BoardThickness.Count <= value)
                {
                    BoardThickness.Add(1d);
                }

                // add default value if needed
                while (SeparatingCut.Count <= value)
                {
                    SeparatingCut.Add(0d);
                }

                // add default value if needed
                while (SeparatingCutEnabled.Count <= value)
                {
                    SeparatingCutEnabled.Add(false);
                }

                // add default value if needed
                while (RemainingQuantity.Count <= value)
                {
                    RemainingQuantity.Add(0);
                }

                // add target quantity if needed
                while (TargetQuantity.Count <= value)
                {
                    // A new plan starts with a target quantity of 1 and a remaining quantity of 0.
                    TargetQuantity.Add(1);
                }

                // add stack if needed
                while (Stack.Count <= value)
                {
                    // Stack defaults to 1, and CalculateWeight multiplies by it, so a padded
                    // plan's weight counts a single board.
                    Stack.Add(1);
                }

                // add default value if needed
                while (TrimAlongLeft.Count <= value)
                {
                    TrimAlongLeft.Add(0d);
                }

                // add default value if needed
                while (TrimAlongRight.Count <= value)
                {
                    TrimAlongRight.Add(0d);
                }

                // add default value if needed
                while (TrimCrosswiseDown.Count <= value)
                {
                    TrimCrosswiseDown.Add(0d);
                }

                // add default value if needed
                while (TrimCrosswiseUp.Count <= value)
                {
                    TrimCrosswiseUp.Add(0d);
                }

                // add default value if needed
                while (Material.Count <= value)
                {
                    Material.Add("0");
                }

                // add default value if needed
                while (MaterialCode.Count <= value)
                {
                    MaterialCode.Add(1);
                }

                // add default value if needed
                while (MaterialGroup.Count <= value)
                {
                    MaterialGroup.Add("");
                }

                // add material parameter if needed
                while (Fasenparameter.Count <= value)
                {
                    // A new MA205 object is created on each pass, so every padded plan gets its
                    // own instance and no two plans share one.
                    Fasenparameter.Add(new PlanModelPlanProcess.Allgemein.MA205());
                }

                // The HMI properties are set from the lists after _plannumber already holds value.
                // An HMI setter that writes back at Plannumber, such as SeparatingCutHMI,
                // therefore stores the same value at the same index and sets Modified.
                BoardwidthHMI = Boardwidth[value];
                BoardlengthHMI = Boardlength[value];
                StackHMI = Stack[value];
                TargetQuantityHMI = TargetQuantity[value];
                SeparatingCutHMI = SeparatingCut[value];
                SeparatingCutEnabledHMI = SeparatingCutEnabled[value];
                TrimAlongLeftHMI = TrimAlongLeft[value];
                TrimAlongRightHMI = TrimAlongRight[value];
                TrimCrosswiseDownHMI = TrimCrosswiseDown[value];
                TrimCrosswiseUpHMI = TrimCrosswiseUp[value];
                MaterialHMI = Material[value];
                MaterialCodeHMI = MaterialCode[value];
                MaterialGroupHMI = MaterialGroup[value];

                // hide head plans
                QuerkopfVisibility = Visibility.Collapsed;
                // Both head plans are collapsed first, so moving from a head plan plan to a plain
                // one hides them. They are shown again below only when needed.
                LaengskopfVisibility = Visibility.Collapsed;

                // IsHeadPlanMode is not padded above, so it must already have an entry for value.
                // A head plan becomes visible only in head plan mode and only when its collection
                // holds at least one item.
                if (IsHeadPlanMode[value])
                {
                    if (OptimizeInfoCollectionLaengskopfList[value].Count > 0)
                    {
                        // display laengskopfplan
                        LaengskopfVisibility = Visibility.Visible;
                    } 

                    if (OptimizeInfoCollectionQuerkopfList[value].Count > 0)
                    {
                        // display querkopfplan
                        QuerkopfVisibility = Visibility.Visible;
                    }
                }

                // Navigating to another plan counts as a change, because the padding above may
                // have added entries.
                Modified = true;
                                
                OnPropertyChanged("Plannumber");

                // The redraw comes last, after the shown collection, the HMI values and the
                // visibilities have all been switched to the new plan.
                RefreshRects();
            }
        }

        /// <summary>
        /// HMI Plannumber
        /// </summary>
        public int PlannumberHMI
        {
            get
            {
                // The HMI number is one-based. Internal plan 0 shows as 1, and entering 5 stores
                // 4, which still passes through the range check in Plannumber. With Totalplans 3,
                // the HMI accepts 1 to 3.
                return Plannumber + 1;
            }
            set
            {
                Plannumber = value - 1;
            }
        }

        /// <summary>
        /// HMI Totalplans
        /// </summary>
        public int TotalplansHMI
        {
            get
            {
                // Totalplans is shown as is, since the one-based HMI plan number ends at Totalplans.
                return Totalplans;
            }
        }

        /// <summary>
        /// Axis control bar
        /// </summary>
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
        /// values of separating cut
        /// </summary>
        public List<double> SeparatingCut
        {
            get
            {
                return _separatingCut;
            }
            set
            {
                Set(() => SeparatingCut, ref _separatingCut, value);
                // Only replacing the whole list marks the page modified here. Changing entries in
                // place goes through SeparatingCutHMI instead.
                Modified = true;

                OnPropertyChanged("SeparatingCut");
            }
        }

        /// <summary>
        /// HMI => SeparatingCut
        /// </summary>
        public double SeparatingCutHMI
        {
            get
            {
                // When the current plan has no entry yet, 0 is returned instead of an index error.
                if (SeparatingCut.Count <= Plannumber)
                {
                    return 0;
                }
                else
                {
                    return SeparatingCut[Plannumber];
                }
            }
            set
            {
                // add default value if needed
                while (SeparatingCut.Count <= Plannumber)
                {
                    // The list is padded with 0 up to the current plan before storing, so the
                    // first edit of a new plan cannot fail. For example, with 1 entry and plan 2,
                    // two zeros are added and the last one is replaced.
                    SeparatingCut.Add(0d);
                }

                SeparatingCut[Plannumber] = value;
                Modified = true;

                OnPropertyChanged("SeparatingCutHMI");
            }
        }


        /// <summary>
        /// Indicates, if head mode is used
        /// </summary>
        public List<bool> IsHeadPlanMode
        {
            get
            {
                return _isHeadPlanMode;
            }
            set
            {
                // Only assigning a whole new list comes through this setter. Changing one entry
                // through the indexer does not set Modified.
                Set(() => IsHeadPlanMode, ref _isHeadPlanMode, value);
                Modified = true;
            }
        }


        /// <summary>
        /// Type of selected plan
        /// </summary>
        public PlanType SelectionType
        {
            get
            {
                return _selectionType;
            }
            set
            {
                // Unlike ActualSelectionType, this only stores the value and notifies, with no
                // effect on the shown collection.
                _selectionType = value;
                OnPropertyChanged("SelectionType");
            }
        }


        /// <summary>
        /// Flag for plan select enabled
        /// </summary>
        public bool IsPlanSelectEnabled
        {
            get
            {
                // The value is worked out by the command check each time it is read and has no
                // setter. Bindings therefore see a change only when a change notification for this
                // name is raised.
                return CanExecuteCommandSwitchToProcessing();
            }
        }


        /// <summary>
        /// Type of actual plan
        /// </summary>
        public PlanType ActualSelectionType
        {
            get
            {
                return _actualSelectionType;
            }
            set
            {
                // The value is stored and announced even while loading. Only the switch of the
                // shown collection below is skipped then.
                _actualSelectionType = value;
                OnPropertyChanged("ActualSelectionType");

                if (_isLoading)
                {
                    return;
                }

                // begin
                _semaphore = true;

                // switch to actual plan
                switch (value)
                {
                    // _semaphore is true during the switch, so assigning IsMainAutoWidthSelected
                    // here only updates the checkbox from the chosen collection and does not write
                    // the value back into a collection.
                    case PlanType.Main:
                        this.OptimizeInfoCollection = OptimizeInfoCollectionHauptplanList[Plannumber];
                        IsMainAutoWidthSelected = OptimizeInfoCollectionHauptplanList[Plannumber].AutoLengthSelected;
                        break;
                    // AlineHead selects the length head list, and CrossHead selects the cross head
                    // list. Both use the current Plannumber, which must have an entry in that
                    // list.
                    case PlanType.AlineHead:
                        this.OptimizeInfoCollection = OptimizeInfoCollectionLaengskopfList[Plannumber];
                        IsMainAutoWidthSelected = OptimizeInfoCollectionLaengskopfList[Plannumber].AutoLengthSelected;
                        break;
                    case PlanType.CrossHead:
                        this.OptimizeInfoCollection = OptimizeInfoCollectionQuerkopfList[Plannumber];
                        IsMainAutoWidthSelected = OptimizeInfoCollectionQuerkopfList[Plannumber].AutoLengthSelected;
                        break;
                    // For None, the shown collection and the checkbox stay as they were.
                    default:
                        // nothing
                        break;
                }

                // end
                _semaphore = false;
            }
        }


        /// <summary>
        /// Context menu to create new plan
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ContextMenuNewPlan
        {
            get
            {
                return _contextMenuNewPlan;
            }
            set
            {
                Set(() => ContextMenuNewPlan, ref _contextMenuNewPlan, value);
            }
        }


        /// <summary>
        /// Flag if auto length is selected for the actual plan
        /// </summary>
        public bool IsMainAutoWidthSelected
        {
            get
            {
                return _isMainAutoWidthSelected;
            }
            set
            {
                _isMainAutoWidthSelected = value;
                OnPropertyChanged("IsMainAutoWidthSelected");

                // Outside a plan switch, the checkbox value goes into AutoLengthSelected of
                // whichever collection is shown now: main, length head or cross head.
                if (!_semaphore)
                {
                    // set to actual plan
                    this.OptimizeInfoCollection.AutoLengthSelected = value;
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Check the actual plan if it is valid in RobotMode, returns number of defects
        /// </summary>
        private int CheckPlanForRobotMode()
        {
            // Every check runs, even after a failure. Each one adds a localized line to
            // errorMessage and increments errorCounter, so the user sees all defects at once. A
            // result of 0 means nothing failed and no dialog was shown.
            var errorMessage = new StringBuilder();
            var errorCounter = 0;

            // The comparison is with exact zero, so any non-zero length or width passes. The
            // message gives length first, then width.
            if (Boardlength[Plannumber].Equals(0d) || Boardwidth[Plannumber].Equals(0d))
            {
                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidBoardDefinition").FormatWith(Boardlength[Plannumber], Boardwidth[Plannumber]));
                errorMessage.AppendLine();
                errorCounter++;
            } 

            // If any of the four trims is above the allowed rest, that counts as one defect, not
            // one per trim, and the message names only the limit.
            if (TrimAlongLeft[Plannumber] > _maximumRestDefined || TrimCrosswiseUp[Plannumber] > _maximumRestDefined
                    || TrimAlongRight[Plannumber] > _maximumRestDefined || TrimCrosswiseDown[Plannumber] > _maximumRestDefined)
            {
                errorMessage.Append(Phrase2String.GetString("PlanProcessTrimmeasureTooBig").FormatWith(_maximumRestDefined));
                errorMessage.AppendLine();
                errorCounter++;
            }

            // check with head plan
            if (IsHeadPlanMode[Plannumber])
            {
                // length head plan not supported for robots
                if (_optimizeInfoCollectionLaengskopfList[Plannumber].Any())
                {
                    // A length head plan counts as a single defect, however many items it holds.
                    errorMessage.AppendLine(Phrase2String.GetString("PlanProcessInvalidType"));
                    errorCounter++;
                }

                // The section headings are always added. They only reach the user when some check
                // fails and the dialog is shown.
                errorMessage.AppendLine(Phrase2String.GetString("PlanProcessMainPlan"));
                errorMessage.AppendLine("");

                // plan must not be empty!
                if (_optimizeInfoCollectionHauptplanList[Plannumber].Count == 1)
                {
                    // A main plan holding exactly one item is reported as empty. The message gives
                    // position 1 and that item's width.
                    errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidDefinition")
                        .FormatWith(1, _optimizeInfoCollectionHauptplanList[Plannumber][0].Width));
                    errorMessage.AppendLine();
                    errorCounter++;
                }

                // rest calculation
                var rest = CalculateRest(_plans.PlanList[0].Hauptplan, TrimAlongLeft[Plannumber]);

                // check if rest is valid
                if (rest > _maximumRestDefined)
                {
                    // A positive rest is the width left after all strips and cuts; see
                    // CalculateRest. For example, board 2000, trim 10, strips 900 and 1000 and
                    // blade 5 leave 2000-10-1910=80, which fails if the limit is below 80.
                    errorMessage.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest, _maximumRestDefined));
                    errorMessage.AppendLine();
                    errorMessage.AppendLine("");
                    errorCounter++;
                }

                // check if board is to wide
                if (rest < -_sawBladeWidth)
                {
                    // A negative rest means the strips and cuts need more width than the board
                    // has. Only a shortfall larger than one blade width is reported: with a blade
                    // of 5, a rest of -3 passes and -6 fails.
                    errorMessage.Append(Phrase2String.GetString("PlanProcessPlateTooSmall").FormatWith(_sawBladeWidth));
                    errorMessage.AppendLine();
                    errorCounter++;
                }

                // check all RectItems and StripeItems
                for (var i = 0; i < _optimizeInfoCollectionHauptplanList[Plannumber].Count; i++)
                {
                    // check rect definition
                    if (_optimizeInfoCollectionHauptplanList[Plannumber][i].Type == OptimizeItemType.Rect)
                    {
                        // The localized name of the item type is used in the messages below.
                        // Positions are reported one-based as i+1.
                        var rectStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Rect));

                        // Two Rect items in a row are rejected, so from the second item on each
                        // Rect must follow a Stripe.
                        if (i > 0 && _optimizeInfoCollectionHauptplanList[Plannumber][i - 1].Type == OptimizeItemType.Rect)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidLengths").FormatWith((i + 1), rectStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Width));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // check weight
                        var weight = CalculateWeight(_optimizeInfoCollectionHauptplanList[Plannumber][i]);

                        // is component heavier than robot can handle
                        if (weight > _maximumWeight)
                        {
                            // The weight comes from the item's area, the current plan's thickness
                            // and stack, and _materialDensity; see CalculateWeight.
                            errorMessage.Append(Phrase2String.GetString("PlanProcessComponentTooHeavy").FormatWith((i + 1), weight, _maximumWeight));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // when there are more then two rows, the width of this rows should be the same
                        if (i > 0)
                        {
                            // The height is compared with the item directly before, whatever that
                            // item's type.
                            if (!_optimizeInfoCollectionHauptplanList[Plannumber][i].Height.Equals(_optimizeInfoCollectionHauptplanList[Plannumber][i - 1].Height))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentWidth").FormatWith((i + 1), rectStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Height, _optimizeInfoCollectionHauptplanList[Plannumber][i - 1].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }

                        // number of items must be 1
                        if (!_optimizeInfoCollectionHauptplanList[Plannumber][i].Number.Equals(1))
                        {
                            // Each Rect must have a Number of exactly 1. Any other count,
                            // including 0, is reported with the value found.
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidNumbers").FormatWith((i + 1), rectStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Number));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // every main plan width must equal Boardlength - headPlanWidth
                        if (!_optimizeInfoCollectionHauptplanList[Plannumber][i].Width.Equals(Boardlength[Plannumber] - GetHeadPlanWidth()))
                        {
                            // This uses exact double equality, so a width that is off by even a
                            // rounding remainder is reported, together with the width expected.
                            errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentLength").FormatWith((i + 1), rectStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Width, Boardlength[Plannumber] - GetHeadPlanWidth()));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        if (i > 0)
                        {
                            // only first row can have a height of 0
                            if (_optimizeInfoCollectionHauptplanList[Plannumber][i].Height.Equals(0d))
                            {
                                // From the second item on, a Rect with zero height is a defect.
                                // The first item may have height 0.
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), rectStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                    else
                    {
                        // A Stripe at the last position, when it is not the only item, has nothing
                        // after it and is reported as an empty stripe.
                        if (i > 0 && i == _optimizeInfoCollectionHauptplanList[Plannumber].Count - 1)
                        {
                            errorMessage.AppendLine(Phrase2String.GetString("PlanProcessEmptyStripe"));
                            errorCounter++;
                        }

                        // check empty stripe definition
                        var stripeStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Stripe));

                        // Two Stripe items in a row are rejected. The message gives the height of
                        // the second one.
                        if (i > 0 && _optimizeInfoCollectionHauptplanList[Plannumber][i - 1].Type == OptimizeItemType.Stripe)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidths").FormatWith((i + 1), stripeStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Height));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // only first row can have a height of 0
                        if (i > 0)
                        {
                            if (_optimizeInfoCollectionHauptplanList[Plannumber][i].Height.Equals(0d))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), stripeStr, _optimizeInfoCollectionHauptplanList[Plannumber][i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                }


                // A separator line and a heading start the cross head section of the same message.
                errorMessage.AppendLine("______________________________");
                errorMessage.AppendLine(Phrase2String.GetString("PlanProcessCrossHeadPlan"));
                errorMessage.AppendLine("");

                // rest calculation
                rest = CalculateRest(_plans.PlanList[0].Querkopf, TrimCrosswiseDown[Plannumber]);

                // check if rest is valid
                if (rest > _maximumRestDefined)
                {
                    // The cross head rest uses the crosswise down trim in place of the left trim.
                    errorMessage.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest, _maximumRestDefined));
                    errorMessage.AppendLine();
                    errorMessage.AppendLine("");
                    errorCounter++;
                }

                // check all RectItems and StripeItems
                for (var i = 0; i < _optimizeInfoCollectionQuerkopfList[Plannumber].Count; i++)
                {
                    // check rect definition
                    if (_optimizeInfoCollectionQuerkopfList[Plannumber][i].Type == OptimizeItemType.Rect)
                    {
                        var rectStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Rect));

                        // The cross head items get the same checks as the main plan: alternating
                        // types, weight, count of 1, equal heights and non-zero heights after the
                        // first.
                        if (i > 0 && _optimizeInfoCollectionQuerkopfList[Plannumber][i - 1].Type == OptimizeItemType.Rect)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidLengths").FormatWith((i + 1), rectStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Width));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // check weight
                        var weight = CalculateWeight(_optimizeInfoCollectionQuerkopfList[Plannumber][i]);

                        // is component heavier than robot can handle
                        if (weight > _maximumWeight)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessComponentTooHeavy").FormatWith((i + 1), weight, _maximumWeight));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // number of items must be 1
                        if (!_optimizeInfoCollectionQuerkopfList[Plannumber][i].Number.Equals(1))
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidNumbers").FormatWith((i + 1), rectStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Number));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // when there are more then two rows, the width of this rows should be the same
                        if (i > 0)
                        {
                            if (!_optimizeInfoCollectionQuerkopfList[Plannumber][i].Height.Equals(_optimizeInfoCollectionQuerkopfList[Plannumber][i - 1].Height))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentWidth").FormatWith((i + 1), rectStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Height, _optimizeInfoCollectionQuerkopfList[Plannumber][i - 1].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }

                        // every cross head plan width must equal Boardwidth - trimAlongLeft
                        if (!_optimizeInfoCollectionQuerkopfList[Plannumber][i].Width.Equals(Boardwidth[Plannumber] - TrimAlongLeft[Plannumber]))
                        {
                            // Cross head Rect items must match the board width minus the left trim
                            // exactly. For example, board width 1250 and left trim 10 require
                            // 1240.
                            errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentLength").FormatWith((i + 1), rectStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Width, Boardwidth[Plannumber] - TrimAlongLeft[Plannumber]));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        if (i > 0)
                        {
                            // only first row can have a height of 0
                            if (_optimizeInfoCollectionQuerkopfList[Plannumber][i].Height.Equals(0d))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), rectStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                    else
                    {
                        if (i > 0 && i == _optimizeInfoCollectionQuerkopfList[Plannumber].Count - 1)
                        {
                            // As in the main plan, a trailing Stripe after at least one other item
                            // is reported.
                            errorMessage.AppendLine(Phrase2String.GetString("PlanProcessEmptyStripe"));
                            errorCounter++;
                        }

                        // check empty stripe definition
                        var stripeStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Stripe));

                        if (i > 0 && _optimizeInfoCollectionQuerkopfList[Plannumber][i - 1].Type == OptimizeItemType.Stripe)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidths").FormatWith((i + 1), stripeStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Height));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // only first row can have a height of 0
                        if (i > 0)
                        {
                            if (_optimizeInfoCollectionQuerkopfList[Plannumber][i].Height.Equals(0d))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), stripeStr, _optimizeInfoCollectionQuerkopfList[Plannumber][i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                }
            }
            else
            {
                // rest calculation
                var rest = CalculateRest(_plans.PlanList[0], TrimAlongLeft[Plannumber]);

                // Without head plans, the rest is worked out for the whole plan entry, with the
                // left trim as the trim.
                if (rest > _maximumRestDefined)
                {
                    errorMessage.Append(Phrase2String.GetString("PlanProcessRestTooBig").FormatWith(rest, _maximumRestDefined));
                    errorMessage.AppendLine();
                    errorMessage.AppendLine("");
                    errorCounter++;
                }

                // check if board is to wide
                if (rest < -_sawBladeWidth)
                {
                    // This message is given the negative blade width, while the head plan branch
                    // passes it as a positive value.
                    errorMessage.Append(Phrase2String.GetString("PlanProcessPlateTooSmall").FormatWith(-_sawBladeWidth));
                    errorMessage.AppendLine();
                    errorCounter++;
                }

                if (TrimCrosswiseDown[Plannumber] > 0)
                {
                    // Without head plans, any crosswise down trim above 0 is reported.
                    errorMessage.AppendLine(Phrase2String.GetString("PlanProcessNoTrimMeasure"));
                    errorCounter++;
                }

                // check all RectItems and StripeItems
                for (var i = 0; i < OptimizeInfoCollection.Count; i++)
                {
                    // check rect definition
                    if (OptimizeInfoCollection[i].Type == OptimizeItemType.Rect)
                    {
                        // check weight
                        var weight = CalculateWeight(OptimizeInfoCollection[i]);

                        // is component heavier than robot can handle
                        if (weight > _maximumWeight)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessComponentTooHeavy").FormatWith((i + 1), weight, _maximumWeight));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // This branch checks OptimizeInfoCollection, the collection last chosen
                        // through Plannumber or ActualSelectionType, and not an entry of the
                        // per-plan lists.
                        var rectStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Rect));
                        if (i > 0 && OptimizeInfoCollection[i - 1].Type == OptimizeItemType.Rect)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidLengths").FormatWith((i + 1), rectStr, OptimizeInfoCollection[i].Width));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // number of items must be 1
                        if (!OptimizeInfoCollection[i].Number.Equals(1))
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidNumbers").FormatWith((i + 1), rectStr, OptimizeInfoCollection[i].Number));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // when there are more then two rows, the width of this rows should be the same
                        if (i > 0)
                        {
                            if (!OptimizeInfoCollection[i].Height.Equals(OptimizeInfoCollection[i - 1].Height))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentWidth").FormatWith((i + 1), rectStr, OptimizeInfoCollection[i].Height, OptimizeInfoCollection[i - 1].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }

                        // every main plan width must equal Boardlength - trimCrosswiseDown
                        if (!OptimizeInfoCollection[i].Width.Equals(Boardlength[Plannumber] - TrimCrosswiseDown[Plannumber]))
                        {
                            // The expected width is the board length minus the crosswise down
                            // trim. When that trim passes the check above at 0, this is the full
                            // board length: for example, 3000 requires 3000.
                            errorMessage.Append(Phrase2String.GetString("PlanProcessDifferentLength").FormatWith((i + 1), rectStr, OptimizeInfoCollection[i].Width, Boardlength[Plannumber] - TrimCrosswiseDown[Plannumber]));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        if (i > 0)
                        {
                            // only first row can have a height of 0
                            if (OptimizeInfoCollection[i].Height.Equals(0d))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), rectStr, OptimizeInfoCollection[i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                    else
                    {
                        // check empty stripe definition
                        var stripeStr = Phrase2String.GetString(EnumUtil.GetDescription(OptimizeItemType.Stripe));

                        // In this branch a trailing Stripe is not reported. Only consecutive
                        // stripes and zero heights after the first item are.
                        if (i > 0 && OptimizeInfoCollection[i - 1].Type == OptimizeItemType.Stripe)
                        {
                            errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidths").FormatWith((i + 1), stripeStr, OptimizeInfoCollection[i].Height));
                            errorMessage.AppendLine();
                            errorCounter++;
                        }

                        // only first row can have a height of 0
                        if (i > 0)
                        {
                            if (OptimizeInfoCollection[i].Height.Equals(0d))
                            {
                                errorMessage.Append(Phrase2String.GetString("PlanProcessInvalidWidthDefinition").FormatWith((i + 1), stripeStr, OptimizeInfoCollection[i].Height));
                                errorMessage.AppendLine();
                                errorCounter++;
                            }
                        }
                    }
                }
            }

            // The dialog is shown only when at least one defect was found, with all messages in
            // one text.
            if (errorCounter > 0)
            {
                // display exception
                var errorMessageDialog = ApplicationServices.GetService<IExceptionDialogService>();

                // If no dialog service is registered, the messages are dropped, but the count is
                // still returned.
                if (errorMessageDialog != null)
                {
                    errorMessageDialog.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("PlanProcessInvalid"), errorMessage.ToString());
                }
            }

            return errorCounter;
        }

        /// <summary>
        /// Calculate the rest of the plan
        /// </summary>
        private double CalculateRest(IPlan plan, double besaeumen)
        {
            // This works for any IPlan. It is called with the main plan, the cross head plan or
            // the whole plan entry.
            double rest = 0;

            foreach (IStreifen streifen in plan.StreifenList)
            {
                // Each strip uses its width plus one saw blade width for its cut. For example,
                // strips of 600 and 600 with a blade of 4 use 1208.
                rest += streifen.Streifendaten.Streifenbreite + _sawBladeWidth;
            }

            // The rest is the board width minus the trim minus what the strips use. With Breite
            // 2500, trim 20 and the 1208 above, that gives 1272. A negative result means the
            // strips do not fit.
            rest = plan.Plattendaten.Breite - besaeumen - rest;

            return rest;
        }

        /// <summary>
        /// Calculate the weight of the opimizeInfo
        /// </summary>
        private double CalculateWeight(OptimizeInfo oInfo)
        {
            // Height, width and the current plan's thickness are each divided by 1000, so
            // dimensions in millimetres give cubic metres. The result is then multiplied by the
            // stack and the density. For example, 1000 × 500 × 20 with stack 2 and density 700
            // gives 1 × 0.5 × 0.02 × 2 × 700 = 14.
            return oInfo.Height / 1000d * oInfo.Width / 1000d * BoardThickness[Plannumber] / 1000d * Stack[Plannumber] * _materialDensity;
        }
        #endregion

        /// <summary>
        /// Type of plan
        /// </summary>
        public enum PlanType : int
        {
            /// <summary>
            /// None is the default value of an unassigned PlanType, and ActualSelectionType leaves
            /// the shown collection unchanged for it.
            /// </summary>
            None = 0,
            Main = 1,
            CrossHead = 2,
            /// <summary>
            /// AlineHead is mapped to the length head lists in ActualSelectionType.
            /// </summary>
            AlineHead = 3,
        }
    }
}
