/*
 * Keeps settings as bindable properties and passes each change on to the rest of the program
 * through the MVVM Light default messenger. Nearly all setters run the same steps: drop a value
 * equal to the stored one, store it, raise a property-change notification through the base view
 * model, then, unless the shared _isLoading flag is set, send a message whose notification text
 * names the setting. That flag lets a caller assign loaded values in bulk, so bound views refresh
 * while no messages go out. The unit properties differ: three of them skip the equality check and
 * cascade into one another, and CultureName also switches the active localization culture.
 */
using System.Windows;
using System.Windows.Controls;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using Soldetia.Shared.WPF.ViewModel.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Interfaces;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.ViewModel;
using System.Windows.Threading;
using System;

namespace Soldetia.Shared.WPF.ViewModel
{
   /// <summary>
   /// Receivers tell the settings apart only by the notification text of each message, so those
   /// strings are the contract with the rest of the program. Several differ from the property name,
   /// such as SetIpPort for Port, SetCurrentCultureName for CultureName, SetMeasureUnit for
   /// CurrentMeasureUnitType and SetRemainderLabelFilePathName for
   /// LabelPrinterRemainderFilePathName, so renaming a property must leave its key untouched.
   /// Messenger.Default.Send delivers synchronously, so every receiver runs inside the setter, on
   /// the thread that assigned the property, before the setter returns.
   /// </summary>
   public class SettingsPropertiesViewModel : BaseViewModel
   {
      #region Private-Member

      /// <summary>
      /// Mute switch shared by all setters below. While it is true, fields and change notifications
      /// still update but no messenger message is sent. Nothing in this class changes it. Because
      /// it is protected, a derived class can set it before assigning loaded values and clear it
      /// afterwards; without that, a load would send one message for every setting that changed.
      /// </summary>
      protected bool _isLoading;
      protected SettingsFileHandler _settingsFile;
      protected SettingsFileHandlerNew _settingsFileNew;

      /// <summary>
      /// Each backing field below is meant to be written only through its property. Writing a field
      /// directly skips both the change notification and the messenger broadcast, so bound views
      /// and receivers would keep the old value.
      /// </summary>
      string _backupPath;
      string _ipAddress;
      int _port;
      /// <summary>
      /// The settings objects are created at construction. The first assignment through each setter
      /// therefore calls Equals on a fresh default instance rather than on a value nobody set.
      /// </summary>
      ConnectionSettings _connectionSettings = new ConnectionSettings();
      MaintenanceSettings _maintenanceSettings = new MaintenanceSettings();
      int _listTypeSelectIndex;
      int _showErrorMsgType;
      /// <summary>
      /// The three layout fields get no initializer and are compared with == rather than Equals.
      /// Whatever the == operator for LayoutSettings decides therefore governs whether a change is
      /// broadcast.
      /// </summary>
      LayoutSettings _planProcessDetailLayout;
      LayoutSettings _planProcessVacuumLayout;
      LayoutSettings _planProcessOverviewLayout;
      string _cultureName;
      double _sawbladeWidth;
      double _sawbladeOverhang;
      double _sawbladeDiameter;
      double _sawbladeHeight;
      double _gaugeCorrection;
      double _liftingTableCalibrateMass;
      double _liftingTablePreStopPoint;
      double _trimMeasure;
      double _zeroPointOffset;
      double _lowerCriticalMass;
      double _upperCriticalMass;
      bool _chippingEnabled;
      bool _tensionfreeType;
      double _edgeForTensionfreeImersion;

      double _minimumWidthForAutoTurnTable;
      double _wasteFlapWidth;
      double _destackingConveyorWidth;
      bool _wasteShreddingActive;
      double _maxRestTensionfree;
      bool _cuttingHeightController;
      bool _unitIsMillimeter;
      /// <summary>
      /// The unit type and the unit object are kept in step only by the CurrentMeasureUnitType
      /// setter. Until that setter or UnitIsMillimeter has run once, _currentMeasureUnit holds no
      /// value looked up from the table.
      /// </summary>
      MeasureUnitType _currentMeasureUnitType;
      MeasureUnit _currentMeasureUnit;
      /// <summary>
      /// Lookup table indexed by MeasureUnitType. CurrentMeasureUnitType reads from it on every
      /// assignment, so it needs an entry for every unit type that can be assigned. Whatever the
      /// indexer returns is handed straight to CurrentMeasureUnit.
      /// </summary>
      MeasureUnits _measureUnits = new MeasureUnits();
      bool _cutPlansSetZeroPoint;
      bool _cutPlansRemainingPieceBack;
      double _numberPlatesSideBySide;
      double _numberPlatesOverEachOther;
      bool _notConfirm;
      bool _printerEnable;
      bool _optimizerEnable;
      bool _orderOfStripProcessing;
      bool _orderOfCrossheadProcessing;
      double _tensionCutOut;
      string _planProcessFilePathName;
      string _selectedComponentInfo;
      bool _absoluteMeasure;
      double _singleCutMeasureValue;
      bool _leftOverInFront;
      double _leftOverMeasureValue;
      string _singleProgLabelFilePathName;
      string _stripProgListFilePathName;
      string _stripProgLabelFilePathName;
      string _nutProgListFilePathName;
      string _rabbetProgLabelFilePathName;
      string _formatProgListFilePathName;
      string _formatProgSettingsFilePathName;
      bool _formatProgManuelInput;
      bool _formatProgVeneerLengthPosition;
      bool _formatProgVeneerWidthPosition;
      bool _formatProgIsLengthSelected;
      string _cutoutsProgSettingsFilePathName;
      bool _cutoutsProgIsLengthSelected;
      string _cutoutsProgSettingsLabelFilePathName;
      double _cutoutsSawbladeDiameter;
      double _cutoutsSawbladeCorrection;
      bool _printingTest;
      double _scoringDepth;
      double _cuttingOverlap;
      string _labelPrinterListFilePathName;
      string _labelPrinterRemainderFilePathName;
      string _optimizeFilePathName;
      string _sydevanFilePathName;
      string _transferFilePathName;
      string _formatProgSettingsLabelFilePathName;
      string _planProcessProgSettingsLabelFilePathName;
      string _scoringUnitInfoFilePathName;
      bool _showSizer;
      /// <summary>
      /// Unlike the settings objects around them, the print time and print count get no
      /// initializer. They start at their type's default until first assigned.
      /// </summary>
      PrintTime _labelPrintTime;
      bool _forceTrimming;
      PrintCount _labelPrinterCount;
      PrintJobSetupParam _labelPrinterSettings = new PrintJobSetupParam();
      LabelPrinterOptionSettings _labelPrinterOptionSettings = new LabelPrinterOptionSettings();
      bool _stripeStacking;
      bool _trimAfterCut;
      bool _notePlateSize;
      int _planIndex;
      bool _automaticJumpToNextPlan;
      bool _fromManualCuttingPlansBool;
      bool _fromSydevanPlansBool;
      bool _fromTransferPlansBool;
      string _printerFilePathName;
      string _planProcessFileOriginalFolder;
      string _planProcessFileWorkingFolder;
      string _planProcessFileFinishedFolder;
      string _planProcessFileTransferFolder;
      string _planProcessFileScannerFolder;
      string _planProcessFileDelimiter;
      string _currentMaterial;
      bool _techDataSelection;
      TechDataSettings _techDataSettings = new TechDataSettings();
      string _currentPostforming;
      bool _postformingDataSelection;
      PostformingDataSettings _postformingDataSettings = new PostformingDataSettings();
      FeedDataSettings _feedDataSettings = new FeedDataSettings();
      MiterCutSettings _miterCutSettings = new MiterCutSettings();
      FeedSettings _feedSettings = new FeedSettings();
      double _maximumUndefinedRest;
      double _maximumWeight;
      double _materialDensity;
      SawAxisDataSettings _sawAxisDataSettings = new SawAxisDataSettings();
      bool _plancopyEnable;
      bool _defaultValuesLoaded;
      int _toasterDelay;
      bool _resetTechDataToManual;
      #endregion


      /// <summary>
      /// String == compares contents ordinally. For example, a change from C:\Backup to c:\backup
      /// counts as a change and is broadcast, although both may name the same folder on a
      /// case-insensitive file system.
      /// </summary>
      public string BackupPath
      {
         get { return _backupPath; }
         set
         {
            // Returning early on an unchanged value means a binding that writes back the same text
            // sends no duplicate message. It also stops a receiver that echoes the value back from
            // recursing through the messenger without end.
            if (_backupPath == value)
            {
               return;
            }
            // The field is set before OnPropertyChanged, so handlers that read BackupPath during
            // the notification already see the new value.
            _backupPath = value;
            // The change notification goes out before the loading check, so bound controls refresh
            // during a bulk load too. Only the messenger broadcast is suppressed.
            OnPropertyChanged("BackupPath");
            if (_isLoading)
            {
               return;
            }
            // This three-argument NotificationMessage constructor takes sender, target and
            // notification text. The path therefore travels in the message's Target property, and
            // receivers must read Target to get it.
            Messenger.Default.Send(new NotificationMessage(this, BackupPath, "SetBackupPath"));
         }
      }

      /// <summary>
      /// No format check is made. Any string, including one that is not an address at all, is
      /// stored and broadcast as given.
      /// </summary>
      public string IpAddress
      {
         get { return _ipAddress; }
         set
         {
            if (_ipAddress == value)
            {
               return;
            }
            _ipAddress = value;
            OnPropertyChanged("IpAddress");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, IpAddress, "SetIpAddress"));
         }
      }


      /// <summary>
      /// Stored as a plain int with no range check. A value of 0, a negative number or a number
      /// above 65535 is stored and broadcast unchanged.
      /// </summary>
      public int Port
      {
         get { return _port; }
         set
         {
            if (_port.Equals(value))
            {
               return;
            }
            _port = value;
            OnPropertyChanged("Port");
            if (_isLoading)
            {
               return;
            }
            // The int is boxed into Target, so a receiver must unbox it as int. Unboxing it
            // directly as long or double throws InvalidCastException.
            Messenger.Default.Send(new NotificationMessage(this, Port, "SetIpPort"));
         }
      }


      /// <summary>
      /// Equality is whatever ConnectionSettings.Equals defines. Equals is reflexive, so assigning
      /// back the same instance after editing its members is dropped and sends nothing. To publish
      /// such edits, a caller must assign a value that compares unequal to the stored one.
      /// </summary>
      public ConnectionSettings ConnectionSettings
      {
         get { return _connectionSettings; }
         set
         {
            if (_connectionSettings.Equals(value))
            {
               return;
            }
            _connectionSettings = value;
            OnPropertyChanged("ConnectionSettings");
            if (_isLoading)
            {
               return;
            }
            // If ConnectionSettings is a class, receivers get the very instance held here, so
            // later member edits show up on their side without any further message.
            Messenger.Default.Send(new NotificationMessage(this, ConnectionSettings, "SetConnectionSettings"));
         }
      }


      /// <summary>
      /// Before the first unequal assignment made outside loading, receivers have heard nothing
      /// about this setting. The instance created by the field initializer is never broadcast by
      /// itself.
      /// </summary>
      public MaintenanceSettings MaintenanceSettings
      {
         get { return _maintenanceSettings; }
         set
         {
            if (_maintenanceSettings.Equals(value))
            {
               return;
            }
            _maintenanceSettings = value;
            OnPropertyChanged("MaintenanceSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MaintenanceSettings, "SetMaintenanceSettings"));
         }
      }


      /// <summary>
      /// No bounds check against any list is made. The value -1, which WPF selectors use for no
      /// selection, is stored and broadcast like any other index.
      /// </summary>
      public int ListTypeSelectIndex
      {
         get { return _listTypeSelectIndex; }
         set
         {
            if (_listTypeSelectIndex.Equals(value))
            {
               return;
            }
            _listTypeSelectIndex = value;
            OnPropertyChanged("ListTypeSelectIndex");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ListTypeSelectIndex, "SetListTypeSelectIndex"));
         }
      }

      /// <summary>
      /// A plain int code with no validation. Receivers get the raw number boxed in Target and
      /// decide for themselves what it means.
      /// </summary>
      public int ShowErrorMsgType
      {
         get { return _showErrorMsgType; }
         set
         {
            if (_showErrorMsgType.Equals(value))
            {
               return;
            }
            _showErrorMsgType = value;
            OnPropertyChanged("ShowErrorMsgType");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ShowErrorMsgType, "SetShowErrorMsgType"));
         }
      }

      /// <summary>
      /// Because the comparison uses ==, assigning a layout that the operator treats as equal is
      /// dropped. It then sends neither a change notification nor a message.
      /// </summary>
      public LayoutSettings PlanProcessDetailLayout
      {
         get { return _planProcessDetailLayout; }
         set
         {
            if (_planProcessDetailLayout == value)
            {
               return;
            }
            _planProcessDetailLayout = value;
            OnPropertyChanged("PlanProcessDetailLayout");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessDetailLayout, "SetPlanProcessDetailLayout"));
         }
      }

      /// <summary>
      /// Each of the three layout properties has its own notification key. A receiver can therefore
      /// react to one layout without being triggered by changes to the other two.
      /// </summary>
      public LayoutSettings PlanProcessVacuumLayout
      {
         get { return _planProcessVacuumLayout; }
         set
         {
            if (_planProcessVacuumLayout == value)
            {
               return;
            }
            _planProcessVacuumLayout = value;
            OnPropertyChanged("PlanProcessVacuumLayout");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessVacuumLayout, "SetPlanProcessVacuumLayout"));
         }
      }

      public LayoutSettings PlanProcessOverviewLayout
      {
         get { return _planProcessOverviewLayout; }
         set
         {
            if (_planProcessOverviewLayout == value)
            {
               return;
            }
            _planProcessOverviewLayout = value;
            OnPropertyChanged("PlanProcessOverviewLayout");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessOverviewLayout, "SetPlanProcessOverviewLayout"));
         }
      }

      /// <summary>
      /// Besides storing and broadcasting, this setter switches the localization culture at once.
      /// That happens before the change notification and regardless of _isLoading, so a culture
      /// assigned during a bulk load still takes effect, even though no message is sent for it.
      /// </summary>
      public string CultureName
      {
         get { return _cultureName; }
         set
         {
            if (_cultureName == value)
            {
               return;
            }
            _cultureName = value;
            // The raw value is handed over without validation. How ChangeCulture treats a name it
            // does not recognise decides whether the stored CultureName and the active culture can
            // differ afterwards.
            Localization.Localization.Instance.ChangeCulture(value);
            OnPropertyChanged("CultureName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CultureName, "SetCurrentCultureName"));
         }
      }

      /// <summary>
      /// double.Equals compares exactly, with no tolerance. NaN counts as equal to NaN, unlike with
      /// ==, so assigning NaN twice sends only one message, and 0.0 equals -0.0. A change from 3.2
      /// to 3.2000001 counts as a change and is broadcast.
      /// </summary>
      public double SawbladeWidth
      {
         get { return _sawbladeWidth; }
         set
         {
            if (_sawbladeWidth.Equals(value))
            {
               return;
            }
            _sawbladeWidth = value;
            OnPropertyChanged("SawbladeWidth");
            if (_isLoading)
            {
               return;
            }
            // The double is boxed into Target. A receiver must unbox it as double before any
            // conversion; unboxing it straight to float or decimal throws InvalidCastException.
            Messenger.Default.Send(new NotificationMessage(this, SawbladeWidth, "SetSawbladeWidth"));
         }
      }

      /// <summary>
      /// No sign or range check is made, so a negative overhang is stored and broadcast like any
      /// other value.
      /// </summary>
      public double SawbladeOverhang
      {
         get { return _sawbladeOverhang; }
         set
         {
            if (_sawbladeOverhang.Equals(value))
            {
               return;
            }
            _sawbladeOverhang = value;
            OnPropertyChanged("SawbladeOverhang");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SawbladeOverhang, "SetSawbladeOverhang"));
         }
      }

      /// <summary>
      /// No relation to SawbladeWidth or SawbladeHeight is checked. Each blade dimension is stored
      /// and sent on its own, so a caller changing several dimensions produces one message per
      /// changed value, in the order of assignment.
      /// </summary>
      public double SawbladeDiameter
      {
         get { return _sawbladeDiameter; }
         set
         {
            if (_sawbladeDiameter.Equals(value))
            {
               return;
            }
            _sawbladeDiameter = value;
            OnPropertyChanged("SawbladeDiameter");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SawbladeDiameter, "SetSawbladeDiameter"));
         }
      }

      /// <summary>
      /// Assigning the value already held, for example 120 after 120, returns before any
      /// notification. Assigning 120 after 119.5 raises the notification and, outside loading,
      /// broadcasts 120.
      /// </summary>
      public double SawbladeHeight
      {
         get { return _sawbladeHeight; }
         set
         {
            if (_sawbladeHeight.Equals(value))
            {
               return;
            }
            _sawbladeHeight = value;
            OnPropertyChanged("SawbladeHeight");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SawbladeHeight, "SetSawbladeHeight"));
         }
      }

      /// <summary>
      /// A correction of 0 is stored and broadcast like any other value when it differs from the
      /// current one. Zero has no special meaning in this class.
      /// </summary>
      public double GaugeCorrection
      {
         get { return _gaugeCorrection; }
         set
         {
            if (_gaugeCorrection.Equals(value))
            {
               return;
            }
            _gaugeCorrection = value;
            OnPropertyChanged("GaugeCorrection");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, GaugeCorrection, "SetGaugeCorrection"));
         }
      }

      /// <summary>
      /// The static object.Equals boxes both doubles and then calls double.Equals. The outcome
      /// matches the instance comparison used by the neighbouring setters, including NaN counting
      /// as equal to NaN; only the boxing work differs.
      /// </summary>
      public double LiftingTableCalibrateMass
      {
         get { return _liftingTableCalibrateMass; }
         set
         {
            if (Equals(_liftingTableCalibrateMass, value))
            {
               return;
            }
            _liftingTableCalibrateMass = value;
            OnPropertyChanged("LiftingTableCalibrateMass");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LiftingTableCalibrateMass, "SetLiftingTableCalibrateMass"));
         }
      }

      /// <summary>
      /// No ordering against LiftingTableCalibrateMass is enforced, so either value may be the
      /// larger.
      /// </summary>
      public double LiftingTablePreStopPoint
      {
         get { return _liftingTablePreStopPoint; }
         set
         {
            if (Equals(_liftingTablePreStopPoint, value))
            {
               return;
            }
            _liftingTablePreStopPoint = value;
            OnPropertyChanged("LiftingTablePreStopPoint");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LiftingTablePreStopPoint, "SetLiftingTablePreStopPoint"));
         }
      }

      /// <summary>
      /// None of the length values in this class are converted when the measure unit changes. A
      /// TrimMeasure of 10 stays 10 after switching from Millimeter to Inch, and receivers get the
      /// number exactly as it was assigned.
      /// </summary>
      public double TrimMeasure
      {
         get { return _trimMeasure; }
         set
         {
            if (_trimMeasure.Equals(value))
            {
               return;
            }
            _trimMeasure = value;
            OnPropertyChanged("TrimMeasure");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TrimMeasure, "SetTrimMeasure"));
         }
      }

      /// <summary>
      /// Offsets may be negative and nothing clamps them. A change of sign alone, such as 5 to -5,
      /// counts as a change and is broadcast.
      /// </summary>
      public double ZeroPointOffset
      {
         get { return _zeroPointOffset; }
         set
         {
            if (_zeroPointOffset.Equals(value))
            {
               return;
            }
            _zeroPointOffset = value;
            OnPropertyChanged("ZeroPointOffset");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ZeroPointOffset, "SetZeroPointOffset"));
         }
      }

      /// <summary>
      /// The lower and upper bounds are set independently, with no ordering check. A lower value
      /// above the upper one is stored and broadcast, and nothing in this class keeps lower at or
      /// below upper.
      /// </summary>
      public double LowerCriticalMass
      {
         get { return _lowerCriticalMass; }
         set
         {
            if (_lowerCriticalMass.Equals(value))
            {
               return;
            }
            _lowerCriticalMass = value;
            OnPropertyChanged("LowerCriticalMass");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LowerCriticalMass, "SetLowerCriticalMass"));
         }
      }

      /// <summary>
      /// The upper bound is likewise accepted when it is equal to or below LowerCriticalMass, for
      /// example a lower bound of 50 with an upper bound of 20.
      /// </summary>
      public double UpperCriticalMass
      {
         get { return _upperCriticalMass; }
         set
         {
            if (_upperCriticalMass.Equals(value))
            {
               return;
            }
            _upperCriticalMass = value;
            OnPropertyChanged("UpperCriticalMass");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, UpperCriticalMass, "SetUpperCriticalMass"));
         }
      }

      /// <summary>
      /// For bool, Equals behaves like ==. Toggling twice sends two messages, while setting the
      /// same value twice sends none after the first.
      /// </summary>
      public bool ChippingEnabled
      {
         get { return _chippingEnabled; }
         set
         {
            if (_chippingEnabled.Equals(value))
            {
               return;
            }
            _chippingEnabled = value;
            OnPropertyChanged("ChippingEnabled");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ChippingEnabled, "SetChippingEnabled"));
         }
      }

      /// <summary>
      /// Toggling this flag does not clear or resend the related values such as
      /// EdgeForTensionfreeImersion and MaxRestTensionfree. They keep their last stored and
      /// broadcast values.
      /// </summary>
      public bool TensionfreeType
      {
         get { return _tensionfreeType; }
         set
         {
            if (_tensionfreeType.Equals(value))
            {
               return;
            }
            _tensionfreeType = value;
            OnPropertyChanged("TensionfreeType");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TensionfreeType, "SetTensionfreeType"));
         }
      }

      public double EdgeForTensionfreeImersion
      {
         get { return _edgeForTensionfreeImersion; }
         set
         {
            if (_edgeForTensionfreeImersion.Equals(value))
            {
               return;
            }
            _edgeForTensionfreeImersion = value;
            OnPropertyChanged("EdgeForTensionfreeImersion");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, EdgeForTensionfreeImersion, "SetEdgeForTensionfreeImersion"));
         }
      }

      /// <summary>
      /// Only a stored threshold. No comparison against any plate width is made in this class.
      /// </summary>
      public double MinimumWidthForAutoTurnTable
      {
         get { return _minimumWidthForAutoTurnTable; }
         set
         {
            if (_minimumWidthForAutoTurnTable.Equals(value))
            {
               return;
            }
            _minimumWidthForAutoTurnTable = value;
            OnPropertyChanged("MinimumWidthForAutoTurnTable");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MinimumWidthForAutoTurnTable, "SetMinimumWidthForAutoTurnTable"));
         }
      }

      /// <summary>
      /// The widths here are independent numbers. No sum or limit across WasteFlapWidth,
      /// DestackingConveyorWidth and MinimumWidthForAutoTurnTable is checked before they are stored
      /// and broadcast.
      /// </summary>
      public double WasteFlapWidth
      {
         get { return _wasteFlapWidth; }
         set
         {
            if (_wasteFlapWidth.Equals(value))
            {
               return;
            }
            _wasteFlapWidth = value;
            OnPropertyChanged("WasteFlapWidth");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, WasteFlapWidth, "SetWasteFlapWidth"));
         }
      }

      public double DestackingConveyorWidth
      {
         get { return _destackingConveyorWidth; }
         set
         {
            if (_destackingConveyorWidth.Equals(value))
            {
               return;
            }
            _destackingConveyorWidth = value;
            OnPropertyChanged("DestackingConveyorWidth");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, DestackingConveyorWidth, "SetDestackingConveyorWidth"));
         }
      }

      public bool WasteShreddingActive
      {
         get { return _wasteShreddingActive; }
         set
         {
            if (_wasteShreddingActive.Equals(value))
            {
               return;
            }
            _wasteShreddingActive = value;
            OnPropertyChanged("WasteShreddingActive");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, WasteShreddingActive, "SetWasteShreddingActive"));
         }
      }

      public double MaxRestTensionfree
      {
         get { return _maxRestTensionfree; }
         set
         {
            if (_maxRestTensionfree.Equals(value))
            {
               return;
            }
            _maxRestTensionfree = value;
            OnPropertyChanged("MaxRestTensionfree");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MaxRestTensionfree, "SetMaxRestTensionfree"));
         }
      }

      public bool CuttingHeightController
      {
         get { return _cuttingHeightController; }
         set
         {
            if (_cuttingHeightController.Equals(value))
            {
               return;
            }
            _cuttingHeightController = value;
            OnPropertyChanged("CuttingHeightController");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CuttingHeightController, "SetCuttingHeightController"));
         }
      }

      /// <summary>
      /// No equality check here, so every assignment, even of the current value, cascades and sends
      /// messages. Trace for true: CurrentMeasureUnitType becomes Millimeter, which looks up
      /// MeasureUnits[Millimeter] and assigns it to CurrentMeasureUnit. Outside loading, that sends
      /// the MeasureUnit object first, then SetMeasureUnit, and only then SetUnitIsMillimeter. The
      /// field is set before the cascade, so receivers reading UnitIsMillimeter along the way
      /// already see the new value.
      /// </summary>
      public bool UnitIsMillimeter
      {
         get { return _unitIsMillimeter; }
         set
         {
            _unitIsMillimeter = value;
            // Only two units are reachable from here: true maps to Millimeter and false maps to
            // Inch. Any other MeasureUnitType value can be selected only by setting
            // CurrentMeasureUnitType directly.
            CurrentMeasureUnitType = value ? MeasureUnitType.Millimeter : MeasureUnitType.Inch;
            OnPropertyChanged("UnitIsMillimeter");
            if (_isLoading)
            {
               return;
            }
            // Sent last in the cascade, after the unit object and the SetMeasureUnit message. A
            // receiver that needs the final unit already has it when this flag arrives.
            Messenger.Default.Send(new NotificationMessage(this, UnitIsMillimeter, "SetUnitIsMillimeter"));
         }
      }

      /// <summary>
      /// Also unguarded, so every assignment reads the table again and sends again.
      /// UnitIsMillimeter is not updated from here. Setting Inch directly therefore leaves
      /// UnitIsMillimeter true if it was true, and the two stay in step only when changes go
      /// through UnitIsMillimeter.
      /// </summary>
      public MeasureUnitType CurrentMeasureUnitType
      {
         get { return _currentMeasureUnitType; }
         set
         {
            _currentMeasureUnitType = value;
            // The unit object is set before this property's own notification, so a listener
            // reacting to CurrentMeasureUnitType already finds the matching CurrentMeasureUnit. If
            // the table returns null for the type, CurrentMeasureUnit ignores it and keeps the
            // previous unit, which leaves the type and the unit out of step.
            CurrentMeasureUnit = MeasureUnits[value];
            OnPropertyChanged("CurrentMeasureUnitType");
            if (_isLoading)
            {
               return;
            }
            // One type change produces two messages: the MeasureUnit object from
            // CurrentMeasureUnit first, then this key carrying the enum value in Target.
            Messenger.Default.Send(new NotificationMessage(this, CurrentMeasureUnitType, "SetMeasureUnit"));
         }
      }

      /// <summary>
      /// Only raises a change notification: it sends no messenger message and does not check
      /// _isLoading. Replacing the table does not refresh CurrentMeasureUnit, which keeps the entry
      /// taken from the old table until CurrentMeasureUnitType is set again.
      /// </summary>
      public MeasureUnits MeasureUnits
      {
         get { return _measureUnits; }
         set
         {
            if (_measureUnits.Equals(value))
            {
               return;
            }
            _measureUnits = value;
            OnPropertyChanged("MeasureUnits");
         }
      }

      /// <summary>
      /// Null is dropped silently and the previous unit is kept. There is no equality check, so
      /// assigning the same unit again raises the notification and broadcasts again.
      /// </summary>
      public MeasureUnit CurrentMeasureUnit
      {
         get { return _currentMeasureUnit; }
         set
         {
            if (value == null)
            {
               return;
            }
            _currentMeasureUnit = value;
            OnPropertyChanged("CurrentMeasureUnit");
            if (_isLoading)
            {
               return;
            }
            // This broadcasts the MeasureUnit object itself as the message, not a
            // NotificationMessage. Only recipients registered for MeasureUnit messages receive it;
            // a receiver listening for NotificationMessage never sees it.
            Messenger.Default.Send(_currentMeasureUnit);
         }
      }

      /// <summary>
      /// Stored independently of ZeroPointOffset. Switching this flag does not change or resend the
      /// offset.
      /// </summary>
      public bool CutPlansSetZeroPoint
      {
         get { return _cutPlansSetZeroPoint; }
         set
         {
            if (_cutPlansSetZeroPoint.Equals(value))
            {
               return;
            }
            _cutPlansSetZeroPoint = value;
            OnPropertyChanged("CutPlansSetZeroPoint");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutPlansSetZeroPoint, "SetCutPlansSetZeroPoint"));
         }
      }

      public bool CutPlansRemainingPieceBack
      {
         get { return _cutPlansRemainingPieceBack; }
         set
         {
            if (_cutPlansRemainingPieceBack.Equals(value))
            {
               return;
            }
            _cutPlansRemainingPieceBack = value;
            OnPropertyChanged("CutPlansRemainingPieceBack");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutPlansRemainingPieceBack, "SetCutPlansRemainingPieceBack"));
         }
      }

      /// <summary>
      /// Held as a double, so fractional values such as 2.5 are accepted and sent without rounding.
      /// A receiver must unbox Target as double even if it expects whole numbers.
      /// </summary>
      public double NumberPlatesSideBySide
      {
         get { return _numberPlatesSideBySide; }
         set
         {
            if (_numberPlatesSideBySide.Equals(value))
            {
               return;
            }
            _numberPlatesSideBySide = value;
            OnPropertyChanged("NumberPlatesSideBySide");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, NumberPlatesSideBySide, "SetNumberPlatesSideBySide"));
         }
      }

      /// <summary>
      /// Independent of NumberPlatesSideBySide. The two are never combined here, so any product or
      /// limit of them is left to the receivers.
      /// </summary>
      public double NumberPlatesOverEachOther
      {
         get { return _numberPlatesOverEachOther; }
         set
         {
            if (_numberPlatesOverEachOther.Equals(value))
            {
               return;
            }
            _numberPlatesOverEachOther = value;
            OnPropertyChanged("NumberPlatesOverEachOther");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, NumberPlatesOverEachOther, "SetNumberPlatesOverEachOther"));
         }
      }

      /// <summary>
      /// Stored exactly as given. Nothing here inverts the flag, so true is broadcast as true.
      /// </summary>
      public bool NotConfirm
      {
         get { return _notConfirm; }
         set
         {
            if (_notConfirm.Equals(value))
            {
               return;
            }
            _notConfirm = value;
            OnPropertyChanged("NotConfirm");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, NotConfirm, "SetNotConfirm"));
         }
      }

      /// <summary>
      /// Switching the printer off here does not clear PrinterFilePathName or any label printer
      /// setting. Those values stay stored and keep their last broadcast state.
      /// </summary>
      public bool PrinterEnable
      {
         get { return _printerEnable; }
         set
         {
            if (_printerEnable.Equals(value))
            {
               return;
            }
            _printerEnable = value;
            OnPropertyChanged("PrinterEnable");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PrinterEnable, "SetPrinterEnable"));
         }
      }

      /// <summary>
      /// Switching this flag does not touch OptimizeFilePathName either.
      /// </summary>
      public bool OptimizerEnable
      {
         get { return _optimizerEnable; }
         set
         {
            if (_optimizerEnable.Equals(value))
            {
               return;
            }
            _optimizerEnable = value;
            OnPropertyChanged("OptimizerEnable");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, OptimizerEnable, "SetOptimizerEnable"));
         }
      }

      /// <summary>
      /// The strip and crosshead order flags are independent booleans, so both may be true or both
      /// false at the same time.
      /// </summary>
      public bool OrderOfStripProcessing
      {
         get { return _orderOfStripProcessing; }
         set
         {
            if (_orderOfStripProcessing.Equals(value))
            {
               return;
            }
            _orderOfStripProcessing = value;
            OnPropertyChanged("OrderOfStripProcessing");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, OrderOfStripProcessing, "SetOrderOfStripProcessing"));
         }
      }

      public bool OrderOfCrossheadProcessing
      {
         get { return _orderOfCrossheadProcessing; }
         set
         {
            if (_orderOfCrossheadProcessing.Equals(value))
            {
               return;
            }
            _orderOfCrossheadProcessing = value;
            OnPropertyChanged("OrderOfCrossheadProcessing");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, OrderOfCrossheadProcessing, "SetOrderOfCrossheadProcessing"));
         }
      }

      public double TensionCutOut
      {
         get { return _tensionCutOut; }
         set
         {
            if (_tensionCutOut.Equals(value))
            {
               return;
            }
            _tensionCutOut = value;
            OnPropertyChanged("TensionCutOut");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TensionCutOut, "SetTensionCutOut"));
         }
      }

      /// <summary>
      /// Path strings are neither normalized nor checked for existence. Two spellings of the same
      /// path, such as with and without a trailing separator, are different values, and each
      /// assignment between them is broadcast.
      /// </summary>
      public string PlanProcessFilePathName
      {
         get { return _planProcessFilePathName; }
         set
         {
            if (_planProcessFilePathName == value)
            {
               return;
            }
            _planProcessFilePathName = value;
            OnPropertyChanged("PlanProcessFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFilePathName, "SetPlanProcessFilePathName"));
         }
      }

      /// <summary>
      /// Free text. Any string is stored and sent unchanged, whatever its length or content.
      /// </summary>
      public string SelectedComponentInfo
      {
         get { return _selectedComponentInfo; }
         set
         {
            if (_selectedComponentInfo == value)
            {
               return;
            }
            _selectedComponentInfo = value;
            OnPropertyChanged("SelectedComponentInfo");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SelectedComponentInfo, "SetSelectedComponentInfo"));
         }
      }

      /// <summary>
      /// Switching this flag does not recompute SingleCutMeasureValue or LeftOverMeasureValue.
      /// Those numbers keep whatever was last assigned to them.
      /// </summary>
      public bool AbsoluteMeasure
      {
         get { return _absoluteMeasure; }
         set
         {
            if (_absoluteMeasure.Equals(value))
            {
               return;
            }
            _absoluteMeasure = value;
            OnPropertyChanged("AbsoluteMeasure");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, AbsoluteMeasure, "SetAbsoluteMeasure"));
         }
      }

      public double SingleCutMeasureValue
      {
         get { return _singleCutMeasureValue; }
         set
         {
            if (_singleCutMeasureValue.Equals(value))
            {
               return;
            }
            _singleCutMeasureValue = value;
            OnPropertyChanged("SingleCutMeasureValue");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SingleCutMeasureValue, "SetSingleCutMeasureValue"));
         }
      }

      public bool LeftOverInFront
      {
         get { return _leftOverInFront; }
         set
         {
            if (_leftOverInFront.Equals(value))
            {
               return;
            }
            _leftOverInFront = value;
            OnPropertyChanged("LeftOverInFront");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LeftOverInFront, "SetLeftOverInFront"));
         }
      }

      public double LeftOverMeasureValue
      {
         get { return _leftOverMeasureValue; }
         set
         {
            if (_leftOverMeasureValue.Equals(value))
            {
               return;
            }
            _leftOverMeasureValue = value;
            OnPropertyChanged("LeftOverMeasureValue");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LeftOverMeasureValue, "SetLeftOverMeasureValue"));
         }
      }

      /// <summary>
      /// This key inserts Settings into the property name, as do the strip and rabbet label path
      /// keys further down. Receivers match on the key text, so it cannot be derived from the
      /// property name.
      /// </summary>
      public string SingleProgLabelFilePathName
      {
         get { return _singleProgLabelFilePathName; }
         set
         {
            if (_singleProgLabelFilePathName == value)
            {
               return;
            }
            _singleProgLabelFilePathName = value;
            OnPropertyChanged("SingleProgLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SingleProgLabelFilePathName, "SetSingleProgSettingsLabelFilePathName"));
         }
      }

      public string StripProgListFilePathName
      {
         get { return _stripProgListFilePathName; }
         set
         {
            if (_stripProgListFilePathName == value)
            {
               return;
            }
            _stripProgListFilePathName = value;
            OnPropertyChanged("StripProgListFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, StripProgListFilePathName, "SetStripProgListFilePathName"));
         }
      }

      public string StripProgLabelFilePathName
      {
         get { return _stripProgLabelFilePathName; }
         set
         {
            if (_stripProgLabelFilePathName == value)
            {
               return;
            }
            _stripProgLabelFilePathName = value;
            OnPropertyChanged("StripProgLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, StripProgLabelFilePathName, "SetStripProgSettingsLabelFilePathName"));
         }
      }

      public string NutProgListFilePathName
      {
         get { return _nutProgListFilePathName; }
         set
         {
            if (_nutProgListFilePathName == value)
            {
               return;
            }
            _nutProgListFilePathName = value;
            OnPropertyChanged("NutProgListFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, NutProgListFilePathName, "SetRabbetProgListFilePathName"));
         }
      }

      public string RabbetProgLabelFilePathName
      {
         get { return _rabbetProgLabelFilePathName; }
         set
         {
            if (_rabbetProgLabelFilePathName == value)
            {
               return;
            }
            _rabbetProgLabelFilePathName = value;
            OnPropertyChanged("RabbetProgLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, RabbetProgLabelFilePathName, "SetRabbetProgSettingsLabelFilePathName"));
         }
      }

      public string FormatProgListFilePathName
      {
         get { return _formatProgListFilePathName; }
         set
         {
            if (_formatProgListFilePathName == value)
            {
               return;
            }
            _formatProgListFilePathName = value;
            OnPropertyChanged("FormatProgListFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgListFilePathName, "SetFormatProgListFilePathName"));
         }
      }

      public string FormatProgSettingsFilePathName
      {
         get { return _formatProgSettingsFilePathName; }
         set
         {
            if (_formatProgSettingsFilePathName == value)
            {
               return;
            }
            _formatProgSettingsFilePathName = value;
            OnPropertyChanged("FormatProgSettingsFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgSettingsFilePathName, "SetFormatProgSettingsFilePathName"));
         }
      }

      /// <summary>
      /// Compared here with ==, where earlier setters use Equals. For bool both give the same
      /// result, so the form makes no difference to when a message is sent.
      /// </summary>
      public bool FormatProgManuelInput
      {
         get { return _formatProgManuelInput; }
         set
         {
            if (_formatProgManuelInput == value)
            {
               return;
            }
            _formatProgManuelInput = value;
            OnPropertyChanged("FormatProgManuelInput");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgManuelInput, "SetFormatProgManuelInput"));
         }
      }

      /// <summary>
      /// The length and width position flags are independent. Nothing here makes them exclusive, so
      /// both can be true at once and each sends its own message.
      /// </summary>
      public bool FormatProgVeneerLengthPosition
      {
         get { return _formatProgVeneerLengthPosition; }
         set
         {
            if (_formatProgVeneerLengthPosition == value)
            {
               return;
            }
            _formatProgVeneerLengthPosition = value;
            OnPropertyChanged("FormatProgVeneerLengthPosition");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgVeneerLengthPosition, "SetFormatProgVeneerLengthPosition"));
         }
      }

      public bool FormatProgVeneerWidthPosition
      {
         get { return _formatProgVeneerWidthPosition; }
         set
         {
            if (_formatProgVeneerWidthPosition == value)
            {
               return;
            }
            _formatProgVeneerWidthPosition = value;
            OnPropertyChanged("FormatProgVeneerWidthPosition");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgVeneerWidthPosition, "SetFormatProgVeneerWidthPosition"));
         }
      }

      /// <summary>
      /// Kept separate from CutoutsProgIsLengthSelected. Each program stores and broadcasts its own
      /// selection, and changing one never changes the other.
      /// </summary>
      public bool FormatProgIsLengthSelected
      {
         get { return _formatProgIsLengthSelected; }
         set
         {
            if (_formatProgIsLengthSelected == value)
            {
               return;
            }
            _formatProgIsLengthSelected = value;
            OnPropertyChanged("FormatProgIsLengthSelected");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgIsLengthSelected, "SetFormatProgIsLengthSelected"));
         }
      }

      public string CutoutsProgSettingsFilePathName
      {
         get { return _cutoutsProgSettingsFilePathName; }
         set
         {
            if (_cutoutsProgSettingsFilePathName == value)
            {
               return;
            }
            _cutoutsProgSettingsFilePathName = value;
            OnPropertyChanged("CutoutsProgSettingsFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutoutsProgSettingsFilePathName, "SetCutoutsProgSettingsFilePathName"));
         }
      }

      public bool CutoutsProgIsLengthSelected
      {
         get { return _cutoutsProgIsLengthSelected; }
         set
         {
            if (_cutoutsProgIsLengthSelected == value)
            {
               return;
            }
            _cutoutsProgIsLengthSelected = value;
            OnPropertyChanged("CutoutsProgIsLengthSelected");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutoutsProgIsLengthSelected, "SetCutoutsProgIsLengthSelected"));
         }
      }

      public string CutoutsProgSettingsLabelFilePathName
      {
         get { return _cutoutsProgSettingsLabelFilePathName; }
         set
         {
            if (_cutoutsProgSettingsLabelFilePathName == value)
            {
               return;
            }
            _cutoutsProgSettingsLabelFilePathName = value;
            OnPropertyChanged("CutoutsProgSettingsLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutoutsProgSettingsLabelFilePathName, "SetCutoutsProgSettingsLabelFilePathName"));
         }
      }

      /// <summary>
      /// Kept apart from SawbladeDiameter and sent under its own key, so changing one never updates
      /// the other.
      /// </summary>
      public double CutoutsSawbladeDiameter
      {
         get { return _cutoutsSawbladeDiameter; }
         set
         {
            if (_cutoutsSawbladeDiameter.Equals(value))
            {
               return;
            }
            _cutoutsSawbladeDiameter = value;
            OnPropertyChanged("CutoutsSawbladeDiameter");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutoutsSawbladeDiameter, "SetCutoutsProgSawbladeDiameter"));
         }
      }

      /// <summary>
      /// Separate from GaugeCorrection. The two corrections are never combined in this class.
      /// </summary>
      public double CutoutsSawbladeCorrection
      {
         get { return _cutoutsSawbladeCorrection; }
         set
         {
            if (_cutoutsSawbladeCorrection.Equals(value))
            {
               return;
            }
            _cutoutsSawbladeCorrection = value;
            OnPropertyChanged("CutoutsSawbladeCorrection");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CutoutsSawbladeCorrection, "SetCutoutsProgSawbladeCorrection"));
         }
      }

      /// <summary>
      /// Setting this is only stored and broadcast. The view model itself starts no printing.
      /// </summary>
      public bool PrintingTest
      {
         get { return _printingTest; }
         set
         {
            if (_printingTest == value)
            {
               return;
            }
            _printingTest = value;
            OnPropertyChanged("PrintingTest");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PrintingTest, "SetPrintingTest"));
         }
      }

      /// <summary>
      /// No link to SawbladeHeight or any material thickness is checked. A depth larger than the
      /// other blade values is still accepted.
      /// </summary>
      public double ScoringDepth
      {
         get { return _scoringDepth; }
         set
         {
            if (_scoringDepth.Equals(value))
            {
               return;
            }
            _scoringDepth = value;
            OnPropertyChanged("ScoringDepth");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ScoringDepth, "SetScoringDepth"));
         }
      }

      public double CuttingOverlap
      {
         get { return _cuttingOverlap; }
         set
         {
            if (_cuttingOverlap.Equals(value))
            {
               return;
            }
            _cuttingOverlap = value;
            OnPropertyChanged("CuttingOverlap");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CuttingOverlap, "SetCuttingOverlap"));
         }
      }

      /// <summary>
      /// The list and remainder label files are separate paths with separate keys. Assigning the
      /// same path to both is allowed and sends two messages.
      /// </summary>
      public string LabelPrinterListFilePathName
      {
         get { return _labelPrinterListFilePathName; }
         set
         {
            if (_labelPrinterListFilePathName == value)
            {
               return;
            }
            _labelPrinterListFilePathName = value;
            OnPropertyChanged("LabelPrinterListFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrinterListFilePathName, "SetLabelPrinterListFilePathName"));
         }
      }

      public string LabelPrinterRemainderFilePathName
      {
         get { return _labelPrinterRemainderFilePathName; }
         set
         {
            if (_labelPrinterRemainderFilePathName == value)
            {
               return;
            }
            _labelPrinterRemainderFilePathName = value;
            OnPropertyChanged("LabelPrinterRemainderFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrinterRemainderFilePathName, "SetRemainderLabelFilePathName"));
         }
      }

      public string OptimizeFilePathName
      {
         get { return _optimizeFilePathName; }
         set
         {
            if (_optimizeFilePathName == value)
            {
               return;
            }
            _optimizeFilePathName = value;
            OnPropertyChanged("OptimizeFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, OptimizeFilePathName, "SetOptimizeFilePathName"));
         }
      }

      public string SydevanFilePathName
      {
         get { return _sydevanFilePathName; }
         set
         {
            if (_sydevanFilePathName == value)
            {
               return;
            }
            _sydevanFilePathName = value;
            OnPropertyChanged("SydevanFilePathName");
            if (_isLoading)
            {
               return;
            }
            // This and TransferFilePathName use NotificationMessage<string>. That type carries the
            // path in Content instead of Target and is a different message type, so recipients
            // registered for plain NotificationMessage do not receive it; they must register for
            // NotificationMessage<string>.
            Messenger.Default.Send(new NotificationMessage<string>(this, SydevanFilePathName, "SetSydevanFilePathName"));
         }
      }

      public string TransferFilePathName
      {
         get { return _transferFilePathName; }
         set
         {
            if (_transferFilePathName == value)
            {
               return;
            }
            _transferFilePathName = value;
            OnPropertyChanged("TransferFilePathName");
            if (_isLoading)
            {
               return;
            }
            // Uses the same generic form as the Sydevan path. Switching to the non-generic
            // constructor would move the value into Target and deliver it to a different set of
            // recipients.
            Messenger.Default.Send(new NotificationMessage<string>(this, TransferFilePathName, "SetTransferFilePathName"));
         }
      }

      public string FormatProgSettingsLabelFilePathName
      {
         get { return _formatProgSettingsLabelFilePathName; }
         set
         {
            if (_formatProgSettingsLabelFilePathName == value)
            {
               return;
            }
            _formatProgSettingsLabelFilePathName = value;
            OnPropertyChanged("FormatProgSettingsLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FormatProgSettingsLabelFilePathName, "SetFormatProgSettingsLabelFilePathName"));
         }
      }

      public string PlanProcessProgSettingsLabelFilePathName
      {
         get { return _planProcessProgSettingsLabelFilePathName; }
         set
         {
            if (_planProcessProgSettingsLabelFilePathName == value)
            {
               return;
            }
            _planProcessProgSettingsLabelFilePathName = value;
            OnPropertyChanged("PlanProcessProgSettingsLabelFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessProgSettingsLabelFilePathName, "SetPlanProcessProgSettingsLabelFilePathName"));
         }
      }

      public string ScoringUnitInfoFilePathName
      {
         get { return _scoringUnitInfoFilePathName; }
         set
         {
            if (_scoringUnitInfoFilePathName == value)
            {
               return;
            }
            _scoringUnitInfoFilePathName = value;
            OnPropertyChanged("ScoringUnitInfoFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ScoringUnitInfoFilePathName, "SetScoringUnitInfoFilePathName"));
         }
      }

      public bool ShowSizer
      {
         get { return _showSizer; }
         set
         {
            if (_showSizer == value)
            {
               return;
            }
            _showSizer = value;
            OnPropertyChanged("ShowSizer");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ShowSizer, "SetShowSizer"));
         }
      }

      /// <summary>
      /// The print time and the print count are broadcast separately. A receiver that needs both
      /// must keep the last value it received for each.
      /// </summary>
      public PrintTime LabelPrintTime
      {
         get { return _labelPrintTime; }
         set
         {
            if (_labelPrintTime.Equals(value))
            {
               return;
            }
            _labelPrintTime = value;
            OnPropertyChanged("LabelPrintTime");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrintTime, "SetLabelPrintTime"));
         }
      }

      public bool ForceTrimming
      {
         get { return _forceTrimming; }
         set
         {
            if (_forceTrimming.Equals(value))
            {
               return;
            }
            _forceTrimming = value;
            OnPropertyChanged("ForceTrimming");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ForceTrimming, "SetForceTrimming"));
         }
      }

      /// <summary>
      /// The property is exposed as LabelPrintCount while the field is _labelPrinterCount. The
      /// change notification and the key both use LabelPrintCount, which is the name bindings must
      /// use.
      /// </summary>
      public PrintCount LabelPrintCount
      {
         get { return _labelPrinterCount; }
         set
         {
            if (_labelPrinterCount.Equals(value))
            {
               return;
            }
            _labelPrinterCount = value;
            OnPropertyChanged("LabelPrintCount");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrintCount, "SetLabelPrintCount"));
         }
      }

      public PrintJobSetupParam LabelPrinterSettings
      {
         get { return _labelPrinterSettings; }
         set
         {
            if (_labelPrinterSettings.Equals(value))
            {
               return;
            }
            _labelPrinterSettings = value;
            OnPropertyChanged("LabelPrinterSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrinterSettings, "SetLabelPrinterSettings"));
         }
      }

      public LabelPrinterOptionSettings LabelPrinterOptionSettings
      {
         get { return _labelPrinterOptionSettings; }
         set
         {
            if (_labelPrinterOptionSettings.Equals(value))
            {
               return;
            }
            _labelPrinterOptionSettings = value;
            OnPropertyChanged("LabelPrinterOptionSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, LabelPrinterOptionSettings, "SetLabelPrinterOptionSettings"));
         }
      }

      public bool StripeStacking
      {
         get { return _stripeStacking; }
         set
         {
            if (_stripeStacking == value)
            {
               return;
            }
            _stripeStacking = value;
            OnPropertyChanged("StripeStacking");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, StripeStacking, "SetStripeStacking"));
         }
      }

      /// <summary>
      /// Independent of ForceTrimming, so both trimming flags may be set at once.
      /// </summary>
      public bool TrimAfterCut
      {
         get { return _trimAfterCut; }
         set
         {
            if (_trimAfterCut == value)
            {
               return;
            }
            _trimAfterCut = value;
            OnPropertyChanged("TrimAfterCut");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TrimAfterCut, "SetTrimAfterCut"));
         }
      }

      public bool NotePlateSize
      {
         get { return _notePlateSize; }
         set
         {
            if (_notePlateSize == value)
            {
               return;
            }
            _notePlateSize = value;
            OnPropertyChanged("NotePlateSize");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, NotePlateSize, "SetNotePlateSize"));
         }
      }

      /// <summary>
      /// No check against the number of plans is made. An index below zero or past the end is
      /// stored and sent as given.
      /// </summary>
      public int PlanIndex
      {
         get { return _planIndex; }
         set
         {
            if (_planIndex.Equals(value))
            {
               return;
            }
            _planIndex = value;
            OnPropertyChanged("PlanIndex");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanIndex, "SetPlanIndex"));
         }
      }

      /// <summary>
      /// Only stored and broadcast. PlanIndex is not advanced from here.
      /// </summary>
      public bool AutomaticJumpToNextPlan
      {
         get { return _automaticJumpToNextPlan; }
         set
         {
            if (_automaticJumpToNextPlan.Equals(value))
            {
               return;
            }
            _automaticJumpToNextPlan = value;
            OnPropertyChanged("AutomaticJumpToNextPlan");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, AutomaticJumpToNextPlan, "SetAutomaticJumpToNextPlan"));
         }
      }

      /// <summary>
      /// The three plan-source flags are independent. Setting one true does not clear the others,
      /// so several sources can be marked at once.
      /// </summary>
      public bool FromManualCuttingPlansBool
      {
         get { return _fromManualCuttingPlansBool; }
         set
         {
            if (_fromManualCuttingPlansBool.Equals(value))
            {
               return;
            }
            _fromManualCuttingPlansBool = value;
            OnPropertyChanged("FromManualCuttingPlansBool");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FromManualCuttingPlansBool, "SetFromManualCuttingPlansBool"));
         }
      }

      public bool FromSydevanPlansBool
      {
         get { return _fromSydevanPlansBool; }
         set
         {
            if (_fromSydevanPlansBool.Equals(value))
            {
               return;
            }
            _fromSydevanPlansBool = value;
            OnPropertyChanged("FromSydevanPlansBool");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FromSydevanPlansBool, "SetFromSydevanPlansBool"));
         }
      }

      public bool FromTransferPlansBool
      {
         get { return _fromTransferPlansBool; }
         set
         {
            if (_fromTransferPlansBool.Equals(value))
            {
               return;
            }
            _fromTransferPlansBool = value;
            OnPropertyChanged("FromTransferPlansBool");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FromTransferPlansBool, "SetFromTransferPlansBool"));
         }
      }

      public string PrinterFilePathName
      {
         get { return _printerFilePathName; }
         set
         {
            if (_printerFilePathName == value)
            {
               return;
            }
            _printerFilePathName = value;
            OnPropertyChanged("PrinterFilePathName");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PrinterFilePathName, "SetPrinterFilePathName"));
         }
      }

      /// <summary>
      /// The original, working, finished, transfer and scanner folders are each stored on their
      /// own. None is derived from another or from PlanProcessFilePathName, so changing one does
      /// not move the rest.
      /// </summary>
      public string PlanProcessFileOriginalFolder
      {
         get { return _planProcessFileOriginalFolder; }
         set
         {
            if (_planProcessFileOriginalFolder == value)
            {
               return;
            }
            _planProcessFileOriginalFolder = value;
            OnPropertyChanged("PlanProcessFileOriginalFolder");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileOriginalFolder, "SetPlanProcessFileOriginalFolder"));
         }
      }

      public string PlanProcessFileWorkingFolder
      {
         get { return _planProcessFileWorkingFolder; }
         set
         {
            if (_planProcessFileWorkingFolder == value)
            {
               return;
            }
            _planProcessFileWorkingFolder = value;
            OnPropertyChanged("PlanProcessFileWorkingFolder");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileWorkingFolder, "SetPlanProcessFileWorkingFolder"));
         }
      }

      public string PlanProcessFileFinishedFolder
      {
         get { return _planProcessFileFinishedFolder; }
         set
         {
            if (_planProcessFileFinishedFolder == value)
            {
               return;
            }
            _planProcessFileFinishedFolder = value;
            OnPropertyChanged("PlanProcessFileFinishedFolder");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileFinishedFolder, "SetPlanProcessFileFinishedFolder"));
         }
      }

      public string PlanProcessFileTransferFolder
      {
         get { return _planProcessFileTransferFolder; }
         set
         {
            if (_planProcessFileTransferFolder == value)
            {
               return;
            }
            _planProcessFileTransferFolder = value;
            OnPropertyChanged("PlanProcessFileTransferFolder");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileTransferFolder, "SetPlanProcessFileTransferFolder"));
         }
      }

      public string PlanProcessFileScannerFolder
      {
         get { return _planProcessFileScannerFolder; }
         set
         {
            if (_planProcessFileScannerFolder == value)
            {
               return;
            }
            _planProcessFileScannerFolder = value;
            OnPropertyChanged("PlanProcessFileScannerFolder");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileScannerFolder, "SetPlanProcessFileScannerFolder"));
         }
      }

      /// <summary>
      /// Held as a string rather than a char, so a delimiter of several characters is accepted. No
      /// length check applies before it is stored and broadcast.
      /// </summary>
      public string PlanProcessFileDelimiter
      {
         get { return _planProcessFileDelimiter; }
         set
         {
            if (_planProcessFileDelimiter == value)
            {
               return;
            }
            _planProcessFileDelimiter = value;
            OnPropertyChanged("PlanProcessFileDelimiter");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanProcessFileDelimiter, "SetPlanProcessFileDelimiter"));
         }
      }

      /// <summary>
      /// Selecting a material does not load TechDataSettings here. The material name, the selection
      /// flag and the settings object each send their own message, in whatever order the caller
      /// assigns them.
      /// </summary>
      public string CurrentMaterial
      {
         get { return _currentMaterial; }
         set
         {
            if (_currentMaterial == value)
            {
               return;
            }
            _currentMaterial = value;
            OnPropertyChanged("CurrentMaterial");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CurrentMaterial, "SetCurrentMaterial"));
         }
      }

      public bool TechDataSelection
      {
         get { return _techDataSelection; }
         set
         {
            if (_techDataSelection == value)
            {
               return;
            }
            _techDataSelection = value;
            OnPropertyChanged("TechDataSelection");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TechDataSelection, "SetTechDataSelection"));
         }
      }

      public TechDataSettings TechDataSettings
      {
         get { return _techDataSettings; }
         set
         {
            if (_techDataSettings.Equals(value))
            {
               return;
            }
            _techDataSettings = value;
            OnPropertyChanged("TechDataSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, TechDataSettings, "SetTechDataSettings"));
         }
      }

      /// <summary>
      /// The postforming name, its selection flag and PostformingDataSettings follow the same split
      /// as the tech data values above: three values, three keys, and no link between them in this
      /// class.
      /// </summary>
      public string CurrentPostforming
      {
         get { return _currentPostforming; }
         set
         {
            if (_currentPostforming == value)
            {
               return;
            }
            _currentPostforming = value;
            OnPropertyChanged("CurrentPostforming");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, CurrentPostforming, "SetCurrentPostforming"));
         }
      }

      public bool PostformingDataSelection
      {
         get { return _postformingDataSelection; }
         set
         {
            if (_postformingDataSelection == value)
            {
               return;
            }
            _postformingDataSelection = value;
            OnPropertyChanged("PostformingDataSelection");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PostformingDataSelection, "SetPostformingDataSelection"));
         }
      }

      public PostformingDataSettings PostformingDataSettings
      {
         get { return _postformingDataSettings; }
         set
         {
            if (_postformingDataSettings.Equals(value))
            {
               return;
            }
            _postformingDataSettings = value;
            OnPropertyChanged("PostformingDataSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PostformingDataSettings, "SetPostformingDataSettings"));
         }
      }

      /// <summary>
      /// FeedDataSettings and FeedSettings are different types with different keys. Assigning one
      /// does not affect the other.
      /// </summary>
      public FeedDataSettings FeedDataSettings
      {
         get { return _feedDataSettings; }
         set
         {
            if (_feedDataSettings.Equals(value))
            {
               return;
            }
            _feedDataSettings = value;
            OnPropertyChanged("FeedDataSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FeedDataSettings, "SetFeedDataSettings"));
         }
      }

      public MiterCutSettings MiterCutSettings
      {
         get { return _miterCutSettings; }
         set
         {
            if (_miterCutSettings.Equals(value))
            {
               return;
            }
            _miterCutSettings = value;
            OnPropertyChanged("MiterCutSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MiterCutSettings, "SetMiterCutSettings"));
         }
      }

      public FeedSettings FeedSettings
      {
         get { return _feedSettings; }
         set
         {
            if (_feedSettings.Equals(value))
            {
               return;
            }
            _feedSettings = value;
            OnPropertyChanged("FeedSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, FeedSettings, "SetFeedSettings"));
         }
      }

      public double MaximumUndefinedRest
      {
         get { return _maximumUndefinedRest; }
         set
         {
            if (_maximumUndefinedRest.Equals(value))
            {
               return;
            }
            _maximumUndefinedRest = value;
            OnPropertyChanged("MaximumUndefinedRest");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MaximumUndefinedRest, "SetMaximumUndefinedRest"));
         }
      }

      public double MaximumWeight
      {
         get { return _maximumWeight; }
         set
         {
            if (_maximumWeight.Equals(value))
            {
               return;
            }
            _maximumWeight = value;
            OnPropertyChanged("MaximumWeight");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MaximumWeight, "SetMaximumWeight"));
         }
      }

      /// <summary>
      /// Stored apart from MaximumWeight. No weight is computed from the density in this class.
      /// </summary>
      public double MaterialDensity
      {
         get { return _materialDensity; }
         set
         {
            if (_materialDensity.Equals(value))
            {
               return;
            }
            _materialDensity = value;
            OnPropertyChanged("MaterialDensity");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, MaterialDensity, "SetMaterialDensity"));
         }
      }

      public SawAxisDataSettings SawAxisDataSettings
      {
         get { return _sawAxisDataSettings; }
         set
         {
            if (_sawAxisDataSettings.Equals(value))
            {
               return;
            }
            _sawAxisDataSettings = value;
            OnPropertyChanged("SawAxisDataSettings");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, SawAxisDataSettings, "SetSawAxisDataSettings"));
         }
      }

      public bool PlanCopyEnable
      {
         get { return _plancopyEnable; }
         set
         {
            if (_plancopyEnable == value)
            {
               return;
            }
            _plancopyEnable = value;
            OnPropertyChanged("PlanCopyEnable");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, PlanCopyEnable, "SetPlanCopyEnable"));
         }
      }

      /// <summary>
      /// This flag is itself subject to _isLoading. If it is set during a load, it only updates
      /// bindings and sends nothing.
      /// </summary>
      public bool DefaultValuesLoaded
      {
         get
         {
            return _defaultValuesLoaded;
         }
         set
         {
            if (_defaultValuesLoaded == value)
            {
               return;
            }
            _defaultValuesLoaded = value;
            OnPropertyChanged("DefaultValuesLoaded");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, DefaultValuesLoaded, "SetDefaultValuesLoaded"));
         }
      }

      /// <summary>
      /// An int with no unit conversion and no lower bound here. A delay of zero or below is stored
      /// and broadcast as given.
      /// </summary>
      public int ToasterDelay
      {
         get
         {
            return _toasterDelay;
         }
         set
         {
            if (_toasterDelay.Equals(value))
            {
               return;
            }
            _toasterDelay = value;
            OnPropertyChanged("ToasterDelay");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ToasterDelay, "SetToasterDelay"));
         }
      }

      /// <summary>
      /// Only stored and broadcast. Nothing here resets TechDataSettings or TechDataSelection when
      /// the flag becomes true.
      /// </summary>
      public bool ResetTechDataToManual 
      {
         get { return _resetTechDataToManual; }
         set
         {
            if (_resetTechDataToManual == value)
            {
               return;
            }
            _resetTechDataToManual = value;
            OnPropertyChanged("ResetTechDataToManual");
            if (_isLoading)
            {
               return;
            }
            Messenger.Default.Send(new NotificationMessage(this, ResetTechDataToManual, "SetResetTechDataToManual"));
         }
      }
   }
}
