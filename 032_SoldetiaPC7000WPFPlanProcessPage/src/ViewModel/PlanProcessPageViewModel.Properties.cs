/*
 * Holds the bindable state of the plan processing page: view geometry, cutting and saw-carriage
 * status, label output switches, feed and loading workflow flags, and configured file paths. The
 * older properties store a backing field and call OnPropertyChanged, some behind an equality guard
 * and some without one. The newer ones use the MvvmLight Set helper, which assigns and raises
 * PropertyChanged only when the value differs. Several setters do more than store a value: they
 * send notification messages, move the saw carriage or the detail drawing, navigate to another
 * plan, recalculate scales, stop or start the demo timer, or re-check whether the vacuum feed can
 * proceed. Those side effects read other state of this view model, so TotalPlans,
 * AutomaticDemoMode, VacuumFeedEnable, _feedSettings and the feed controller must be set up before
 * the properties that depend on them are assigned.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.UIService.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Neodynamic.SDK.Printing;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq.Expressions;
using Soldetia.PC7000.Service;
using Soldetia.Shared.WPF.Lib.DragDrop;
using System.Windows.Controls.Primitives;
using System.Windows;
using Point = System.Windows.Point;
using TechnologyDataBaseModel = Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using PostformingDataBaseModel = Soldetia.PC7000.Service.Interface.PostformingDataBaseModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
    public partial class PlanProcessPageViewModel : PageViewModel
    {
        /// <summary>
        /// Has no equality guard. Every assignment, even of the same reference, raises
        /// PropertyChanged and sends SetCuttingInfoMessage carrying the new panel info, so
        /// receivers of that message get it again each time.
        /// </summary>
        public PanelInfo PanelInfo
        {
            get { return _panelInfo; }
            set
            {
                _panelInfo = value;
                OnPropertyChanged("PanelInfo");
                SendNotificationMessage("SetCuttingInfoMessage", _panelInfo);
            }
        }

        /// <summary>
        /// PropertyChanged is raised before the carriage move is started. The move is started only
        /// on a false-to-true change and only while IsSawCarriageAxisEnabled is false. Switching
        /// back to false just stores the value and notifies.
        /// </summary>
        public bool CuttingActive
        {
            get { return _cuttingActive; }
            set
            {
                if (_cuttingActive.Equals(value))
                {
                    return;
                }
                _cuttingActive = value;
                OnPropertyChanged("CuttingActive");
                if (_cuttingActive && !IsSawCarriageAxisEnabled)
                {
                    //Sägewagen bewegen
                    var direction = SendNotificationMessageAction<bool>("GetSawCarriageDirectionRightLeft");
                    // Direction and table height are requested through messages keyed by plain
                    // strings. Each key must match the receiver's registration character for
                    // character. Both values are fetched first because TimerMoveSawWagon takes
                    // them as arguments.
                    var tableHeight = SendNotificationMessageAction<double>("GetTableHeigth");
                    WorkFlowService.TimerMoveSawWagon(tableHeight, direction);
                }
            }
        }

        public bool WithoutBeth
        {
            get { return _withoutBeth; }
            set
            {
                if (_withoutBeth.Equals(value))
                {
                    return;
                }
                _withoutBeth = value;
                OnPropertyChanged("WithoutBeth");
            }
        }

        /// <summary>
        /// OnStartCutting runs synchronously inside the setter and before PropertyChanged, so bound
        /// views see the new value only after that call has returned. Only a false-to-true change
        /// triggers it. Assigning true again is filtered by the guard, and switching to false only
        /// notifies.
        /// </summary>
        public bool StartCuttingActive
        {
            get { return _startCuttingActive; }
            set
            {
                if (_startCuttingActive == value)
                    return;
                _startCuttingActive = value;
                if (_startCuttingActive)
                    OnStartCutting();
                OnPropertyChanged("StartCuttingActive");
            }
        }

        public bool PlateSizeCalculated
        {
            get { return _plateSizeCalculated; }
            set
            {
                if (_plateSizeCalculated == value)
                    return;
                _plateSizeCalculated = value;
                if (_plateSizeCalculated)
                {
                    // _waitForChippingFunction is true only for the span of the
                    // OnPlateSizeCalculated call. It is back to false before PropertyChanged is
                    // raised, so handlers of that event see it cleared.
                    _waitForChippingFunction = true;
                    OnPlateSizeCalculated();
                    _waitForChippingFunction = false;
                }
                OnPropertyChanged("PlateSizeCalculated");
            }
        }

        public bool ChippingActivated
        {
            get { return _chippingActivated; }
            set
            {
                if (_chippingActivated == value)
                    return;
                _chippingActivated = value;
                OnPropertyChanged("ChippingActivated");
            }
        }

        public bool PlateTooSmall
        {
            get { return _plateTooSmall; }
            set
            {
                if (_plateTooSmall == value)
                    return;
                _plateTooSmall = value;
                OnPropertyChanged("PlateTooSmall");
            }
        }

        /// <summary>
        /// Plan set handed to the feed controller when PlatesOnTable re-evaluates
        /// CanVacuumFeedProcessed.
        /// </summary>
        internal Model.Interface.PlanProcessModel.IPlaene Plaene { get; set; }



        private List<Guid> LastGuid { get; set; }
        private ISchnitt LastSchnitt { get; set; }


        /// <summary>
        /// Gibt an, ob ShowSizerButton angezeigt werden soll oder nicht.
        /// </summary>
        public bool ShowSizer
        {
            get { return _showSizer; }
            // Has no equality guard, so every assignment raises PropertyChanged even when the
            // value is unchanged.
            set
            {
                _showSizer = value;
                OnPropertyChanged("ShowSizer");
            }
        }

        /// <summary>
        /// Gibt den X Wert im Zeichenraum an.
        /// </summary>
        public double OffsetX
        {
            get { return _offsetX; }
            set
            {
                // Double.Equals treats two NaN values as equal, so a repeated NaN is filtered here
                // just like any other unchanged value. The same holds for OffsetY, ScaleX and
                // ScaleY.
                if (_offsetX.Equals(value))
                {
                    return;
                }
                _offsetX = value;
                OnPropertyChanged("OffsetX");
            }
        }

        /// <summary>
        /// Gibt den Y Wert im Zeichenraum an.
        /// </summary>
        public double OffsetY
        {
            get { return _offsetY; }
            set
            {
                if (_offsetY.Equals(value))
                {
                    return;
                }
                _offsetY = value;
                OnPropertyChanged("OffsetY");
            }
        }

        /// <summary>
        /// Gibt die X-Skalierung an.
        /// </summary>
        public double ScaleX
        {
            get { return _scaleX; }
            set
            {
                if (_scaleX.Equals(value))
                {
                    return;
                }
                _scaleX = value;
                OnPropertyChanged("ScaleX");
            }
        }

        /// <summary>
        /// Gibt die Y-Skalierung an.
        /// </summary>
        public double ScaleY
        {
            get { return _scaleY; }
            set
            {
                if (_scaleY.Equals(value))
                {
                    return;
                }
                _scaleY = value;
                OnPropertyChanged("ScaleY");
            }
        }

        /// <summary>
        /// Gibt den Zoomwert an.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                if (_zoom.Equals(value))
                {
                    return;
                }
                // The stored value is whatever _zoomRange.Bound returns, which can differ from the
                // incoming value. The guard compares the raw input with that stored result. So
                // when the bound alters the input, assigning the same input again passes the
                // guard, reruns CalculateDetailScale and raises PropertyChanged although Zoom
                // itself stays the same.
                _zoom = _zoomRange.Bound(value);
                // CalculateDetailScale runs before PropertyChanged, so handlers of the Zoom
                // notification see whatever state it has updated.
                CalculateDetailScale();
                OnPropertyChanged("Zoom");
            }
        }

        /// <summary>
        /// Gibt den verschiebunsvertikal an.
        /// </summary>
        public double VerticalOffset
        {
            get { return _verticalOffset; }
            set
            {
                // VerticalOffset, HorizontalOffset and the overview and vacuum offsets below have
                // no equality guard, so each assignment notifies, including a repeated scroll
                // position.
                _verticalOffset = value;
                OnPropertyChanged("VerticalOffset");
            }
        }

        /// <summary>
        /// Gibt die verschiebunsHorizontal an.
        /// </summary>
        public double HorizontalOffset
        {
            get { return _horizontalOffset; }
            set
            {
                _horizontalOffset = value;
                OnPropertyChanged("HorizontalOffset");
            }
        }

        /// <summary>
        /// Gibt den Zoomwert der Übersicht an.
        /// </summary>
        public double ZoomOverview
        {
            get { return _zoomOverview; }
            set
            {
                if (_zoomOverview.Equals(value))
                {
                    return;
                }
                // Uses the same _zoomRange as Zoom, so both zoom levels share one allowed range.
                // CalculateScale(false) runs before the notification, and the same
                // raw-versus-stored comparison as in Zoom applies.
                _zoomOverview = _zoomRange.Bound(value);
                CalculateScale(false);
                OnPropertyChanged("ZoomOverview");
            }
        }

        /// <summary>
        /// Gibt die Vertikale Position des Bildrandes in der Übersicht an.
        /// </summary>
        public double VerticalOffsetOverview
        {
            get { return _verticalOffsetOverview; }
            set
            {
                _verticalOffsetOverview = value;
                OnPropertyChanged("VerticalOffsetOverview");
            }
        }

        /// <summary>
        /// Gibt die Horizontale Position des Bildrandes in der Übersicht an.
        /// </summary>
        public double HorizontalOffsetOverview
        {
            get { return _horizontalOffsetOverview; }
            set
            {
                _horizontalOffsetOverview = value;
                OnPropertyChanged("HorizontalOffsetOverview");
            }
        }

        /// <summary>
        /// Gibt die Vertikale Position des Bildrandes in der Vakuumansicht an.
        /// </summary>
        public double VerticalOffsetVacuum
        {
            get { return _verticalOffsetVacuum; }
            set
            {
                _verticalOffsetVacuum = value;
                OnPropertyChanged("VerticalOffsetVacuum");
            }
        }

        /// <summary>
        /// Gibt die Horizontale Position des Bildrandes in der Vakuumansicht an.
        /// </summary>
        public double HorizontalOffsetVacuum
        {
            get { return _horizontalOffsetVacuum; }
            set
            {
                _horizontalOffsetVacuum = value;
                OnPropertyChanged("HorizontalOffsetVacuum");
            }
        }

        /// <summary>
        /// Gibt den Status der letzten Zerlegung an.
        /// </summary>
        public bool CuttingFinished
        {
            get { return _cuttingFinished; }
            set
            {
                if (_cuttingFinished.Equals(value))
                {
                    return;
                }
                _cuttingFinished = value;
                OnPropertyChanged("CuttingFinished");
            }
        }

        /// <summary>
        /// Takes the carriage position and redraws the wagon only once the position has moved at
        /// least 1 from the last drawn position. Unlike most properties here, it never raises
        /// PropertyChanged.
        /// </summary>
        public double SawCarriageAxis
        {
            get { return _sawCarriageAxis; }
            set
            {
                if (_sawCarriageAxis.Equals(value))
                {
                    return;
                }
                _sawCarriageAxis = value;
                // The comparison is against _oldSawCarriageAxis, the position that last triggered
                // a move, not against the previous value, so small steps add up. From a reference
                // of 100, the values 100.4 and 100.8 do nothing, while 101.2 triggers a move and
                // becomes the new reference.
                if (Math.Abs(_oldSawCarriageAxis - SawCarriageAxis) >= 1)
                {
                    // MvvmLight's CheckBeginInvokeOnUI runs MoveSawCarriageWagon at once when
                    // already on the UI thread and otherwise queues it on the dispatcher, so this
                    // setter may be called from another thread. The reference position on the next
                    // line is updated immediately, before a queued move has run.
                    DispatcherHelper.CheckBeginInvokeOnUI(MoveSawCarriageWagon);
                    _oldSawCarriageAxis = SawCarriageAxis;
                }
            }
        }

        public double CurrentValue
        {
            get { return _currentValue; }
            set
            {
                if (_currentValue.Equals(value))
                {
                    return;
                }
                _currentValue = value;
                // offsetMove is old minus new, so it is positive when the value drops. From a
                // reference of 50, setting 47 gives 3 and calls MoveDetailComponents(3). Setting
                // 49.5 gives 0.5, and nothing moves until the difference from the reference
                // reaches 1.
                var offsetMove = _oldCurrentValue - CurrentValue;
                if (Math.Abs(offsetMove) >= 1)
                {
                    // Unlike SawCarriageAxis, the move runs on the calling thread. PropertyChanged
                    // is raised whether or not a move happened.
                    MoveDetailComponents(offsetMove);
                    _oldCurrentValue = CurrentValue;
                }
                OnPropertyChanged("CurrentValue");
            }
        }

        public bool Connected
        {
            get { return _connected; }
            set
            {
                if (_connected.Equals(value))
                {
                    return;
                }
                _connected = value;
                OnPropertyChanged("Connected");
            }
        }

        public ComponentInfo ComponentInfo
        {
            get { return _componentInfo; }
            set
            {
                // ComponentInfo, ComponentInfoCol and both thermal label properties assign without
                // an equality check, so each assignment notifies even when the same reference is
                // assigned again.
                _componentInfo = value;
                OnPropertyChanged("ComponentInfo");
            }
        }

        public ComponentInfoCollection ComponentInfoCol
        {
            get { return _componentInfoCollection; }
            set
            {
                _componentInfoCollection = value;
                OnPropertyChanged("ComponentInfoCol");
            }
        }

        public ThermalLabel RemainderThermalLabel
        {
            get { return _remainderThermalLabel; }
            set
            {
                _remainderThermalLabel = value;
                OnPropertyChanged("RemainderThermalLabel");
            }
        }

        public ThermalLabel ThermalLabel
        {
            get { return _thermalLabel; }
            set
            {
                _thermalLabel = value;
                OnPropertyChanged("ThermalLabel");
            }
        }

        public bool PrintEnable
        {
            // Has no backing field of its own: it is true as soon as at least one of the printer,
            // file or Sydevan outputs is enabled. Each of the three Label setters below names only
            // its own property in OnPropertyChanged.
            get { return _labelToPrintEnable || _labelToFileEnable || _labelToSydevanEnable; }
        }
        public bool SelectLabelEnable
        {
            // Requires the printer output on and file output off. Print on with file on gives
            // false, and print on with file off gives true. The Sydevan switch plays no part.
            get { return _labelToPrintEnable && !_labelToFileEnable; }
        }

        public bool LabelToPrintEnable
        {
            get { return _labelToPrintEnable; }
            set
            {
                _labelToPrintEnable = value;
                OnPropertyChanged("LabelToPrintEnable");
            }
        }

        public bool LabelToFileEnable
        {
            get { return _labelToFileEnable; }
            set
            {
                _labelToFileEnable = value;
                OnPropertyChanged("LabelToFileEnable");
            }
        }
        public bool LabelToSydevanEnable
        {
            get { return _labelToSydevanEnable; }
            set
            {
                _labelToSydevanEnable = value;
                OnPropertyChanged("LabelToSydevanEnable");
            }
        }

        public bool Printer
        {
            get { return _printer; }
            set
            {
                _printer = value;
                OnPropertyChanged("Printer");
            }
        }

        public bool PrintingTest
        {
            get { return _printingTest; }
            set
            {
                _printingTest = value;
                OnPropertyChanged("PrintingTest");
            }
        }

        public bool PrintingEnabled
        {
            // Reports true whenever _multiFeedStatusEnable is set, regardless of the stored flag.
            get { return _printingEnabled || _multiFeedStatusEnable; }
            set
            {
                // While multi-feed is active every assignment is forced to true, so setting false
                // stores true in both _printingEnabled and Printer. Without multi-feed the value
                // is copied to Printer as given.
                if (_multiFeedStatusEnable)
                    value = true;
                Printer = value;
                _printingEnabled = value;
                OnPropertyChanged("PrintingEnabled");
            }
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }

        public bool DemoMode
        {
            get { return _demoMode; }
            set
            {
                _demoMode = value;
                // Leaving demo mode also switches AutomaticDemoMode off. Entering demo mode leaves
                // AutomaticDemoMode unchanged.
                if (!value)
                    AutomaticDemoMode = false;
                OnPropertyChanged("DemoMode");
            }
        }

        public double LateralPresserMaximum
        {
            get { return _lateralPresserMaximum; }
            set
            {
                _lateralPresserMaximum = value;
                OnPropertyChanged("LateralPresserMaximum");
            }
        }

        public double ScoringDepth
        {
            get { return _scoringDepth; }
            set
            {
                _scoringDepth = value;
                OnPropertyChanged("ScoringDepth");
            }
        }

        public bool CuttingHeightEnable
        {
            get { return _cuttingHeightEnable; }
            set
            {
                _cuttingHeightEnable = value;
                OnPropertyChanged("CuttingHeightEnable");
            }
        }

        public double SawbladeOverhang
        {
            get { return _sawbladeOverhang; }
            set
            {
                _sawbladeOverhang = value;
                OnPropertyChanged("SawbladeOverhang");
            }
        }

        public double SawbladeDiameter
        {
            get { return _sawbladeDiameter; }
            set
            {
                _sawbladeDiameter = value;
                OnPropertyChanged("SawbladeDiameter");
            }
        }

        /// <summary>
        /// Plannummer zu verschschnittender Plan
        /// </summary>
        public int Plannumber
        {
            get { return _plannumber; }
            set
            {
                // Accepts only 1 through TotalPlans and ignores the current number, so TotalPlans
                // must be assigned first. With TotalPlans 5, the values 0 and 6 are dropped and 3
                // is stored. While TotalPlans is still 0, every value is dropped.
                if (value > TotalPlans || value <= 0 || value == _plannumber)
                    return;
                _plannumber = value;
                // While _isLoading is set, the number is only stored and announced. Otherwise
                // GoToPlan(value, false) runs before PropertyChanged is raised.
                if (!_isLoading)
                    GoToPlan(value, false);
                OnPropertyChanged("Plannumber");
            }
        }

        public int TotalPlans
        {
            get { return _totalPlans; }
            set
            {
                // Changing the total does not re-check or clamp a Plannumber that is already
                // stored.
                _totalPlans = value;
                OnPropertyChanged("TotalPlans");
            }
        }

        public string PlanWorkflowInfo
        {
            get { return _planWorkflowInfo; }
            set
            {
                _planWorkflowInfo = value;
                OnPropertyChanged("PlanWorkflowInfo");
            }
        }

        public bool OnMovingSlider
        {
            get { return _onMovingSlider; }
            set
            {
                _onMovingSlider = value;
                // _timer is stopped while the slider is being moved. On release the timer restarts
                // only if AutomaticDemoMode is on; otherwise it stays stopped.
                if (value)
                    _timer.Stop();
                else
                {
                    if (AutomaticDemoMode)
                        _timer.Start();
                }
                OnPropertyChanged("OnMovingSlider");
            }
        }

        public bool OnMovingSawCarriageWagon
        {
            get { return _onMovingSawCarriageWagon; }
            set
            {
                _onMovingSawCarriageWagon = value;
                OnPropertyChanged("OnMovingSawCarriageWagon");
            }
        }

        public bool AutomaticDemoMode
        {
            get { return _automaticDemoMode; }
            set
            {
                _automaticDemoMode = value;
                OnPropertyChanged("AutomaticDemoMode");
            }
        }

        public bool UseTechDataActive
        {
            get { return _useTechDataActive; }
            set
            {
                // Set raises PropertyChanged only on a real change, but the message and
                // SetPageHeader run on every assignment. Reassigning the same value therefore
                // resends SetTechDataSelection and calls SetPageHeader again.
                Set(() => UseTechDataActive, ref _useTechDataActive, value);
                SendNotificationMessage("SetTechDataSelection", value);
                SetPageHeader();
            }
        }

        public bool TechDataEnable
        {
            get { return _techDataEnable; }
            // Set compares old and new with the default equality comparer, assigns the field and
            // raises PropertyChanged under the name taken from the lambda. When the values are
            // equal it returns without notifying; this applies to every Set-based property below.
            set { Set(() => TechDataEnable, ref _techDataEnable, value); }
        }

        public bool OptimizationEnable
        {
            get { return _optimizationEnable; }
            set { Set(() => OptimizationEnable, ref _optimizationEnable, value); }
        }

        public bool VacuumEditIsReadOnly
        {
            get { return _vacuumEditIsReadOnly; }
            set { Set(() => VacuumEditIsReadOnly, ref _vacuumEditIsReadOnly, value); }
        }

        public bool CanVacuumFeedProcessed
        {
            get { return _canVacuumFeedProcessed; }
            set { Set(() => CanVacuumFeedProcessed, ref _canVacuumFeedProcessed, value); }
        }

        /// <summary>
        /// Enthält TechData für ContextMenü
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ContextMenuTechDatas
        {
            get { return _contextMenuTechDatas; }
            // For collections Set compares references. Replacing the collection with a new
            // instance notifies, while changes inside the existing instance are reported only by
            // the ObservableCollection itself.
            set { Set(() => ContextMenuTechDatas, ref _contextMenuTechDatas, value); }
        }

        /// <summary>
        /// Materialien aus technologieDSB
        /// </summary>
        public ObservableCollection<TechnologyDataBaseModel.Material> Materials
        {
            get { return _materials; }
            set { Set(() => Materials, ref _materials, value); }
        }

        /// <summary>
        /// Configurationen für Technologiedatenbank zugriff
        /// </summary>
        public TechDataConfigs TechDataConfigs
        {
            // Exposes the stored configuration with no setter or change notification.
            // PostProcessConfigs and the three layout settings below work the same way.
            get { return _techDataConfigs; }
        }

        /// <summary>
        /// Configurationen für Zielverzeichnis bei Nacharbeit
        /// </summary>
        public PostProcessConfigs PostProcessConfigs
        {
            get { return _postProcessConfigs; }
        }

        /// <summary>
        /// Einstellungen Layout für Übersicht Fenster
        /// </summary>
        public LayoutSettings PlanProcessOverviewLayout
        {
            get { return _planProcessOverviewLayout; }
        }

        /// <summary>
        /// Einstellungen Layout für Detail Fenster
        /// </summary>
        public LayoutSettings PlanProcessDetailLayout
        {
            get { return _planProcessDetailLayout; }
        }

        /// <summary>
        /// Einstellungen Layout für Vakuum Fenster
        /// </summary>
        public LayoutSettings PlanProcessVacuumLayout
        {
            get { return _planProcessVacuumLayout; }
        }

        /// <summary>
        /// File ok wurde bereits geprüft
        /// </summary>
        public bool FileOk
        {
            get { return _fileOk; }
            set { Set(() => FileOk, ref _fileOk, value); }
        }

        /// <summary>
        /// Count of plates on table in vacuum feed workflow
        /// </summary>
        public int PlatesOnTable
        {
            get { return _platesOnTable; }
            set
            {
                Set(() => PlatesOnTable, ref _platesOnTable, value);
                // After storing, vacuum feed availability is re-checked only when a feed
                // controller exists, the vacuum feed workflow is selected and that workflow is not
                // running. During a run, CanVacuumFeedProcessed keeps its last value. The check
                // sits outside Set's change test, so it runs even when the count is unchanged.
                if (_feedController != null && UseVacuumFeed && !_feedController.WorkflowRunning.Value)
                {
                    // The inputs are the plan set, the current plan index, _planjumping and the
                    // plate count just stored.
                    CanVacuumFeedProcessed = _feedController.CanVacuumFeedProcessed(Plaene, _currentPlanIndex, _planjumping, PlatesOnTable);
                }
            }
        }

        /// <summary>
        /// Value of PlatesOnPallet in feed controller stack settings
        /// </summary>
        public int PlatesOnPallet
        {
            get { return _platesOnPallet; }
            set
            {
                // While the vacuum feed controls are disabled, the assignment is discarded
                // completely: it is neither stored nor announced, and the old value remains.
                if (!VacuumFeedEnable) return;
                _platesOnPallet = value;
                // The value is copied into _feedSettings, which must already be assigned, and is
                // pushed through SetFeedStackValue before PropertyChanged. There is no equality
                // guard, so each assignment repeats both steps.
                _feedSettings.PlatesOnPallet = value;
                SetFeedStackValue(value);
                OnPropertyChanged("PlatesOnPallet");
            }
        }

        public bool VacuumFeedStatusEnable
        {
            get { return _vacuumFeedStatusEnable; }
            set { Set(() => VacuumFeedStatusEnable, ref _vacuumFeedStatusEnable, value); }
        }

        public bool RobotFeedStatusEnable
        {
            get { return _robotFeedStatusEnable; }
            set { Set(() => RobotFeedStatusEnable, ref _robotFeedStatusEnable, value); }
        }

        public bool LiftingTableStatusEnable
        {
            get { return _liftingTableStatusEnable; }
            set { Set(() => LiftingTableStatusEnable, ref _liftingTableStatusEnable, value); }
        }

        public bool WarehouseStatusEnable
        {
            get { return _warehouseStatusEnable; }
            set { Set(() => WarehouseStatusEnable, ref _warehouseStatusEnable, value); }
        }

        public bool MultiFeedStatusEnable
        {
            get { return _multiFeedStatusEnable; }
            // PrintingEnabled reads this flag in its getter and forces its own setter to true
            // while the flag is set.
            set { Set(() => MultiFeedStatusEnable, ref _multiFeedStatusEnable, value); }
        }

        /// <summary>
        /// VacuumFeed controls are enabled
        /// </summary>
        public bool VacuumFeedEnable
        {
            get { return _vacuumFeedEnable; }
            set { Set(() => VacuumFeedEnable, ref _vacuumFeedEnable, value); }
        }

        /// <summary>
        /// Use vacuum feed workflow
        /// </summary>
        public bool UseVacuumFeed
        {
            get { return _useVacuumFeed; }
            set { Set(() => UseVacuumFeed, ref _useVacuumFeed, value); }
        }

        /// <summary>
        /// Use robot feed workflow
        /// </summary>
        public bool UseRobotFeed
        {
            get { return _useRobotFeed; }
            set { Set(() => UseRobotFeed, ref _useRobotFeed, value); }
        }

        /// <summary>
        /// Use lifetable
        /// </summary>
        public bool UseLiftingTable
        {
            get { return _useLiftingTable; }
            set { Set(() => UseLiftingTable, ref _useLiftingTable, value); }
        }

        /// <summary>
        /// Use multi feed stack
        /// </summary>
        public bool UseMultiFeed
        {
            get { return _useMultiFeed; }
            set { Set(() => UseMultiFeed, ref _useMultiFeed, value); }
        }

        /// <summary>
        /// Use warehouse
        /// </summary>
        public bool UseWarehouse
        {
            get { return _useWarehouse; }
            set { Set(() => UseWarehouse, ref _useWarehouse, value); }
        }

        public bool WarehouseFeedEnable
        {
            get { return _warehouseFeedEnable; }
            set { Set(() => WarehouseFeedEnable, ref _warehouseFeedEnable, value); }
        }

        /// <summary>
        /// Stack selection list
        /// </summary>
        public short LoadingStackList
        {
            get { return _loadingStackList; }
            set { Set(() => LoadingStackList, ref _loadingStackList, value); }
        }

        public bool LoadingStackBuild
        {
            get { return _loadingStackBuild; }
            set { Set(() => LoadingStackBuild, ref _loadingStackBuild, value); }
        }

        public bool LoadingAutomaticMode
        {
            get { return _loadingAutomaticMode; }
            set { Set(() => LoadingAutomaticMode, ref _loadingAutomaticMode, value); }
        }

        public short LoadingCountOfSpacesWithTable
        {
            get { return _loadingCountOfSpacesWithTable; }
            set { Set(() => LoadingCountOfSpacesWithTable, ref _loadingCountOfSpacesWithTable, value); }
        }

        public short LoadingMaxBoardWidth
        {
            get { return _loadingMaxBoardWidth; }
            set { Set(() => LoadingMaxBoardWidth, ref _loadingMaxBoardWidth, value); }
        }

        /// <summary>
        /// Automatic plan process is working 
        /// </summary>
        public bool AutomaticPlanProcess
        {
            get { return _automaticPlanProcess; }
            set { Set(() => AutomaticPlanProcess, ref _automaticPlanProcess, value); }
        }

        /// <summary>
        /// Count of places in vacuum feed workflow
        /// </summary>
        public int VacuumFeedPlaceCount
        {
            get { return _vacuumFeedPlaceCount; }
            set { Set(() => VacuumFeedPlaceCount, ref _vacuumFeedPlaceCount, value); }
        }

        public FeedSettings FeedSettings
        {
            get { return _feedSettings; }
            set { Set(() => FeedSettings, ref _feedSettings, value); }
        }

        public FeedDataSettings FeedDataSettings
        {
            get { return _feedDataSettings; }
            set { Set(() => FeedDataSettings, ref _feedDataSettings, value); }
        }

        /// <summary>
        /// Actual type of feed workflow
        /// </summary>
        public FeedWorkflowType FeedWorkflowType
        {
            get { return _feedWorkflowType; }
            set { Set(() => FeedWorkflowType, ref _feedWorkflowType, value); }
        }

        /// <summary>
        /// State is true when plate on table no longer touches the stack
        /// </summary>
        public bool LoadingPlatePutDown
        {
            get { return _loadingPlatePutDown; }
            set { Set(() => LoadingPlatePutDown, ref _loadingPlatePutDown, value); }
        }

        /// <summary>
        /// State is true when new plate is on table
        /// </summary>
        public bool LoadingIsLoaded
        {
            get { return _loadingIsLoaded; }
            set { Set(() => LoadingIsLoaded, ref _loadingIsLoaded, value); }
        }

        /// <summary>
        /// Unloading unloaded plate is lying on stack
        /// </summary>
        public bool LoadingUnloadedIsEmpty
        {
            get { return _loadingUnloadedIsEmpty; }
            set { Set(() => LoadingUnloadedIsEmpty, ref _loadingUnloadedIsEmpty, value); }
        }

        /// <summary>
        /// State is true when unloaded plate finished unloading to stack
        /// </summary>
        public bool LoadingUnloadedPlatePutDown
        {
            get { return _loadingUnloadedPlatePutDown; }
            set { Set(() => LoadingUnloadedPlatePutDown, ref _loadingUnloadedPlatePutDown, value); }
        }

        /// <summary>
        /// Working path for work plan generated by Esitor
        /// </summary>
        public string PlanProcessFileWorkingPath
        {
            get { return _planProcessFileWorkingPath; }
            set { Set(() => PlanProcessFileWorkingPath, ref _planProcessFileWorkingPath, value); }
        }

        /// <summary>
        /// Finish path for work plan generated by Esitor
        /// </summary>
        public string PlanProcessFileFinishPath
        {
            get { return _planProcessFileFinishPath; }
            set { Set(() => PlanProcessFileFinishPath, ref _planProcessFileFinishPath, value); }
        }

        /// <summary>
        /// Transfer path to transfer plans to other machines
        /// </summary>
        public string PlanProcessFileTransferPath
        {
            get { return _planProcessFileTransferPath; }
            set { Set(() => PlanProcessFileTransferPath, ref _planProcessFileTransferPath, value); }
        }

        /// <summary>
        /// Scanner path
        /// </summary>
        public string PlanProcessFileScannerPath
        {
            get { return _planProcessFileScannerPath; }
            set { Set(() => PlanProcessFileScannerPath, ref _planProcessFileScannerPath, value); }
        }

        /// <summary>
        /// Warehouse path to save work plans
        /// </summary>
        public string PlanProcessFileWarehousePath
        {
            get { return _planProcessFileWarehousePath; }
            set { Set(() => PlanProcessFileWarehousePath, ref _planProcessFileWarehousePath, value); }
        }

        /// <summary>
        /// Warehouse naming option
        /// </summary>
        public string PlanProcessFileWarehouseFilename
        {
            get { return _planProcessFileWarehouseFilename; }
            set { Set(() => PlanProcessFileWarehouseFilename, ref _planProcessFileWarehouseFilename, value); }
        }

        /// <summary>
        /// The plan process is closed
        /// </summary>
        public bool CloseWindow
        {
            get { return _closeWindow; }
            set { Set(() => CloseWindow, ref _closeWindow, value); }
        }

        /// <summary>
        /// Einsicht in Variable
        /// </summary>
        public bool EnableReadDeletionTransferPlanProcessItem
        {
            get
            {
                // If the reader lock cannot be taken, this default of true is what the getter
                // returns, not the stored flag.
                bool result = true;

                try
                {
                    // ReaderWriterLock waits up to 10 ms here and signals a timeout by throwing
                    // ApplicationException. The catch below turns that into a log entry holding
                    // the default result.
                    _rwl.AcquireReaderLock(10);
                    // The inner try is entered only after the lock was acquired, so the finally
                    // releases only a lock that is actually held.
                    try
                    {
                        result = _enableReadDeletionTransferPlanProcessItem;
                    }
                    finally
                    {
                        _rwl.ReleaseReaderLock(); // Ensure that the lock is released.
                    }
                }
                catch (ApplicationException)
                {
                    // The reader lock request timed out.
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("EnableReadDeletionTransferPlanProcessItem ReaderLock timeout 10 ms reached: [{0}]".FormatWith(result));
                }
                return result;
            }
            set
            {
                try
                {
                    // The writer waits up to 100 ms. On timeout the new value is dropped, the
                    // previous one stays in effect, and the rejected value is logged. No
                    // PropertyChanged is raised in either case.
                    _rwl.AcquireWriterLock(100);
                    try
                    {
                        _enableReadDeletionTransferPlanProcessItem = value;
                    }
                    finally
                    {
                        _rwl.ReleaseWriterLock(); // Ensure that the lock is released.
                    }
                }
                catch (ApplicationException)
                {
                    // The writer lock request timed out.
                    Loggers.GetLoggerFor(typeof(PlanProcessPageViewModel)).Info.Write("EnableReadDeletionTransferPlanProcessItem WriterLock timeout 100 ms reached: [{0}]".FormatWith(value));
                }
            }
        }

        public bool UsePostformingDataActive
        {
            get { return _usePostformingDataActive; }
            set
            {
                // Same pattern as UseTechDataActive: notification only on change, but
                // SetPostformingDataSelection and SetPageHeader run on every assignment.
                Set(() => UsePostformingDataActive, ref _usePostformingDataActive, value);
                SendNotificationMessage("SetPostformingDataSelection", value);
                SetPageHeader();
            }
        }
        public bool PostformingEnable
        {
            get { return _postformingEnable; }
            set { Set(() => PostformingEnable, ref _postformingEnable, value); }
        }

        /// <summary>
        /// Enthält Postformings für ContextMenü
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ContextMenuPostforming
        {
            get { return _contextMenuPostforming; }
            set { Set(() => ContextMenuPostforming, ref _contextMenuPostforming, value); }
        }

        /// <summary>
        /// Postformings aus der Postforming-Datenbank
        /// </summary>
        public PostformingDataBaseModel.Postformings Postformings
        {
            get { return _postformings; }
            set { Set(() => Postformings, ref _postformings, value); }
        }


        public bool ScannerEnable
        {
            get { return _scannerEnable; }
            set { Set(() => ScannerEnable, ref _scannerEnable, value); }
        }

        /// <summary>
        /// Number of printing repeats
        /// </summary>
        public PrintCount PrintCountType
        {
            get { return _printCountType; }
            set { Set(() => PrintCountType, ref _printCountType, value); }
        }

        /// <summary>
        /// Plan can drawing
        /// </summary>
        public bool DrawingEnabled
        {
            get { return _drawingEnabled; }
            set { Set(() => DrawingEnabled, ref _drawingEnabled, value); }
        }

        /// <summary>
        /// Plan can stack places edit
        /// </summary>
        public bool StackingPlacesEditEnabled
        {
            get { return _stackingPlacesEditEnabled; }
            set { Set(() => StackingPlacesEditEnabled, ref _stackingPlacesEditEnabled, value); }
        }

        /// <summary>
        /// Stacking place
        /// </summary>
        public ControlViewModel<int>[] StackingPlaces
        {
            get { return _stackingPlaces; }
            // Set compares array references, so changing an element in place does not notify here.
            // Only assigning a different array does.
            set { Set(() => StackingPlaces, ref _stackingPlaces, value); }
        }

        /// <summary>
        /// Plate is loading to front
        /// </summary>
        public bool FrontLoading
        {
            get { return _frontLoading; }
            set { Set(() => FrontLoading, ref _frontLoading, value); }
        }

        /// <summary>
        /// Indicates if a plate was pushed through the saw or not
        /// </summary>
        public bool PlatePushedThrough
        {
            get { return _platePushedThrough; }
            set { Set(() => PlatePushedThrough, ref _platePushedThrough, value); }
        }
    }
}
