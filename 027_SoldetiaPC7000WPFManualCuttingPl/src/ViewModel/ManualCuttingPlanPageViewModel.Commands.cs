/*
 * Handles the commands of the manual cutting plan page: saving and opening plan files, creating,
 * adding and removing plans, editing the item rows of the current plan, and switching to the
 * processing page. Plan data lives in per-plan lists indexed by Plannumber, in the three
 * optimize-info collection lists and in the shared _plans object. The current plan's rows are
 * edited through OptimizeInfoCollection, and each row edit ends by setting Modified and calling
 * RefreshRects. Saving and switching to processing both run the automatic-mode, robot-mode and saw
 * axis checks before writing _plans through PlanProcessOptimization.SaveOptimization. They then
 * announce the file path with SendNotificationMessage. The CanExecute methods enable commands from
 * the current selection and the Modified flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Soldetia.PC7000.Service.Interface.OptimizationComponents;
using System.Windows;
using System.Linq;
using Soldetia.Shared.UIService.Interface;
using System.Windows.Input;
using System.ComponentModel.Composition;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.PC7000.WPF.ViewModel;

namespace Soldetia.PC7000.WPF.ManualCuttingPlanPage.ViewModel
{
    public partial class ManualCuttingPlanPageViewModel : PageViewModel, IControlSawAxisValues
    {
        /// <summary>
        /// Called on save command.
        /// </summary>
        public void OnSaveCommand()
        {
            // Runs before anything else, even when no file dialog service is present and nothing
            // gets saved.
            RefreshRects();
            if (FileDialogService != null)
            {
                // The counts returned by the mode checks are not examined here, so saving goes on
                // whatever they report, unlike switching to processing, which stops on a positive
                // count.
                if (_automaticPlanProcess)
                {
                    this.CheckPlanForAutomaticMode();
                }

                if (_robotFeedControler)
                {
                    this.CheckPlanForRobotMode();
                }

                // Saw axis data is validated only when at least one cross saw axis is enabled;
                // invalid data asks the user whether to save anyway, with No as the default
                // answer.
                if (_crossSawAxis1Enabled || _crossSawAxis2Enabled || _crossSawAxis3Enabled)
                {
                    if (!this.CheckValidSawAxisData())
                    {
                        // Without a message box service the invalid axis data cannot be confirmed,
                        // so the save is abandoned.
                        if (MessageBoxService == null)
                        {
                            return;
                        }

                        var result = MessageBoxService.ShowMessageDialog(
                            new MessageDialogInfo
                            {
                                Title = Phrase2String.GetString(
                                    "ManualCuttingPlanPage",
                                    null, 
                                    null),
                                Text = Phrase2String.GetString(
                                    "SawAxisNotValidManualCuttingPlan",
                                    null, 
                                    null),
                                Icon = MessageBoxImage.Exclamation,
                                AcceptButton = Phrase2String.GetString("ButtonYes"),
                                CancelButton = Phrase2String.GetString("ButtonNo"),
                                DefaultResult = MessageDialogResult.Cancel
                            });

                        // Only Cancel, the No button, stops the save; any other result goes on to
                        // the file dialog.
                        if (result == MessageDialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }

                // The save dialog opens in the folder of the currently loaded file and suggests
                // its name.
                var folder = DirectoryInfoProvider.FullName;
                var filePathName = FileInfoProvider.Name;

                filePathName = FileDialogService.GetNameOfFileToSave(
                    Phrase2String.GetString(PlanProcessFileFilter),
                    folder,
                    filePathName,
                    PlanProcessFileExtension);

                // A null or empty name ends the command before anything is announced, written or
                // marked as saved.
                if (string.IsNullOrEmpty(filePathName))
                {
                    return;
                }

                // The new path is announced before the plans are written.
                SendNotificationMessage(
                    "SetOptimizeFilePathName",
                    filePathName);

                var t = SeparatingCutEnabled[Plannumber];

                // FileInfoProvider is pointed at the new file so later dialogs and the page header
                // use it. Clearing Modified disables the save command again, because
                // OnCanExecuteCommandSave returns that flag.
                PlanProcessOptimization.SaveOptimization(_plans, filePathName);
                FileInfoProvider.Init(filePathName);
                this.Modified = false;
                this.SetPageHeader();
            }
        }

        /// <summary>
        /// Called on command can execute save.
        /// </summary>
        /// <returns>Save enable.</returns>
        private bool OnCanExecuteCommandSave()
        {
            // Save is enabled only while there are unsaved changes.
            return Modified;
        }

        /// <summary>
        /// Von der MaterialView aufgerufen, wenn der Anwender den "Zeige Erweiterte-Parameter"-Button drückt.
        /// </summary>
        public void OnCommandShowExtendedParams()
        {
            if (this.ShowExtendedParamsDialogService != null)
            {
                // Fasenparameter is padded with default MA205 entries until it has one at
                // Plannumber. For example, with Count 1 and Plannumber 3, entries are added at
                // indices 1, 2 and 3.
                while (Fasenparameter.Count <= Plannumber)
                {
                    Fasenparameter.Add(new Model.PlanProcessModel.Allgemein.MA205());
                }

                Model.PlanProcessModel.Allgemein.MA205 oldParams = Fasenparameter[Plannumber];
                // The dialog result replaces the stored parameters only when both are non-null and
                // Equals reports a difference. A null result or an equal one leaves the plan and
                // Modified untouched.
                Model.PlanProcessModel.Allgemein.MA205 newParams = this.ShowExtendedParamsDialogService.OpenDialog(oldParams, null);

                // check for changes
                if (oldParams != null && newParams != null && oldParams.Equals(newParams) == false)
                {
                    Fasenparameter[Plannumber] = newParams;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Called when [open command].
        /// </summary>
        public void OnOpenCommand()
        {
            // OnCanChanged can veto opening, which leaves the current plans and the page state as
            // they are.
            if (!OnCanChanged())
            {
                return;
            }

            if (FileDialogService != null)
            {
                var folder = DirectoryInfoProvider.FullName;
                var filePathName = FileDialogService.GetNameOfFileToOpen(
                    Phrase2String.GetString(PlanProcessFileFilter),
                    folder);

                // A null or empty name ends the command before any view state is touched.
                if (string.IsNullOrEmpty(filePathName))
                {
                    return;
                }

                // Both head plan views are collapsed before the file is loaded.
                QuerkopfVisibility = Visibility.Collapsed;
                LaengskopfVisibility = Visibility.Collapsed;

                // Only NullReferenceException and ArgumentOutOfRangeException raised while loading
                // are shown through MessageBoxServiceDialog; any other exception leaves this
                // method.
                try
                {
                    this.LoadComponentFile(filePathName);

                    // The path is announced only when LoadOptimizeFile reports success.
                    if (LoadOptimizeFile(filePathName))
                    {
                        SendNotificationMessage("SetOptimizeFilePathName", filePathName);
                    }
                }
                catch (NullReferenceException)
                {
                    this.MessageBoxServiceDialog(filePathName);
                }
                catch (ArgumentOutOfRangeException)
                {
                    this.MessageBoxServiceDialog(filePathName);
                }

                // Runs after both a successful and a caught failed load, so the page is refreshed
                // and marked unmodified either way.
                this.SetPageHeader();
                this.UpdateHMI();

                this.Modified = false;
            }
        }

        /// <summary>
        /// Called when [can execute new plan command].
        /// </summary>
        /// <returns>True</returns>
        public bool CanExecuteNewPlanCommand()
        {
            // The new-plan command is always enabled.
            return true;
        }

        /// <summary>
        /// Called when [new plan command].
        /// </summary>
        public void OnNewPlanCommand()
        {
            // In extended mode the plan type is picked in the new-plan dialog (or the context
            // menu); the dialog also names the file the new plan is saved to.
            if (!this.ExtendedMode)
            {
                // Outside extended mode a main plan is created directly, without a dialog, and the
                // current file name is kept.
                this.OnCommandSelectNew(PlanType.Main);
            }
            else if (this.NewCuttingPlanDialogService != null)
            {
                // A cancelled dialog answers with no entry.
                IDictionary<int, string> choice = this.NewCuttingPlanDialogService.OpenDialog();
                if (choice != null && choice.Any())
                {
                    // Only the first entry is read: its key is cast to PlanType and its value is
                    // used as the file path; any further entries are ignored.
                    this.OnCommandSelectNew((PlanType)choice.First().Key);
                    SendNotificationMessage("SetOptimizeFilePathName", choice.First().Value);
                    FileInfoProvider.Init(choice.First().Value);
                    this.SetPageHeader();
                }
            }
        }

        /// <summary>
        /// Called when [can execute new plan command].
        /// </summary>
        /// <returns>
        /// <see cref="bool"/>.
        /// </returns>
        public bool OnCanExecuteAddPlanCommand()
        {
            // The add-plan command is always enabled, although it acts only outside extended mode.
            return true;
        }

        /// <summary>
        /// Called when [new plan command].
        /// </summary>
        public void OnAddPlanCommand()
        {
            // In extended mode this command does nothing; plans are then added through the entries
            // that OnCommandContextMenuOpeningAdd binds to CommandSelectAdd.
            if (!ExtendedMode)
            {
                OnCommandSelectAdd(PlanType.Main);
            }
        }

        /// <summary>
        /// Called on can execute remove plan command.
        /// </summary>
        /// <returns>True</returns>
        public bool OnCanExecuteRemovePlanCommand()
        {
            // The remove-plan command is always enabled, so every list below needs an entry at
            // Plannumber when it runs.
            return true;
        }

        /// <summary>
        /// Called when [remove plan command].
        /// </summary>
        public void OnRemovePlanCommand()
        {
            // Each per-plan list is indexed by plan number, so all of them must lose the same
            // index.
            this.Boardwidth.RemoveAt(Plannumber);
            this.Boardlength.RemoveAt(Plannumber);
            this.BoardThickness.RemoveAt(Plannumber);
            this.Stack.RemoveAt(Plannumber);
            this.TargetQuantity.RemoveAt(Plannumber);
            this.MaterialCode.RemoveAt(Plannumber);
            this.Material.RemoveAt(Plannumber);
            this.MaterialGroup.RemoveAt(Plannumber);
            this.TrimCrosswiseDown.RemoveAt(Plannumber);
            this.TrimCrosswiseUp.RemoveAt(Plannumber);
            this.TrimAlongLeft.RemoveAt(Plannumber);
            this.TrimAlongRight.RemoveAt(Plannumber);
            // Chamfer parameters are created on demand, so the plan may have none.
            if (Plannumber < this.Fasenparameter.Count)
            {
                this.Fasenparameter.RemoveAt(Plannumber);
            }
            // Unlike Fasenparameter, these lists are removed from without a bounds check.
            this.SeparatingCut.RemoveAt(Plannumber);
            this.SeparatingCutEnabled.RemoveAt(Plannumber);
            this.IsHeadPlanMode.RemoveAt(Plannumber);
            this.RemainingQuantity.RemoveAt(Plannumber);
            this.OptimizeInfoCollectionHauptplanList.RemoveAt(Plannumber);
            this.OptimizeInfoCollectionLaengskopfList.RemoveAt(Plannumber);
            this.OptimizeInfoCollectionQuerkopfList.RemoveAt(Plannumber);
            // Totalplans is reduced by one, matching the one entry removed from each list.
            this.Totalplans--;

            // The previous plan becomes current. Removing plan 0 keeps index 0, so the former plan
            // 1 takes its place. For example, with Totalplans 3 and Plannumber 2, index 2 is
            // removed, leaving Totalplans 2 and Plannumber 1.
            if (Plannumber > 0)
            {
                Plannumber -= 1;
            }
            else
            {
                Plannumber = 0;
            }
        }

        /// <summary>
        /// returns list of plans
        /// </summary>
        /// <returns>
        /// </returns>
        private List<OptimizationInfoData> GetOptimizationInfoData()
        {
            // One OptimizationInfoData is built per entry of the main plan collection list,
            // pairing it with the head collections and per-plan board values at the same index.
            List<OptimizationInfoData> optimizationInfoDataList = new List<OptimizationInfoData>();
            for (int i = 0; i < _optimizeInfoCollectionHauptplanList.Count; i++)
            {
                // Hauptplan (Mainplan)
                int numberHauptplan;
                RectInfoCollection rectInfoCollection0 = new RectInfoCollection();
                // An empty collection yields an empty RectInfoCollection. Otherwise ConvertTo gets
                // the first item as its argument, and the number it outputs is not used further
                // here.
                if (_optimizeInfoCollectionHauptplanList.Any() && _optimizeInfoCollectionHauptplanList[i].Any())
                {
                    // Converts the OptimizeInfoCollection in a RectInfoCollection and returns a Number (target quantity)
                    rectInfoCollection0 = _optimizeInfoCollectionHauptplanList[i].ConvertTo(_optimizeInfoCollectionHauptplanList[i].First(), out numberHauptplan);
                }

                // Längskopf
                int numberLaengskopf;
                RectInfoCollection rectInfoCollection1 = new RectInfoCollection();
                // The head lists are indexed with i whenever they are non-empty, so each one must
                // have at least as many entries as the main plan list.
                if (_optimizeInfoCollectionLaengskopfList.Any() && _optimizeInfoCollectionLaengskopfList[i].Any())
                {
                    rectInfoCollection1 = _optimizeInfoCollectionLaengskopfList[i].ConvertTo(_optimizeInfoCollectionLaengskopfList[i].First(), out numberLaengskopf);
                }

                // Querkopf
                int numberQuerkopf;
                RectInfoCollection rectInfoCollection2 = new RectInfoCollection();
                if (_optimizeInfoCollectionQuerkopfList.Any() && _optimizeInfoCollectionQuerkopfList[i].Any())
                {
                    rectInfoCollection2 = _optimizeInfoCollectionQuerkopfList[i].ConvertTo(_optimizeInfoCollectionQuerkopfList[i].First(), out numberQuerkopf);
                }

                // The loop ends at the first plan without a board width, so the result can be
                // shorter than the main plan list. For example, 3 main plans and 2 widths give 2
                // entries.
                if (Boardwidth.Count <= i)
                {
                    break;
                }

                double boardWidth = 1;
                if (this.Boardwidth != null && i < this.Boardwidth.Count)
                {
                    boardWidth = this.Boardwidth[i];
                }

                // A missing entry falls back to a default: board sizes, thickness, quantities and
                // stack use 1, trims use 0, material uses "dummy", the group is empty, and the
                // chamfer data is a new MA205.
                double boardLength = 1;
                if (this.Boardlength != null && i < this.Boardlength.Count)
                {
                    boardLength = this.Boardlength[i];
                }

                double trimAlongLeft = 0;
                if (this.TrimAlongLeft != null && i < this.TrimAlongLeft.Count)
                {
                    trimAlongLeft = this.TrimAlongLeft[i];
                }

                double trimAlongRight = 0;
                if (this.TrimAlongRight != null && i < this.TrimAlongRight.Count)
                {
                    trimAlongRight = this.TrimAlongRight[i];
                }

                double trimCrosswiseUp = 0;
                if (this.TrimCrosswiseUp != null && i < this.TrimCrosswiseUp.Count)
                {
                    trimCrosswiseUp = this.TrimCrosswiseUp[i];
                }

                double trimCrosswiseDown = 0;
                if (this.TrimCrosswiseDown != null && i < this.TrimCrosswiseDown.Count)
                {
                    trimCrosswiseDown = this.TrimCrosswiseDown[i];
                }

                double boardThickness = 1;
                if (this.BoardThickness != null && i < this.BoardThickness.Count)
                {
                    boardThickness = this.BoardThickness[i];
                }

                int targetQuantity = 1;
                if (this.TargetQuantity != null && i < this.TargetQuantity.Count)
                {
                    targetQuantity = this.TargetQuantity[i];
                }

                int remainingQuantity = 1;
                if (this.RemainingQuantity != null && i < this.RemainingQuantity.Count)
                {
                    remainingQuantity = this.RemainingQuantity[i];
                }

                int stack = 1;
                if (this.Stack != null && i < this.Stack.Count)
                {
                    stack = this.Stack[i];
                }

                // Material z.B. Birke_31 für die Ablageliste
                string material = "dummy";
                if (this.Material != null && i < this.Material.Count)
                {
                    material = this.Material[i];
                }

                Model.PlanProcessModel.Allgemein.MA205 fasenparameter = new Model.PlanProcessModel.Allgemein.MA205();
                if (this.Fasenparameter != null && i < this.Fasenparameter.Count)
                {
                    fasenparameter = this.Fasenparameter[i];
                }

                string materialGroup = "";
                if (this.MaterialGroup != null && i < this.MaterialGroup.Count)
                {
                    materialGroup = this.MaterialGroup[i];
                }

                // The collections are passed in the order main, Querkopf (rectInfoCollection2),
                // Laengskopf (rectInfoCollection1). The size is built as length by width. The
                // material string goes in as materialCode, and the axis flags passed here are
                // false because the axis values are set on properties below.
                OptimizationInfoData optimizationInfoData = new OptimizationInfoData(
                    rectInfoCollection0,
                    rectInfoCollection2,
                    rectInfoCollection1,
                    b: new Size(boardLength, boardWidth),
                    fn: _filePathName,
                    trimAlongLeft,
                    trimAlongRight,
                    trimCrosswiseUp,
                    trimCrosswiseDown,
                    boardThickness,
                    targetQuantity,
                    remainingQuantity,
                    stack,
                    _sawBladeWidth,
                    materialCode: material,
                    fasenparameter: fasenparameter,
                    0,
                    0,
                    0,
                    csAE1: false,
                    csAE2: false,
                    csAE3: false,
                    materialGroup: materialGroup);

                // Add separating cut info
                optimizationInfoData.SeparatingCut = this.SeparatingCut.Count > i ? this.SeparatingCut[i] : 0.0;

                // Add axis control informations
                optimizationInfoData.CrossSawAxis1 = CrossSawAxis1Value;
                // Every plan gets the same page-wide axis values and enable flags, not values kept
                // per plan.
                optimizationInfoData.CrossSawAxis1Enable = CrossSawAxis1Enabled;
                optimizationInfoData.CrossSawAxis2 = CrossSawAxis2Value;
                optimizationInfoData.CrossSawAxis2Enable = CrossSawAxis2Enabled;
                optimizationInfoData.CrossSawAxis3 = CrossSawAxis3Value;
                optimizationInfoData.CrossSawAxis3Enable = CrossSawAxis3Enabled;
                optimizationInfoDataList.Add(optimizationInfoData);
            }

            // The list holds one entry per plan up to the first plan without a board width.
            return optimizationInfoDataList;
        }

        /// <summary>
        /// Called when [can execute command copy items].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandCopyItems()
        {
            // Copying needs at least one selected row.
            return SelectedItems.Count != 0;
        }

        /// <summary>
        /// Called when [command copy items].
        /// </summary>
        private void OnCommandCopyItems()
        {
            // _isCopying is true only while AddItems adds CopyCount copies of the selection.
            // CopyCount is then reset to 1 for the next copy.
            _isCopying = true;
            this.OptimizeInfoCollection.AddItems(SelectedItems, CopyCount);
            CopyCount = 1;

            _isCopying = false;
            Modified = true;
            RefreshRects();
        }
        
        /// <summary>
        /// Called on can execute command fill items.
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandFillItems()
        {
            // Any selected Space row disables filling, and so does an empty selection.
            foreach (var selectedItem in SelectedItems)
            {
                if (selectedItem.Type == OptimizeItemType.Space)
                {
                    return false;
                }
            }

            return SelectedItems.Any();
        }

        /// <summary>
        /// Called when [command fill items].
        /// </summary>
        private void OnCommandFillItems()
        {
            int numberHauptplan;
            // The current plan's three collections are converted as in GetOptimizationInfoData and
            // passed in the same order: main, Querkopf, Laengskopf.
            RectInfoCollection ric0 = _optimizeInfoCollectionHauptplanList[Plannumber].Any() ? _optimizeInfoCollectionHauptplanList[Plannumber].ConvertTo(OptimizeInfoCollectionHauptplanList[Plannumber].First(), out numberHauptplan) : new RectInfoCollection();
            int numberQuerkopf;
            RectInfoCollection ric1 = _optimizeInfoCollectionQuerkopfList[Plannumber].Any() ? _optimizeInfoCollectionQuerkopfList[Plannumber].ConvertTo(_optimizeInfoCollectionQuerkopfList[Plannumber].First(), out numberQuerkopf) : new RectInfoCollection();
            int numberLaengskopf;
            RectInfoCollection ric2 = _optimizeInfoCollectionLaengskopfList[Plannumber].Any() ? _optimizeInfoCollectionLaengskopfList[Plannumber].ConvertTo(_optimizeInfoCollectionLaengskopfList[Plannumber].First(), out numberLaengskopf) : new RectInfoCollection();
            // The selected rows are converted with the first selected row as the ConvertTo
            // argument and form the set that Fill works with.
            RectInfoCollection ric = SelectedItems.ConvertTo(SelectedItems.First(), out numberHauptplan);
            // Unlike GetOptimizationInfoData, saw blade width is 0, material and group are empty
            // and no chamfer data is passed. The per-plan lists are indexed directly, so each
            // needs an entry at Plannumber.
            var optimizationInfoData = new OptimizationInfoData(
                ric0,
                ric1,
                ric2,
                b: new Size(Boardlength[Plannumber], Boardwidth[Plannumber]),
                fn: _filePathName,
                trimalongLeft: this.TrimAlongLeft[Plannumber],
                trimalongRight: this.TrimAlongRight[Plannumber],
                trimcrosswiseUp: this.TrimCrosswiseUp[Plannumber],
                trimcrosswiseDown: this.TrimCrosswiseDown[Plannumber],
                this.BoardThickness[Plannumber],
                this.TargetQuantity[Plannumber],
                this.RemainingQuantity[Plannumber],
                this.Stack[Plannumber],
                0,
                materialCode: "",
                fasenparameter: null,
                0,
                0,
                0,
                false,
                false,
                false,
                materialGroup: "");

            // Fill returns the quantity that the selected rows should now have.
            int newQuantity = PlanProcessOptimization.Fill(optimizationInfoData, ric, SelectedIndex);
       
            // A single selected row simply takes the new quantity as its Number. Several rows are
            // passed to InsertItems with newQuantity - 1, for example 3 for a result of 4, at
            // SelectedIndex.
            if (SelectedItems.Count == 1)
            {
                SelectedRow.Number = newQuantity;
            }
            else
            {
                OptimizeInfoCollection.InsertItems(SelectedItems, newQuantity - 1, SelectedIndex);
            }
                
            Modified = true;
            RefreshRects();
        }

        /// <summary>
        /// Called when [can execute command insert item].
        /// </summary>
        /// <returns>Command items is selected</returns>
        private bool CanExecuteCommandInsertItem()
        {
            // Insertion needs exactly one selected row, and that row may not be the collection's
            // first row.
            return SelectedItems.All(selectedItem => selectedItem != OptimizeInfoCollection.FirstOrDefault()) 
                && SelectedItems.Count == 1;
        }

        /// <summary>
        /// Called when [command insert item].
        /// </summary>
        private void OnCommandInsertItem()
        {
            // SelectedIndex is captured and reassigned after InsertItem, so the selection ends at
            // the same index.
            int index = SelectedIndex;
            this.OptimizeInfoCollection.InsertItem(SelectedIndex);
            SelectedIndex = index;
            Modified = true;
            RefreshRects();
        }

        /// <summary>
        /// Called when [can execute command delete items].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandDeleteItems()
        {
            // Deletion needs a non-empty selection that does not include the first row.
            return SelectedItems.All(selectedItem => selectedItem != this.OptimizeInfoCollection.FirstOrDefault()) 
                && SelectedItems.Count > 0;
        }

        /// <summary>
        /// Called when [command delete items].
        /// </summary>
        private void OnCommandDeleteItems()
        {
            // The first entry of the sorted selection supplies the Key used to place the selection
            // after removal.
            var index = this.OptimizeInfoCollection.GetSortedSelectedItems(SelectedItems).First();

            // When the collection holds at most one row, MaxHeight is recomputed from
            // SelectedIndex - 1 before the rows are removed.
            if (this.OptimizeInfoCollection.Count() <= 1)
            {
                this.MaxHeight = this.GetActualMaxHeight(this.SelectedIndex - 1);
            }

            this.OptimizeInfoCollection.RemoveItems(SelectedItems);
            // The selection moves to the row before the first deleted one. For example, deleting
            // from key 5 selects index 4.
            SelectedIndex = index.Key - 1;
            Modified = true;
            RefreshRects();
        }

        /// <summary>
        /// Called when [can execute command delete all items].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandDeleteAllItems()
        {
            // Clearing is possible only while the collection has rows.
            return this.OptimizeInfoCollection.Count > 0;
        }

        /// <summary>
        /// Called when [command delete all items].
        /// </summary>
        private void OnCommandDeleteAllItems()
        {
            // The message box service is resolved from ApplicationServices here, not taken from
            // the MessageBoxService property. Without it, nothing is cleared.
            var messageBoxService = Shared.Common.Composition.ApplicationServices.GetService<IMessageBoxService>();
            if (messageBoxService == null)
            {
                return;
            }

            var result = messageBoxService.ShowMessageDialog(
            new MessageDialogInfo
            {
                Title = Phrase2String.GetString("ResetInputTitle"),
                Text = Phrase2String.GetString("ResetInputDetail"),
                Icon = MessageBoxImage.Exclamation,
                AcceptButton = Phrase2String.GetString("ButtonYes"),
                CancelButton = Phrase2String.GetString("ButtonNo"),
                DefaultResult = MessageDialogResult.Cancel
            });

            // Only Ok resets. The collection is left with a default OptimizeInfo first and an
            // empty Rect row with number 1 second, which keeps the first row that insert, delete
            // and move refuse to touch.
            if (result == MessageDialogResult.Ok)
            {
                this.OptimizeInfoCollection.Clear();
                this.OptimizeInfoCollection.Add(new OptimizeInfo());
                this.OptimizeInfoCollection.Add(new OptimizeInfo(OptimizeItemType.Rect, 0.0, 0.0, 1, "", ""));
                SelectedIndex = 0;
                Modified = true;
                RefreshRects();
            }
        }

        /// <summary>
        /// Called when [can execute command up item].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandUpItem()
        {
            // Moving up needs exactly one selected row that is neither the first nor the second
            // row, so no row is ever moved into the first position.
            return this.SelectedItems.Count == 1 
                && this.SelectedRow != this.OptimizeInfoCollection.First() 
                && (this.OptimizeInfoCollection.Count > 1 && this.SelectedRow != this.OptimizeInfoCollection[1]);
        }

        /// <summary>
        /// Called when [command up item].
        /// </summary>
        private void OnCommandUpItem()
        {
            // The row reference is kept and reassigned after Up, so the moved row stays selected.
            var selectedRow = SelectedRow;
            this.OptimizeInfoCollection.Up(SelectedRow);
            SelectedRow = selectedRow;
            Modified = true;
            RefreshRects();
        }

        /// <summary>
        /// Called when [can execute command down item].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandDownItem()
        {
            // Moving down needs exactly one selected row that is neither the first row nor the
            // last one.
            return SelectedItems.Count == 1 
                && SelectedRow != OptimizeInfoCollection.First() 
                && SelectedRow != OptimizeInfoCollection.Last();
        }

        /// <summary>
        /// Called when [command down item].
        /// </summary>
        private void OnCommandDownItem()
        {
            // The row reference is kept and reassigned after Down, so the moved row stays
            // selected.
            var selectedItem = SelectedRow;
            this.OptimizeInfoCollection.Down(SelectedRow);
            SelectedRow = selectedItem;
            Modified = true;
            RefreshRects();
        }

        /// <summary>
        /// Called when [command switch to processing].
        /// </summary>
        private void OnCommandSwitchToProcessing()
        {
            // Every exception is caught by the empty catch below, so a failure ends the command
            // without switching pages or showing a message.
            try
            {
                // Unlike saving, a positive count from either mode check stops the switch.
                if (_automaticPlanProcess && this.CheckPlanForAutomaticMode() > 0)
                {
                    return;
                }

                if (_robotFeedControler && this.CheckPlanForRobotMode() > 0)
                {
                    return;
                }

                if (_crossSawAxis1Enabled || _crossSawAxis2Enabled || _crossSawAxis3Enabled)
                {
                    if (!this.CheckValidSawAxisData())
                    {
                        if (MessageBoxService == null)
                        {
                            return;
                        }

                        // This dialog offers only an OK button and defaults to Cancel; the switch
                        // stops only when Cancel is returned.
                        var result = MessageBoxService.ShowMessageDialog(
                            new MessageDialogInfo
                            {
                                Title = Phrase2String.GetString(
                                    "ManualCuttingPlanPage",
                                    null, 
                                    null),
                                Text = Phrase2String.GetString(
                                    "SawAxisNotValidManualCuttingPlan",
                                    null, 
                                    null),
                                Icon = MessageBoxImage.Exclamation,
                                AcceptButton = Phrase2String.GetString("ButtonOK"),
                                DefaultResult = MessageDialogResult.Cancel
                            });

                        if (result == MessageDialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }

                // Without a file dialog service nothing is saved and the page does not change,
                // although no dialog is opened here.
                if (FileDialogService != null)
                {
                    if (this.Modified)
                    {
                        // With unsaved changes the plans are written to _plans.Info.FileName. If
                        // that is empty, they go to a fixed temporary file name in the folder
                        // returned by the GetPlanProcessFileOriginalFolder request.
                        var tempFolder = _plans.Info.FileName;

                        if (string.IsNullOrEmpty(tempFolder))
                        {
                            string path = SendNotificationMessageAction<string>("GetPlanProcessFileOriginalFolder");
                            tempFolder = Path.Combine(path, "temporary_Filename.may");
                        }

                        PlanProcessOptimization.SaveOptimization(_plans, tempFolder);
                        // Modified is cleared and the path announced only on this branch.
                        this.Modified = false;

                        SendNotificationMessage(
                            "SetOptimizeFilePathName",
                            tempFolder);
                    }
                    else
                    {
                        // Without changes the plans are rewritten at the full path of their
                        // current file name. Path.GetFullPath throws on an empty name, and the
                        // catch then ends the command without switching.
                        var path = Path.GetFullPath(_plans.Info.FileName);
                        PlanProcessOptimization.SaveOptimization(
                            _plans,
                            path);
                    }

                    // The processing page is told that the plans come from this page before the
                    // page change is requested.
                    SendNotificationMessage(
                            "SetFromManualCuttingPlansBool",
                        true);

                    SendNotificationMessage(
                        "SetPage",
                        "PlanProcessPage");
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Called when [command can execute switch to processing].
        /// </summary>
        /// <returns>True</returns>
        private bool CanExecuteCommandSwitchToProcessing()
        {
            // Each plan index below Totalplans is checked, and any failure disables the command;
            // zero plans leave it enabled. A head-plan-mode index requires every plan in PlanList
            // to have a non-empty Hauptplan StreifenList. Any other index requires the plan at
            // that index to have a non-empty StreifenList.
            for (var plannumberChecked = 0; plannumberChecked < this.Totalplans; plannumberChecked++)
            {
                if (this.IsHeadPlanMode[plannumberChecked])
                {
                    if (this._plans != null && this._plans.PlanList != null)
                    {
                        foreach (var plan in this._plans.PlanList)
                        {
                            if (plan.Hauptplan == null
                                || plan.Hauptplan.StreifenList == null
                                || !plan.Hauptplan.StreifenList.Any())
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (this._plans == null ||
                        this._plans.PlanList == null ||
                        this._plans.PlanList[plannumberChecked].StreifenList == null ||
                        this._plans.PlanList[plannumberChecked].StreifenList.Count == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The method that creates a context menu before it is openened.
        /// </summary>
        private void OnCommandContextMenuOpeningNew()
        {
            // The menu is rebuilt on every opening and filled only in extended mode, so it is
            // empty otherwise. Each entry passes its PlanType to CommandSelectNew and is checked
            // when it matches _selectionType.
            this.ContextMenuNewPlan.Clear();

            if (this.ExtendedMode)
            {
                var mainPlan = new MenuItemViewModel(
                    Phrase2String.GetString("MainPlan"),
                    this.CommandSelectNew,
                    PlanType.Main,
                    this._selectionType == PlanType.Main);

                this.ContextMenuNewPlan.Add(mainPlan);

                var treeHeadPlan = new MenuItemViewModel(
                    Phrase2String.GetString("CrossHeadPlan"),
                    this.CommandSelectNew,
                    PlanType.CrossHead,
                    this._selectionType == PlanType.CrossHead);

                this.ContextMenuNewPlan.Add(treeHeadPlan);

                // The along-head entry is offered only while _separatingCutVisible is set.
                if (this._separatingCutVisible)
                {
                    var insertNewItem = new MenuItemViewModel(
                        Phrase2String.GetString("AlongHeadPlan"),
                        this.CommandSelectNew,
                        PlanType.AlineHead,
                        this._selectionType == PlanType.AlineHead);

                    this.ContextMenuNewPlan.Add(insertNewItem);
                }
            }
        }

        /// <summary>
        /// The method that creates a context menu before it is openened.
        /// </summary>
        private void OnCommandContextMenuOpeningAdd()
        {
            // Builds the same entries as the new-plan menu but binds them to CommandSelectAdd. It
            // fills the same ContextMenuNewPlan collection, so both menus share one list rebuilt
            // on each opening.
            this.ContextMenuNewPlan.Clear();

            if (this.ExtendedMode)
            {
                var mainPlan = new MenuItemViewModel(
                    Phrase2String.GetString("MainPlan"),
                    this.CommandSelectAdd,
                    PlanType.Main,
                    this._selectionType == PlanType.Main);

                this.ContextMenuNewPlan.Add(mainPlan);

                var treeHeadPlan = new MenuItemViewModel(
                    Phrase2String.GetString("CrossHeadPlan"),
                    this.CommandSelectAdd,
                    PlanType.CrossHead,
                    this._selectionType == PlanType.CrossHead);

                this.ContextMenuNewPlan.Add(treeHeadPlan);

                // As in the new-plan menu, the along-head entry depends on _separatingCutVisible.
                if (this._separatingCutVisible)
                {
                    var insertNewItem = new MenuItemViewModel(
                        Phrase2String.GetString("AlongHeadPlan"),
                        this.CommandSelectAdd,
                        PlanType.AlineHead,
                        this._selectionType == PlanType.AlineHead);

                    this.ContextMenuNewPlan.Add(insertNewItem);
                }
            }
        }
    }
}
