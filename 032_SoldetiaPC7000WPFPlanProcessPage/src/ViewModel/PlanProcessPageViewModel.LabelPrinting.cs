/*
 * Turns saw cuts into component labels and exposes the plan-process page's machine, stack and
 * label settings as bindable properties. GetFinishedCuttingItems and
 * GetFinishedCuttingItemsSpecialVersion pick an ISchnitt from the current workflow plan according
 * to _printTimeType. GetPrintComponents expands that cut's IdList into one IBauteil per label,
 * decrementing the cut's counts as it goes. The PrintandUpdate methods convert those parts to
 * ComponentInfo, optionally print them and broadcast SetCuttingItemsMessage, while manual printing
 * runs through OnCommandPrintLabel and the element selection dialog. All of these share Plaene,
 * _currentPlanIndex, the AktPlanNr/AktSchnittNr cursor, ItemsPanelInfo and _printerParam.
 */
using Soldetia.PC7000.Service;
using Soldetia.PC7000.Service.Interface;
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PlanProcessModel = Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// Prints labels for the rectangle selected on the plan. With more than one id, or with
        /// none, the user picks elements in a selection dialog and each chosen element is printed
        /// as many times as its Count. With exactly one id, or no id list at all, PrintComponent is
        /// called with only the printer parameters.
        /// </summary>
        private void OnCommandPrintLabel()
        {



            PlanProcessModel.Dict idList = new PlanProcessModel.Dict();
            // ComponentInfo serves below as a scratch object: each component is copied into it
            // before a new ComponentInfo is built from it, so it must exist before any branch
            // runs.
            if (ComponentInfo == null)
            {
                ComponentInfo = new ComponentInfo();
            }
            PlanProcessModel.IRechteck rect = null;
            if (SelectedVM != null)
            {
                
                // The rectangle is looked up by the selected view model's Guid and may be null, in
                // which case idList stays the empty Dict created above.
                rect = Plaene.GetRechteck(SelectedVM.Guid);
            }
            if (SelectedVM != null && rect != null)
            {
                // The rectangle's IdList replaces the empty default; if it is null, ids below is
                // null and the single-print branch runs.
                idList = rect.IdList;
                // The texture direction is stored as localized text, and any texture other than
                // the two named ones gets the None phrase.
                switch (rect.Texture)
                {
                    case PlanProcessModel.TextureType.Horizontal:
                        ComponentInfo.TextureDirection = Phrase2String.GetString("Horizontal");
                        break;
                    case PlanProcessModel.TextureType.Vertikal:
                        ComponentInfo.TextureDirection = Phrase2String.GetString("Vertikal");
                        break;
                    default:
                        ComponentInfo.TextureDirection = Phrase2String.GetString("None");
                        break;
                }

                Guid guid = SelectedVM.Guid;
            }

            var ids = idList?.Keys;

            var elementSelectionSetupParam = new ElementSelectionSetupParam();
            // Both print paths below read _printerParam, so the copy count and test flag are set
            // before branching.
            _printerParam.Copies = 1;
            _printerParam.Test = PrintingTest;

            if (ids != null && ids.Count > 1)
            {
                var dictList = ids.ToList();

                var componentInfoColletion = new ComponentInfoCollection();

                // Each id is copied from the current plan into the scratch ComponentInfo, its
                // Count cleared, and then cloned, so every dialog entry is a separate object that
                // starts without a quantity.
                foreach (var d in dictList)
                {
                    ComponentInfo.CopyFrom(Plaene.PlanList[_currentPlanIndex].GetComponentbyId(d));
                    ComponentInfo.Count = 0;
                    componentInfoColletion.Add(new ComponentInfo(ComponentInfo, 0));
                }

                // Falls back to every entry of Plaene.Components when the id loop produced no
                // entries.
                if (!componentInfoColletion.Any())
                {
                    foreach (var part in Plaene.Components)
                    {
                        ComponentInfo.CopyFrom(Plaene.PlanList[_currentPlanIndex].GetComponentbyId(part.Key));
                        ComponentInfo.Count = 0;
                        componentInfoColletion.Add(new ComponentInfo(ComponentInfo, 0));
                    }
                }
                // Unlike the zero-id branch, these entries reach the dialog unsorted.
                elementSelectionSetupParam.Elements = componentInfoColletion;

                // Cancelling the dialog ends the command without printing anything.
                if (!ElementSelectionDialogService.OpenDialog(elementSelectionSetupParam))
                    return;

            }
            else if (ids != null && ids.Count == 0)
            {
                // With zero ids this loop adds nothing, so the fallback below always fills the
                // collection from Plaene.Components.
                var dictList = ids.ToList();

                var componentInfoColletion = new ComponentInfoCollection();

                foreach (var d in dictList)
                {
                    ComponentInfo.CopyFrom(Plaene.PlanList[_currentPlanIndex].GetComponentbyId(d));
                    ComponentInfo.Count = 0;
                    componentInfoColletion.Add(new ComponentInfo(ComponentInfo, 0));
                }

                if (!componentInfoColletion.Any())
                {
                    foreach (var part in Plaene.Components)
                    {
                        ComponentInfo.CopyFrom(Plaene.PlanList[_currentPlanIndex].GetComponentbyId(part.Key));
                        ComponentInfo.Count = 0;
                        componentInfoColletion.Add(new ComponentInfo(ComponentInfo, 0));
                    }
                }

                // These entries are sorted before being shown in the dialog.
                elementSelectionSetupParam.Elements = componentInfoColletion.Sorted();

                if (!ElementSelectionDialogService.OpenDialog(elementSelectionSetupParam))
                    return;               
            }
            else
            {
                 PrintComponent(_printerParam);
            }

            var componentInfos = new ComponentInfoCollection();
            // Elements is assigned only in the two dialog branches; when it is null the command
            // stops after the single print above.
            if (elementSelectionSetupParam.Elements == null)
                return;

            // Each element is added Count times, so an element set to 3 in the dialog yields three
            // labels and one left at 0 yields none.
            foreach (ComponentInfo c in elementSelectionSetupParam.Elements)
            {
                for (var i = 0; i < c.Count; i++)
                {
                    componentInfos.Add(c);
                }
            }
            PrintComponent(componentInfos, _printerParam, true);
        }

        private bool CanExecuteAutomaticMeasuringDone()
        {
            return true;
        }

        /// <summary>
        /// The last term requires PrintingEnabled or _multiFeedStatusEnable, and whenever it holds
        /// the second half of the middle term is false. The result therefore reduces to Printer and
        /// FileOk and one of those two flags; LabelFileName and the other enable flags do not
        /// change it.
        /// </summary>
        private bool CanExecuteCommandPrintLabel()
        {
            return Printer && FileOk &&
                   !((string.IsNullOrEmpty(LabelFileName) || !LabelToPrintEnable) &&
                     (!LabelToFileEnable && !LabelToSydevanEnable && !PrintingEnabled && !_multiFeedStatusEnable))
                   && (PrintingEnabled || _multiFeedStatusEnable);
        }
        /// <summary>
        /// For the StartSaw print time, labels the first cut holding parts in the next workflow
        /// plan (AktPlanNr + 1) and marks that cut printed. Returns null for any other print time,
        /// when the current plan is the last one, or when no cut of the next plan holds ids.
        /// </summary>
        private List<PlanProcessModel.IBauteil> GetFinishedCuttingItemsSpecialVersion()
        {
            var counter = 0;

            var result = new List<PlanProcessModel.IBauteil>();
            if (_printTimeType == PrintTime.StartSaw && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList.Count > Plaene.AktPlanNr + 1)
            {
                // counter walks the next plan's cuts to the first whose IdList has any entry. For
                // example, with cuts 0 and 1 empty and cut 2 holding ids, counter ends at 2.
                while (counter < Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr + 1].SchnittList.Count &&
                    !Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr + 1].SchnittList[counter]
                    .IdList.Any())
                    counter++;
                // Every cut of the next plan is empty, so there is nothing to label.
                if (counter >= Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr + 1].SchnittList.Count)
                    return null;

                result = GetPrintComponents(
                    Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr + 1].SchnittList[counter]);
                // This flag is what the IsPrinted test in GetFinishedCuttingItems reads.
                Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr + 1].SchnittList[counter].IsPrinted =
                    true;
                return result;
            }

            return null;
        }

        /// <summary>
        /// Chooses the cut whose parts should be labelled now, trying the cases below in order and
        /// returning the components of the first cut with a non-null IdList, or null when none
        /// applies.
        /// </summary>
        private List<PlanProcessModel.IBauteil> GetFinishedCuttingItems(bool programstart = false)
        {
            PlanProcessModel.ISchnitt schnitt;
            if (_printTimeType == PrintTime.AfterCutting)
            {
                // After cutting, LastSchnitt is tried first; if it or its IdList is null, the cut
                // at AktSchnittNr in the current workflow plan is used instead.
                schnitt = LastSchnitt;
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre GetFinishedCuttingItems]");
                if (schnitt?.IdList != null)
                {
                    return GetPrintComponents(schnitt);
                }
            }

            if (_printTimeType == PrintTime.AfterCutting)
            {
                schnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr];
                if (schnitt?.IdList != null)
                {
                    return GetPrintComponents(schnitt);
                }
            }

            // On program start the current cut itself is labelled, whereas with StartSaw otherwise
            // only the following cut is. Its IsPrinted flag is not checked on this path.
            if (programstart && _printTimeType == PrintTime.StartSaw && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count > 0)
            {
                schnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr];
                if (schnitt?.IdList != null)
                {
                    return GetPrintComponents(schnitt);
                }
            }

            // Looks one cut ahead in the current plan; this is skipped when that cut is already
            // printed or when AktSchnittNr is already the last cut.
            if (_printTimeType == PrintTime.StartSaw && Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList.Count > Plaene.AktSchnittNr + 1)
            {
                schnitt = Plaene.PlanList[_currentPlanIndex].WorkflowPlaene.PlanList[Plaene.AktPlanNr].SchnittList[Plaene.AktSchnittNr + 1];
                if (schnitt?.IdList != null && !schnitt.IsPrinted)
                {
                    return GetPrintComponents(schnitt);
                }
            }

            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post GetFinishedCuttingItems");
            return null;
        }

        /// <summary>
        /// Builds one IBauteil per label for the given cut by selecting ids from cuts.IdList,
        /// fetching each part from PlanProcessModelService, stamping the plan number and texture
        /// direction, and decrementing that id's remaining count. Returns an empty list for a null
        /// cut or IdList.
        /// </summary>
        private List<PlanProcessModel.IBauteil> GetPrintComponents(PlanProcessModel.ISchnitt cuts)
        {
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Pre GetPrintComponents");
            var itemsToPrint = new List<PlanProcessModel.IBauteil>();

            try
            {

            
            if (cuts != null && cuts.IdList != null)
            {
                if (PrintCountType == PrintCount.RemovedCount)
                {
                    var sum = cuts.IdList.Values.Sum();
                    // The default ItemsPanelInfo(1, 1) is assigned through the property, so its
                    // setter also broadcasts the panel info message.
                    if (ItemsPanelInfo == null)
                    {
                        ItemsPanelInfo = new ItemsPanelInfo(1, 1);
                    }

                    // Because max is later divided into the int value, all factors are integers
                    // and YCount / Stapel truncates. For example, XCount 4, Componentsfinished 2
                    // and YCount 3 give 24 with Stapel 1 but 8 with Stapel 2.
                    var max = ItemsPanelInfo.XCount * cuts.Componentsfinished * (ItemsPanelInfo.YCount / Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel);
                    var anz = Math.Min(sum, max);
                    // Rounds the smaller of sum and max to an even count: 5 becomes 4, 1 becomes
                    // 2, while 0 and even values stay as they are.
                    if ((anz % 2) == 1 && (anz > 1))
                    {
                        anz--;
                    }
                    else if (anz % 2 == 1)
                    {
                        anz++;
                    }

                    var clonedList = new List<int>(cuts.IdList.Keys);
                    var id = 0;
                    var ids = new List<int>();
                    // With one finished component, ids are taken in key order until their counts
                    // reach XCount * YCount * Componentsfinished. For example, with a limit of 2
                    // and counts {7:1, 8:1, 9:3}, the sum reaches 2 after id 8, so ids is [7, 8].
                    if (cuts.Componentsfinished == 1)
                    {
                        foreach (var id_value in cuts.IdList.Keys)
                        {
                            id += cuts.IdList[id_value];
                            ids.Add(id_value);
                            if (id >= ItemsPanelInfo.XCount * ItemsPanelInfo.YCount * cuts.Componentsfinished)
                                break;
                        }
                    }
                    else
                    {
                        // Otherwise ids are taken in pairs from both ends of the key list until
                        // the same limit is reached. For keys [1,2,3,4,5] this gives 1,5 then 2,4;
                        // when one key is left, First and Last are the same key, so it is added
                        // twice.
                        while (clonedList.Any())
                        {
                            if (!clonedList.Any()) break;
                            id += cuts.IdList[clonedList.First()];
                            ids.Add(clonedList.First());
                            id += cuts.IdList[clonedList.Last()];
                            ids.Add(clonedList.Last());
                            clonedList.Remove(clonedList.First());
                            if (!clonedList.Any()) break;
                            clonedList.Remove(clonedList.Last());
                            if (id >= ItemsPanelInfo.XCount * ItemsPanelInfo.YCount * cuts.Componentsfinished)
                                break;
                        }
                    }

                    var value = 0;
                    // Splits max evenly over the chosen ids, so max 8 with 3 ids gives 2 labels
                    // per id. When ids is empty, value stays 0 and no labels are made.
                    if (ids.Count > 0)
                        value = max / ids.Count();

                    foreach (var id_value in ids)
                    {
                        var counterInt = 0;
                        // The loop runs value passes per id, and at least one even when value is
                        // 0. Once an id's count is zero, continue skips the label but the pass
                        // still counts.
                        do
                        {
                            counterInt++;
                            if (cuts.IdList[id_value] == 0)
                                continue;
                            // Each label gets its own component object carrying the current plan's
                            // cutting plan number.
                            var iBauteil = PlanProcessModelService.GetComponent(id_value);
                            iBauteil.PlanId = Plaene.PlanList[_currentPlanIndex].Plattendaten.Schnittplannummer;
                            var correpondingGuid = false;
                            // Searches the current plan's strips for the first rectangle whose
                            // guid list contains one of the cut's guids and takes its texture.
                            // When none matches, Maserungsrichtung keeps what GetComponent
                            // returned.
                            foreach (Guid guid in cuts.GuidList)
                            {
                                foreach (PlanProcessModel.IStreifen streifen in Plaene.PlanList[_currentPlanIndex].StreifenList)
                                {
                                    foreach (PlanProcessModel.IRechteck rect in streifen.BauteilList)
                                    {
                                        if (!rect.guid.Contains(guid)) continue;
                                        {
                                            // Any texture other than horizontal, including none,
                                            // is labelled Vertical.
                                            iBauteil.Maserungsrichtung =
                                                rect.Texture == PlanProcessModel.TextureType.Horizontal
                                                    ? Phrase2String.GetString("Horizontal")
                                                    : Phrase2String.GetString("Vertical");
                                            correpondingGuid = true;
                                            break;
                                        }
                                    }
                                    if (correpondingGuid)
                                        break;
                                }
                                if (correpondingGuid)
                                    break;
                            }

                            itemsToPrint.Add(iBauteil);
                            // Decrementing the cut's own IdList means later calls for the same cut
                            // see only the parts not yet labelled.
                            cuts.IdList[id_value]--;
                        } while (counterInt < value);
                    }
                }
                else
                {
                    var sum = cuts.IdList.Values.Sum();
                    if (ItemsPanelInfo == null)
                    {
                        ItemsPanelInfo = new ItemsPanelInfo(1, 1);
                    }

                    // With one row of panel capacity per finished component, XCount 4, YCount 3
                    // and Componentsfinished 2 allow up to 24 labels, and value below becomes the
                    // smaller of that and the cut's total count.
                    var max = ItemsPanelInfo.XCount * ItemsPanelInfo.YCount * cuts.Componentsfinished;
                    if (PrintCountType == PrintCount.RemovedCount)
                    {
                        max = ItemsPanelInfo.XCount * cuts.Componentsfinished;
                    }

                    var value = Math.Min(sum, max);
                    if (PrintCountType == PrintCount.RemovedCount)
                    {
                        if ((value % 2) == 1 && (value > 1))
                        {
                            value--;
                        }
                        else if (value % 2 == 1)
                        {
                            value++;
                        }
                    }

                    var clonedList = new List<int>(cuts.IdList.Keys);
                    var id = 0;
                    var ids = new List<int>();
                    if (cuts.Componentsfinished == 1)
                    {
                        foreach (var id_value in cuts.IdList.Keys)
                        {
                            id += cuts.IdList[id_value];
                            ids.Add(id_value);
                            if (id >= ItemsPanelInfo.XCount * ItemsPanelInfo.YCount * cuts.Componentsfinished)
                                break;
                        }
                    }
                    else
                    {
                        while (clonedList.Any())
                        {
                            if (!clonedList.Any()) break;
                            id += cuts.IdList[clonedList.First()];
                            ids.Add(clonedList.First());
                            id += cuts.IdList[clonedList.Last()];
                            ids.Add(clonedList.Last());
                            clonedList.Remove(clonedList.First());
                            if (!clonedList.Any()) break;
                            clonedList.Remove(clonedList.Last());
                            if (id >= ItemsPanelInfo.XCount * ItemsPanelInfo.YCount * cuts.Componentsfinished)
                                break;
                        }
                    }

                    // counter is not reset between ids, so value limits the running total across
                    // the whole id list rather than per id. A zero remaining count ends the
                    // current id's loop at once.
                    var counter = 0;
                    foreach (var id_value in ids)
                    {
                        do
                        {
                            if (cuts.IdList[id_value] == 0)
                                break;
                            counter++;
                            var iBauteil = PlanProcessModelService.GetComponent(id_value);
                            iBauteil.PlanId = Plaene.PlanList[_currentPlanIndex].Plattendaten.Schnittplannummer;
                            var correpondingGuid = false;
                            foreach (Guid guid in cuts.GuidList)
                            {
                                foreach (PlanProcessModel.IStreifen streifen in Plaene.PlanList[_currentPlanIndex].StreifenList)
                                {
                                    foreach (PlanProcessModel.IRechteck rect in streifen.BauteilList)
                                    {
                                        if (!rect.guid.Contains(guid)) continue;
                                        {
                                            iBauteil.Maserungsrichtung =
                                                rect.Texture == PlanProcessModel.TextureType.Horizontal
                                                    ? Phrase2String.GetString("Horizontal")
                                                    : Phrase2String.GetString("Vertical");
                                            correpondingGuid = true;
                                            break;
                                        }
                                    }
                                    if (correpondingGuid)
                                        break;
                                }
                                if (correpondingGuid)
                                    break;
                            }

                            itemsToPrint.Add(iBauteil);
                            cuts.IdList[id_value]--;
                        } while (counter < value);
                    }
                }
            }
            } catch (Exception e)
            {
                // Any exception is logged, and the labels collected up to that point are still
                // returned.
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Error.Write("GetPrintComponents(): {0}".FormatWith(e));
            }
            Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("Post GetPrintComponents");
            foreach (var _item in itemsToPrint)
            {
                "Label of PlanID '{0}' is sent to Printer".FormatWith(_item.PlanId);
            }
            return itemsToPrint;
        }

        /// <summary>
        /// Converts the parts to ComponentInfo in the current MeasureUnit and broadcasts them as
        /// the current cutting items without printing; null or empty input does nothing.
        /// </summary>
        private void PrintandUpdateSimulatedCuttingItems(ICollection<PlanProcessModel.IBauteil> items)
        {
            if (items != null && items.Count > 0)
            {
                var componentInfoCollection = new ComponentInfoCollection();
                componentInfoCollection.ConvertFrom(items, MeasureUnit);
                _printerParam.Copies = 1;
                _printerParam.Test = PrintingTest;
                SendNotificationMessage<IEnumerable<ComponentInfo>>("SetCuttingItemsMessage", componentInfoCollection);
            }
        }

        /// <summary>
        /// Converts the parts to ComponentInfo in the current MeasureUnit, prints them when
        /// PrintingEnabled, and broadcasts them as the current cutting items.
        /// </summary>
        private void PrintandUpdateCuttingItems(ICollection<PlanProcessModel.IBauteil> items)
        {
            try {
                SendOutputMessage("Aufruf PrintandUpdateCuttingItems");


                if (items != null && items.Count > 0)
                {
                    SendOutputMessage($@"Drucke Teile ID: [{items.First().Id}]");

                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write($"Pre PrintandUpdateCuttingItems: {items.Count}");
                    var componentInfoCollection = new ComponentInfoCollection();
                    componentInfoCollection.ConvertFrom(items, MeasureUnit);
                    _printerParam.Copies = 1;
                    _printerParam.Test = PrintingTest;
                    // Only printing depends on PrintingEnabled; the cutting-items message is sent
                    // either way.
                    if (PrintingEnabled)
                    {
                        PrintComponent(componentInfoCollection, _printerParam, true);
                    }
                    SendNotificationMessage<IEnumerable<ComponentInfo>>("SetCuttingItemsMessage",componentInfoCollection);
                }
            }
            catch (Exception e)
            {
                // Failures are written at Info level and not rethrown, so a caller cannot tell
                // that printing or the broadcast failed.
                Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("PrintandUpdateCuttingItems(): {0}".FormatWith(e));
            }
        }

        /// <summary>
        /// The three saw-axis differences are stored values only and raise no change notification.
        /// </summary>
        public double SawAxisLinealDiff
        {
            get { return _sawAxisLinealDiff; }
            set { _sawAxisLinealDiff = value; }
        }

        public double SawAxis1Diff
        {
            get { return _sawAxis1Diff; }
            set { _sawAxis1Diff = value; }
        }

        public double SawAxis2Diff
        {
            get { return _sawAxis2Diff; }
            set { _sawAxis2Diff = value; }
        }

        public bool DrawingEnabledVisible
        {
            get { return _drawingEnabledVisible; }
            set { Set(() => DrawingEnabledVisible, ref _drawingEnabledVisible, value); }
        }

        public bool ChippingSimulateVisible
        {
            get { return _chippingSimulateVisible; }
            set { Set(() => ChippingSimulateVisible, ref _chippingSimulateVisible, value); }
        }

        public bool StackEnabled
        {
            get { return _stackEnabled; }
            set
            {
                Set(() => StackEnabled, ref _stackEnabled, value);
            }
        }

        public bool TensionFreeImersion
        {
            get { return _tensionFreeImersion; }
            set
            {
                Set(() => TensionFreeImersion, ref _tensionFreeImersion, value);
            }
        }

        public bool RemainderCut
        {
            get { return _remainderCut; }
            set
            {
                Set(() => RemainderCut, ref _remainderCut, value);
            }
        }

        public bool IsToolTipOpen
        {
            get { return _isToolTipOpen; }
            set
            {
                Set(() => IsToolTipOpen, ref _isToolTipOpen, value);
            }
        }

       
        /// <summary>
        /// This and the plain properties below raise change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsSawCarriageAxisEnabled
        {
            get { return _isSawCarriageAxisEnabled; }
            set
            {
                _isSawCarriageAxisEnabled = value;
                OnPropertyChanged(nameof(IsSawCarriageAxisEnabled));
            }
        }

        /// <summary>
        /// Setting the same value returns early; a change moves the clamps before bindings are
        /// notified.
        /// </summary>
        public bool LockMaterialActive
        {
            get
            {
                return _lockMaterialActive;
            }
            set
            {
                if (_lockMaterialActive.Equals(value)) return;
                _lockMaterialActive = value;
                MoveClamps();
                OnPropertyChanged(nameof(LockMaterialActive));
            }
        }

        public double MachineLength
        {
            get { return _machineLength; }
            set
            {
                _machineLength = value;
                OnPropertyChanged(nameof(MachineLength));
            }
        }

        public double TargetCuttinglength
        {
            get { return _targetCuttingLength; }
            set
            {
                _targetCuttingLength = value;
                OnPropertyChanged(nameof(TargetCuttinglength));
            }
        }

        public string LabelFileName
        {
            get { return _labelFileName; }
            set
            {
                _labelFileName = value;
                OnPropertyChanged(nameof(LabelFileName));
            }
        }

        public string RemainderLabelFileName
        {
            get { return _remainderLabelFileName; }
            set
            {
                _remainderLabelFileName = value;
                OnPropertyChanged(nameof(RemainderLabelFileName));
            }
        }

        public Brush ForegroundColorStack { get { return _foregroundColorStack; } set { _foregroundColorStack = value; OnPropertyChanged(nameof(ForegroundColorStack)); } }

        /// <summary>
        /// Assignments are ignored unless stacking is enabled or data is loading. Values above
        /// RemainingQuantity are clamped, so with 10 remaining, 15 is stored as 10.
        /// </summary>
        public int Stack
        {
            get { return _stack; }
            set
            {
                if (IsStackEnabled || _isLoading)
                {
                    if (value > RemainingQuantity)
                    {
                        _stack = RemainingQuantity;
                    }
                    else
                    {
                        _stack = value;
                    }

                    // Only a positive value outside loading reloads the plan with the clamped
                    // stack. Zero or negative values are stored but not applied.
                    if (value > 0 && !_isLoading)
                    {
                        SetStackValue(_stack);
                    }

                    OnPropertyChanged(nameof(Stack));
                }
            }
        }

        public int TargetQuantity
        {
            get { return _targetQuantity; }
            set
            {
                _targetQuantity = value;
                OnPropertyChanged(nameof(TargetQuantity));
            }
        }

        public int RemainingQuantity
        {
            get { return _remainingQuantity; }
            set
            {
                _remainingQuantity = value;
                OnPropertyChanged(nameof(RemainingQuantity));
            }
        }

        /// <summary>
        /// Stored without change notification, so bindings do not see updates.
        /// </summary>
        public int ActualComponent
        {
            get { return _actualComponent; }
            set
            {
                _actualComponent = value;
            }
        }

        /// <summary>
        /// Stacking can change only before the first cut of the first plan, and only while no feed
        /// workflow is running. This value is computed, so this code raises no notification when it
        /// changes.
        /// </summary>
        public bool IsStackEnabled
        {
            get

            {
                var b = Plaene != null && Plaene.AktSchnittNr == 0 && Plaene.AktPlanNr == 0;
                if (_feedController != null)
                {
                    b = b && !_feedController.WorkflowRunning.Value;
                }
                return b;
            }
        }

        /// <summary>
        /// Plan selection requires a loaded, non-empty plan list and, when a feed controller
        /// exists, an idle workflow.
        /// </summary>
        public bool IsPlanSelectEnabled
        {
            get
            {
                var b = Plaene != null && Plaene.PlanList != null && Plaene.PlanList.Count > 0;
                if (_feedController != null)
                {
                    b = b && !_feedController.WorkflowRunning.Value;
                }

                return b;
            }
        }

        /// <summary>
        /// Reloads the current file with a new stack count, replacing Plaene, then restarts the
        /// workflow and refreshes the plan info. Nothing is reloaded when the current plan already
        /// uses that stack count.
        /// </summary>
        private void SetStackValue(int value)
        {
            if (Plaene != null && Plaene.PlanList[_currentPlanIndex] != null)
            {
                if (Plaene.PlanList[_currentPlanIndex].Plattendaten.Stapel == value)
                    return;
                // The plan number is passed one-based, while _currentPlanIndex indexes the list from zero.
                Plaene = PlanProcessModelService.ReadData(ActualFilename, value, _currentPlanIndex + 1);
                // The workflow restart and plan refresh run only when the reload returned plans,
                // and they use the same plan index.
                if (Plaene != null)
                {
                    OnCommandBeginWorkflow();
                    GetPlanInfo(Plaene, _currentPlanIndex);
                }
            }
        }

        public string ActualFilename
        {
            get { return _actualFilename; }
            set
            {
                _actualFilename = value;
                OnPropertyChanged(nameof(ActualFilename));
            }
        }

        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        public double Length
        {
            get { return _length; }
            set
            {
                _length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        public string MaterialCode
        {
            get { return _materialCode; }
            set
            {
                _materialCode = value;
                OnPropertyChanged(nameof(MaterialCode));
            }
        }

        /// <summary>
        /// Reads and writes _unit.Text directly, so no change notification comes from here.
        /// </summary>
        public string Unit
        {
            get { return _unit.Text; }
            set { _unit.Text = value; }
        }

        public double CuttingLength
        {
            get { return _cuttingLength; }
            set
            {
                _cuttingLength = value;
                OnPropertyChanged(nameof(CuttingLength));
            }
        }

        /// <summary>
        /// Besides notifying bindings, each assignment broadcasts the panel info to listeners,
        /// including the default GetPrintComponents assigns when none is set.
        /// </summary>
        public ItemsPanelInfo ItemsPanelInfo
        {
            get { return _itemsPanelInfo; }
            set
            {
                _itemsPanelInfo = value;
                OnPropertyChanged(nameof(ItemsPanelInfo));
                SendNotificationMessage<ItemsPanelInfo>("SetCuttingItemsPanelInfoMessage", _itemsPanelInfo);
            }
        }
    }
}
