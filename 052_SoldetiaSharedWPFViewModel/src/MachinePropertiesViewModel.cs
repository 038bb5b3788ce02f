/*
 * Holds a machine's editable configuration as bindable properties and broadcasts each accepted
 * change over the MVVM Light default messenger. Nearly every setter follows the same steps. It
 * ignores a value equal to the current one, stores the new value, sets Modified and raises
 * PropertyChanged. Then, unless DisableNotification is true, it sends a NotificationMessage whose
 * text names the setting. Some flags keep rules among themselves: the six feed modes exclude one
 * another, two planning flags exclude each other, and switching the manual cutting plan off clears
 * its extension. Nested config objects are watched through OnModifiedPropertyChanged, so edits
 * made inside them also set Modified.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;

namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// The class stores no configuration on its own. Modified is the dirty flag a caller reads
    /// after edits and resets itself, because the class only ever sets it to true.
    /// DisableNotification lets a caller assign a batch of values without sending any messages.
    /// </summary>
    public class MachinePropertiesViewModel : BaseViewModel
    {
        #region Constructor

        /// <summary>
        /// Seeds the selector lists and the password table, so the lists bound to the view are
        /// filled before any configuration arrives. The fields are written directly rather than
        /// through the setters, so construction raises no PropertyChanged, leaves Modified false
        /// and sends no messages.
        /// </summary>
        public MachinePropertiesViewModel()
        {
            // _measureUnits starts non-null because the MeasureUnits setter calls Equals on the
            // current instance and CurrentMeasureUnitType indexes into it.
            _measureUnits = new MeasureUnits();
            // Only these two branding values are offered for selection. The BrandingType setter
            // does not check that its value is in this list, so any enum value can still be
            // assigned.
            _brandingTypeCollection = new ObservableCollection<BrandingType>() { BrandingType.BTwoSawAxis, BrandingType.BFiveSawAxis };
            // The four password kinds listed here are the same four keys seeded into _passwords
            // below. Selecting any entry in the list therefore finds a stored password.
            _passwordTypeCollection = new ObservableCollection<PasswordSelType>()
            {
                PasswordSelType.PasswordStart, PasswordSelType.PasswordOpCenter, PasswordSelType.PasswordPasswordManager,
                PasswordSelType.PasswordSAPS
            };
            // Each kind starts with an empty string rather than no entry. PasswordSelType can
            // therefore always copy a value into Password, and a new model shows empty passwords
            // instead of leaving the previous text in place.
            _passwords = new ObservableDictionary<PasswordSelType, string>()
            {
                {PasswordSelType.PasswordStart, string.Empty},
                {PasswordSelType.PasswordOpCenter, string.Empty},
                {PasswordSelType.PasswordPasswordManager, string.Empty},
                {PasswordSelType.PasswordSAPS, string.Empty}
            };
            // Printer choices offered to the view. The chosen printer is kept separately in
            // PrinterType.
            _printerTypeCollection = new ObservableCollection<PrinterType>()
            {
                PrinterType.ZebraZT200, PrinterType.HoneywellPC42, PrinterType.ZebraZTC420
            };
            // Two blade shapes for the SawBladeType selector. The selection itself is a plain enum
            // field that starts at its default value.
            _sawBladeTypeCollection = new ObservableCollection<SawBladeType>() { SawBladeType.StraightBlade, SawBladeType.CurvedBlade };
            // Three jutout kinds for the SawBladeJutoutType selector. As with the other lists, the
            // setter of the selected value does not check membership here.
            _sawBladeJutoutTypeCollection = new ObservableCollection<SawBladeJutoutType>()
            {
                SawBladeJutoutType.TypeEvk, SawBladeJutoutType.TypeHk, SawBladeJutoutType.TypeFlex
            };
            // The initial range object is assigned to the field directly, so creating it neither
            // sets Modified nor sends SetMaterialSliderCalibrateRangeValue.
            _materialSliderCalibrateRangeValue = new RangeValue<double>(-999.9, 999.9, 36);
            // Offers the two TechdataUseType values. This list is replaced through the inherited
            // Set helper rather than the hand-written setter pattern.
            _techdataUseTypeCollection = new ObservableCollection<TechdataUseType>() { TechdataUseType.TechdataInRom, TechdataUseType.TechdataInMachine };
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// When true, setters still store the value, set Modified and raise PropertyChanged, but
        /// they skip the messenger broadcast. Cascaded changes, such as the feed flags clearing
        /// each other, check it too, so they are suppressed in the same way. It defaults to false
        /// and is read on every assignment, so it must be switched on before a batch of loads and
        /// off again afterwards.
        /// </summary>
        public bool DisableNotification { get; set; }
        /// <summary>
        /// Has no equality guard. Assigning the same type again still looks the unit up, raises
        /// PropertyChanged and sets Modified. It never sends a message, whatever
        /// DisableNotification says.
        /// </summary>
        public MeasureUnitType CurrentMeasureUnitType
        {
            get => _currentMeasureUnitType;
            set
            {
                _currentMeasureUnitType = value;
                // Keeps CurrentMeasureUnit in step with the selected type by indexing the
                // MeasureUnits table. If the lookup yields null, the previous unit stays, because
                // the CurrentMeasureUnit setter drops null.
                CurrentMeasureUnit = MeasureUnits[value];
                OnPropertyChanged();
                // Here Modified is set after the change notification, whereas most other setters
                // set it before.
                Modified = true;
            }
        }
        /// <summary>
        /// The guard uses the current table's own Equals, so assigning an equal table does nothing.
        /// Replacing the table does not refresh CurrentMeasureUnit; that happens only when
        /// CurrentMeasureUnitType is set again.
        /// </summary>
        public MeasureUnits MeasureUnits
        {
            get => _measureUnits;
            set
            {
                if (_measureUnits.Equals(value))
                    return;
                _measureUnits = value;
                OnPropertyChanged();
                Modified = true;
            }
        }
        /// <summary>
        /// A null unit is silently ignored and raises no PropertyChanged. A non-null unit is stored
        /// even if it is the same instance. Modified is never touched, so setting this property
        /// alone does not mark the configuration as changed.
        /// </summary>
        public MeasureUnit CurrentMeasureUnit
        {
            get => _currentMeasureUnit;
            set
            {
                if (value == null)
                    return;
                _currentMeasureUnit = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// String comparison is by value, and the backing field starts as null, which differs from
        /// an empty string. So the first assignment of "" counts as a change: it sets Modified and
        /// sends SetCommonCustomer.
        /// </summary>
        public string Customer
        {
            get => _customer;
            set
            {
                if (_customer == value)
                    return;
                _customer = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                // The message carries this instance, the new text and the key SetCommonCustomer.
                // All the string settings are sent as the same message type, so the key text is
                // what tells them apart, and renaming it changes which notification goes out.
                Messenger.Default.Send(new NotificationMessage(this, Customer, "SetCommonCustomer"));
            }
        }
        /// <summary>
        /// Follows the Customer pattern with the key SetCommonType. A receiver that writes the same
        /// value back hits the equality guard and causes no second message, which keeps this model
        /// and its listeners from bouncing values between them.
        /// </summary>
        public string Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;
                _type = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Type, "SetCommonType"));
            }
        }
        /// <summary>
        /// Kept as a string, so leading zeros and letters are stored as typed. The comparison is
        /// ordinal and case-sensitive, so changing "a1" to "A1" is a change and sends
        /// SetCommonMachineNr.
        /// </summary>
        public string MachineNr
        {
            get => _machineNr;
            set
            {
                if (_machineNr == value)
                    return;
                _machineNr = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MachineNr, "SetCommonMachineNr"));
            }
        }
        /// <summary>
        /// Kept as text rather than a number, with no parsing or range check. Any string, including
        /// an empty one, is stored and broadcast under SetCommonYearBuild.
        /// </summary>
        public string YearBuild
        {
            get => _yearBuild;
            set
            {
                if (_yearBuild == value)
                    return;
                _yearBuild = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, YearBuild, "SetCommonYearBuild"));
            }
        }
        /// <summary>
        /// Separate from Password and the Passwords table: it is not keyed by PasswordSelType and
        /// has its own message, SetServicePassword, which carries the new text.
        /// </summary>
        public string ServicePassword
        {
            get => _servicePassword;
            set
            {
                if (_servicePassword == value)
                    return;
                _servicePassword = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ServicePassword, "SetServicePassword"));
            }
        }
        /// <summary>
        /// The bool is passed as an object argument of the untyped message, so receivers get a
        /// boxed value. The field starts false, so assigning false before any true is ignored.
        /// </summary>
        public bool DemoMode
        {
            get => _demoMode;
            set
            {
                if (_demoMode == value)
                    return;
                _demoMode = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, DemoMode, "SetDemoMode"));
            }
        }
        /// <summary>
        /// Unlike most settings, changing this does not set Modified. It still raises
        /// PropertyChanged and, unless suppressed, sends SetValidConfiguration.
        /// </summary>
        public bool ValidConfiguration
        {
            get => _validConfiguration;
            set
            {
                if (_validConfiguration == value)
                    return;
                _validConfiguration = value;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ValidConfiguration, "SetValidConfiguration"));
            }
        }
        /// <summary>
        /// Collection setters like this one have no equality guard, and they neither set Modified
        /// nor send a message. They only replace the list the view binds to.
        /// </summary>
        public ObservableCollection<BrandingType> BrandingTypeCollection
        {
            get => _brandingTypeCollection;
            set
            {
                _brandingTypeCollection = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The enum is cast to int and sent as a NotificationMessage&lt;int&gt;, so receivers read
        /// the underlying integer from Content and must convert it back to the enum themselves.
        /// </summary>
        public BrandingType BrandingType
        {
            get => _brandingType;
            set
            {
                if (_brandingType == value)
                    return;
                _brandingType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<int>(this, (int) BrandingType, "SetBrandingType"));
            }
        }
        /// <summary>
        /// Replacing this list does not change the keys in Passwords. A kind added here has no
        /// stored password until Password is set while that kind is selected.
        /// </summary>
        public ObservableCollection<PasswordSelType> PasswordTypeCollection
        {
            get => _passwordTypeCollection;
            set
            {
                _passwordTypeCollection = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Selecting a kind copies its stored password into Password. This setter has no guard,
        /// does not set Modified on its own and sends no message.
        /// </summary>
        public PasswordSelType PasswordSelType
        {
            get => _passwordSelType;
            set
            {
                _passwordSelType = value;
                OnPropertyChanged();
                // For example, with Start holding "abc" and OpCenter holding "", selecting
                // OpCenter assigns "" to Password. Because "abc" differs, Password stores "", sets
                // Modified and writes "" back under OpCenter, leaving Start unchanged. So just
                // switching between kinds with different passwords marks the model modified. A
                // kind with no entry leaves Password showing the previous kind's text.
                if (_passwords.TryGetValue(value, out var password))
                    Password = password;
            }
        }
        /// <summary>
        /// Replacing the table does not refresh Password. The displayed password can belong to the
        /// old table until PasswordSelType is assigned again.
        /// </summary>
        public ObservableDictionary<PasswordSelType, string> Passwords
        {
            get => _passwords;
            set
            {
                _passwords = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Never sends a messenger message and ignores DisableNotification. Apart from
        /// PropertyChanged and Modified, its only effect is writing the text into Passwords under
        /// the selected kind.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                if (_password == value)
                    return;
                // The guard runs before null is turned into an empty string. If _password is ""
                // and null arrives, the guard passes, "" is stored again, and Modified is still
                // set. The field starts as null, so the getter returns null until the first
                // assignment.
                _password = value ?? "";
                Modified = true;
                OnPropertyChanged();

                // Writes under the currently selected kind. A kind missing from the table is added
                // instead of causing an error, so the dictionary can grow beyond the four seeded
                // keys.
                if (Passwords.ContainsKey(PasswordSelType))
                    Passwords[PasswordSelType] = _password;
                else
                    Passwords.Add(PasswordSelType, _password);
            }
        }

        /// <summary>
        /// Held as one opaque string that nothing here parses or validates. It is stored and
        /// broadcast unchanged under SetSoftkeysConfiguration.
        /// </summary>
        public string SoftkeysConfiguration
        {
            get => _softkeysConfiguration;
            set
            {
                if (_softkeysConfiguration == value)
                    return;
                _softkeysConfiguration = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SoftkeysConfiguration, "SetSoftkeysConfiguration"));
            }
        }
        /// <summary>
        /// Like SoftkeysConfiguration, this is an unparsed string with its own key,
        /// SetHardwareConfiguration. A null-to-empty transition counts as a change.
        /// </summary>
        public string HardwareConfiguration
        {
            get => _hardwareConfiguration;
            set
            {
                if (_hardwareConfiguration == value)
                    return;
                _hardwareConfiguration = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, HardwareConfiguration, "SetHardwareConfiguration"));
            }
        }
        /// <summary>
        /// The double guard uses Equals rather than ==. Equals treats NaN as equal to NaN, so
        /// assigning NaN again is ignored. It treats 0.0 and -0.0 as equal, so switching the sign
        /// of zero is not a change. The key keeps the property's spelling, SetTableHeigth.
        /// </summary>
        public double TableHeigth
        {
            get => _tableHeigth;
            set
            {
                if (_tableHeigth.Equals(value))
                    return;
                _tableHeigth = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TableHeigth, "SetTableHeigth"));
            }
        }
        /// <summary>
        /// The comparison is exact. In double arithmetic 0.1 + 0.2 is not 0.3, so a value rebuilt
        /// from a sum can count as a change and be sent under SetTableWidth even when it looks the
        /// same.
        /// </summary>
        public double TableWidth
        {
            get => _tableWidth;
            set
            {
                if (_tableWidth.Equals(value))
                    return;
                _tableWidth = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TableWidth, "SetTableWidth"));
            }
        }
        /// <summary>
        /// Not compared with TableWidth or any other bound. The value goes unchanged into the
        /// SetLateralPresserMaximum message.
        /// </summary>
        public double LateralPresserMaximum
        {
            get => _lateralPresserMaximum;
            set
            {
                if (_lateralPresserMaximum.Equals(value))
                    return;
                _lateralPresserMaximum = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, LateralPresserMaximum, "SetLateralPresserMaximum"));
            }
        }
        /// <summary>
        /// The six ...ProgStatus flags (single cut, stripe, format, nut, miter cut, cutouts) are
        /// independent. Setting one never changes another, unlike the feed flags further down.
        /// </summary>
        public bool SingleCutProgStatus
        {
            get => _singleCutProgStatus;
            set
            {
                if (_singleCutProgStatus == value)
                    return;
                _singleCutProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SingleCutProgStatus, "SetSingleCutProgStatus"));
            }
        }
        /// <summary>
        /// Independent program flag with key SetStripeProgStatus. Its bool is boxed into the
        /// untyped message in the same way as the others.
        /// </summary>
        public bool StripeProgStatus
        {
            get => _stripeProgStatus;
            set
            {
                if (_stripeProgStatus == value)
                    return;
                _stripeProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, StripeProgStatus, "SetStripeProgStatus"));
            }
        }
        /// <summary>
        /// Independent program flag broadcast under SetFormatProgStatus. It starts false, like
        /// every flag here.
        /// </summary>
        public bool FormatProgStatus
        {
            get => _formatProgStatus;
            set
            {
                if (_formatProgStatus == value)
                    return;
                _formatProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, FormatProgStatus, "SetFormatProgStatus"));
            }
        }
        /// <summary>
        /// Independent program flag. Setting it to its current value sends nothing, so repeated
        /// checkbox refreshes do not flood the messenger.
        /// </summary>
        public bool NutProgStatus
        {
            get => _nutProgStatus;
            set
            {
                if (_nutProgStatus == value)
                    return;
                _nutProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, NutProgStatus, "SetNutProgStatus"));
            }
        }
        /// <summary>
        /// Separate from MiterCuts further down; neither flag changes the other. Its key is
        /// SetMiterCutProgStatus.
        /// </summary>
        public bool MiterCutProgStatus
        {
            get => _miterCutProgStatus;
            set
            {
                if (_miterCutProgStatus == value)
                    return;
                _miterCutProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MiterCutProgStatus, "SetMiterCutProgStatus"));
            }
        }
        /// <summary>
        /// Last of the independent program flags, sent as SetCutoutsProgStatus.
        /// </summary>
        public bool CutoutsProgStatus
        {
            get => _cutoutsProgStatus;
            set
            {
                if (_cutoutsProgStatus == value)
                    return;
                _cutoutsProgStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CutoutsProgStatus, "SetCutoutsProgStatus"));
            }
        }
        /// <summary>
        /// Switching this off also switches ManualCuttingPlanExtensionStatus off. Switching it on
        /// leaves the extension as it was.
        /// </summary>
        public bool ManualCuttingPlanStatus
        {
            get => _manualCuttingPlanStatus;
            set
            {
                if (_manualCuttingPlanStatus == value)
                    return;
                _manualCuttingPlanStatus = value;
                // Runs before this property's own notification, so listeners receive the
                // extension's false message before SetManualCuttingPlanStatus. If the extension is
                // already false, its setter returns at its guard and sends nothing.
                if (!_manualCuttingPlanStatus)
                    ManualCuttingPlanExtensionStatus = false;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ManualCuttingPlanStatus, "SetManualCuttingPlanStatus"));
            }
        }
        /// <summary>
        /// Its own setter checks nothing about ManualCuttingPlanStatus. The only automatic change
        /// to it comes from the plan status being switched off.
        /// </summary>
        public bool ManualCuttingPlanExtensionStatus
        {
            get => _manualCuttingPlanExtensionStatus;
            set
            {
                if (_manualCuttingPlanExtensionStatus == value)
                    return;
                _manualCuttingPlanExtensionStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ManualCuttingPlanExtensionStatus, "SetManualCuttingPlanExtensionStatus"));
            }
        }
        /// <summary>
        /// Plain flag with no ties to the planning flags; key SetOptimizeStatus.
        /// </summary>
        public bool OptimizeStatus
        {
            get => _optimizeStatus;
            set
            {
                if (_optimizeStatus == value)
                    return;
                _optimizeStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, OptimizeStatus, "SetOptimizeStatus"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetCuttingPlanStatus. It does not interact with
        /// ManualCuttingPlanStatus or AutomaticPlanProcess.
        /// </summary>
        public bool CuttingPlanStatus
        {
            get => _cuttingPlanStatus;
            set
            {
                if (_cuttingPlanStatus == value)
                    return;
                _cuttingPlanStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                return;
                Messenger.Default.Send(new NotificationMessage(this, CuttingPlanStatus, "SetCuttingPlanStatus"));
            }
        }
        /// <summary>
        /// Turning this on turns AutomaticPlanProcess off, and that setter does the same in return,
        /// so at most one of the two is true. Turning it off affects nothing else.
        /// </summary>
        public bool IntelligentStripeStackingStatus
        {
            get => _intelligentStripeStackingStatus;
            set
            {
                if (_intelligentStripeStackingStatus == value)
                    return;
                _intelligentStripeStackingStatus = value;
                // The other setter receives false, which passes its guard once but takes no branch
                // back here, so the calls do not recurse. For example, with AutomaticPlanProcess
                // true, setting this to true stores true and sets AutomaticPlanProcess to false,
                // whose message goes out first. Then this property raises its own change and sends
                // SetIntelligentStripeStackingStatus.
                if(value)
                    AutomaticPlanProcess = false;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, IntelligentStripeStackingStatus, "SetIntelligentStripeStackingStatus"));
            }
        }
        /// <summary>
        /// Turning this on clears IntelligentStripeStackingStatus but leaves
        /// AutomaticTurnTableStatus alone. The link between this flag and the turn table runs only
        /// from the turn table's setter.
        /// </summary>
        public bool AutomaticPlanProcess
        {
            get => _automaticPlanProcess;
            set
            {
                if (_automaticPlanProcess == value)
                    return;
                _automaticPlanProcess = value;
                if (value)
                    IntelligentStripeStackingStatus = false;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AutomaticPlanProcess, "SetAutomaticPlanProcess"));
            }
        }
        /// <summary>
        /// Hardware-availability flag sent as SetChippingAvailable. It has no effect on the other
        /// settings.
        /// </summary>
        public bool ChippingAvailable
        {
            get => _chippingAvailable;
            set
            {
                if (_chippingAvailable == value)
                    return;
                _chippingAvailable = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ChippingAvailable, "SetChippingAvailable"));
            }
        }
        /// <summary>
        /// Availability flag sent as SetBarcodeScannerAvailable. It is stored whether or not any
        /// printing flag is set.
        /// </summary>
        public bool BarcodeScannerAvailable
        {
            get => _barcodeScannerAvailable;
            set
            {
                if (_barcodeScannerAvailable == value)
                    return;
                _barcodeScannerAvailable = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, BarcodeScannerAvailable, "SetBarcodeScannerAvailable"));
            }
        }
        /// <summary>
        /// The key is SetTensionfreeImersion, without the Available suffix that the other
        /// ...Available keys carry, so it cannot be derived from the property name.
        /// </summary>
        public bool TensionfreeImersionAvailable
        {
            get => _tensionfreeImersionAvailable;
            set
            {
                if (_tensionfreeImersionAvailable == value)
                    return;
                _tensionfreeImersionAvailable = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TensionfreeImersionAvailable, "SetTensionfreeImersion"));
            }
        }
        /// <summary>
        /// Not tied to PrinterType or PathLabelLayout. Those keep their values when label printing
        /// is off.
        /// </summary>
        public bool LabelPrintStatus
        {
            get => _labelPrintStatus;
            set
            {
                if (_labelPrintStatus == value)
                    return;
                _labelPrintStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, LabelPrintStatus, "SetLabelPrintStatus"));
            }
        }
        public ObservableCollection<PrinterType> PrinterTypeCollection
        {
            get => _printerTypeCollection;
            set
            {
                _printerTypeCollection = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Sent as an int like BrandingType. Nothing checks that the value is one of the three
        /// entries in PrinterTypeCollection.
        /// </summary>
        public PrinterType PrinterType
        {
            get => _printerType;
            set
            {
                if (_printerType == value)
                    return;
                _printerType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<int>(this, (int) PrinterType, "SetPrinterType"));
            }
        }
        /// <summary>
        /// Same list semantics as the other selector collections: it is replaced wholesale and the
        /// current SawBladeType is left untouched.
        /// </summary>
        public ObservableCollection<SawBladeType> SawBladeTypeCollection
        {
            get => _sawBladeTypeCollection;
            set
            {
                _sawBladeTypeCollection = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Cast to int for a NotificationMessage&lt;int&gt; under SetSawBladeType. Setting the
        /// current blade type again sends nothing.
        /// </summary>
        public SawBladeType SawBladeType
        {
            get => _sawBladeType;
            set
            {
                if (_sawBladeType == value)
                    return;
                _sawBladeType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<int>(this, (int) SawBladeType, "SetSawBladeType"));
            }
        }
        /// <summary>
        /// Options for SawBladeJutoutType. Replacing the list leaves the selected jutout type as it
        /// was.
        /// </summary>
        public ObservableCollection<SawBladeJutoutType> SawBladeJutoutTypeCollection
        {
            get => _sawBladeJutoutTypeCollection;
            set
            {
                _sawBladeJutoutTypeCollection = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Sent as an int under SetSawBladeJutoutType. Changing it does not reset the jutout
        /// distance, resolution or maximum.
        /// </summary>
        public SawBladeJutoutType SawBladeJutoutType
        {
            get => _sawBladeJutoutType;
            set
            {
                if (_sawBladeJutoutType == value)
                    return;
                _sawBladeJutoutType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<int>(this, (int)SawBladeJutoutType, "SetSawBladeJutoutType"));
            }
        }
        /// <summary>
        /// Unlike most doubles here, this guard uses ==, under which NaN never equals NaN. The
        /// value goes out as a typed NotificationMessage&lt;double&gt; with this instance as
        /// sender, so receivers read it from Content without unboxing.
        /// </summary>
        public double SawBladeJutoutAxisDistance
        {
            get => _sawBladeJutoutAxisDistance;
            set
            {
                if (_sawBladeJutoutAxisDistance == value)
                    return;
                _sawBladeJutoutAxisDistance = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<double>(this, SawBladeJutoutAxisDistance, "SetSawBladeJutoutAxisDistance"));
            }
        }
        /// <summary>
        /// Also compared with == and sent as NotificationMessage&lt;double&gt;. Zero and negative
        /// resolutions are stored unchanged.
        /// </summary>
        public double SawBladeJutoutResolution
        {
            get => _sawBladeJutoutResolution;
            set
            {
                if (_sawBladeJutoutResolution == value)
                    return;
                _sawBladeJutoutResolution = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<double>(this, SawBladeJutoutResolution, "SetSawBladeJutoutResolution"));
            }
        }
        /// <summary>
        /// Calibration flag sent as SetCalibrateStatus. It is separate from
        /// CalibrateScoringUnitStatus.
        /// </summary>
        public bool CalibrateStatus
        {
            get => _calibrateStatus;
            set
            {
                if (_calibrateStatus == value)
                    return;
                _calibrateStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CalibrateStatus, "SetCalibrateStatus"));
            }
        }
        /// <summary>
        /// Flag for the scoring unit, sent as SetCalibrateScoringUnitStatus. It is not linked to
        /// ActivateScoring.
        /// </summary>
        public bool CalibrateScoringUnitStatus
        {
            get => _calibrateScoringUnitStatus;
            set
            {
                if (_calibrateScoringUnitStatus == value)
                    return;
                _calibrateScoringUnitStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CalibrateScoringUnitStatus, "SetCalibrateScoringUnitStatus"));
            }
        }
        /// <summary>
        /// Plain flag broadcast as SetPostformingStatus.
        /// </summary>
        public bool PostformingStatus
        {
            get => _postformingStatus;
            set
            {
                if (_postformingStatus == value)
                    return;
                _postformingStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PostformingStatus, "SetPostformingStatus"));
            }
        }
        /// <summary>
        /// Separate from CalculateStatisticData further down; each has its own field and key.
        /// </summary>
        public bool StatisticStatus
        {
            get => _statisticStatus;
            set
            {
                if (_statisticStatus == value)
                    return;
                _statisticStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, StatisticStatus, "SetStatisticStatus"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetMaintenanceStatus.
        /// </summary>
        public bool MaintenanceStatus
        {
            get => _maintenanceStatus;
            set
            {
                if (_maintenanceStatus == value)
                    return;
                _maintenanceStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MaintenanceStatus, "SetMaintenanceStatus"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetDiagnoseStatus.
        /// </summary>
        public bool DiagnoseStatus
        {
            get => _diagnoseStatus;
            set
            {
                if (_diagnoseStatus == value)
                    return;
                _diagnoseStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, DiagnoseStatus, "SetDiagnoseStatus"));
            }
        }
        /// <summary>
        /// Not tied to TechDataConfigs. Replacing that object does not change this flag.
        /// </summary>
        public bool TechDatabaseStatus
        {
            get => _techDatabaseStatus;
            set
            {
                if (_techDatabaseStatus == value)
                    return;
                _techDatabaseStatus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TechDatabaseStatus, "SetTechDatabaseStatus"));
            }
        }
        /// <summary>
        /// One of six feed modes (vacuum, lifting table, robot, manual, multi, warehouse), of which
        /// at most one can be true. Enabling any one sets the other five to false. Disabling a mode
        /// enables nothing, so all six can be false.
        /// </summary>
        public bool VacuumFeedStatus
        {
            get => _vacuumFeedStatus;
            set
            {
                if (_vacuumFeedStatus == value)
                    return;
                _vacuumFeedStatus = value;
                // The field is written before the others are cleared, so it already reads true
                // when their setters run. Each of them receives false and has no branch leading
                // back here. Their messages go out before SetVacuumFeedStatus.
                if (value)
                {
                    LiftingTableStatus = false;
                    RobotFeedStatus = false;
                    WarehouseStatus = false;
                    ManuelFeedStatus = false;
                    MultiFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, VacuumFeedStatus, "SetVacuumFeedStatus"));
            }
        }
        /// <summary>
        /// Independent of VacuumFeedStatus: the count stays stored and editable while vacuum feed
        /// is off. Zero and negative counts are accepted.
        /// </summary>
        public int VacuumFeedPlaceCount
        {
            get => _vacuumFeedPlaceCount;
            set
            {
                if (_vacuumFeedPlaceCount == value)
                    return;
                _vacuumFeedPlaceCount = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, VacuumFeedPlaceCount, "SetVacuumFeedPlaceCount"));
            }
        }
        /// <summary>
        /// For example, with RobotFeedStatus true, setting this to true stores true and sets
        /// RobotFeedStatus to false, which sends SetRobotFeedStatus. The four modes that are
        /// already false return at their guards. Then SetLiftingTableStatus follows.
        /// </summary>
        public bool LiftingTableStatus
        {
            get => _liftingTableStatus;
            set
            {
                if (_liftingTableStatus == value)
                    return;
                _liftingTableStatus = value;
                if (value)
                {
                    VacuumFeedStatus = false;
                    RobotFeedStatus = false;
                    WarehouseStatus = false;
                    ManuelFeedStatus = false;
                    MultiFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, LiftingTableStatus, "SetLiftingTableStatus"));
            }
        }
        /// <summary>
        /// Keeps its value when LiftingTableStatus is turned off; it is not cleared along with the
        /// lifting table.
        /// </summary>
        public bool LiftingTableAlignmentCrosswise
        {
            get => _liftingTableAlignmentCrosswise;
            set
            {
                if (_liftingTableAlignmentCrosswise == value)
                    return;
                _liftingTableAlignmentCrosswise = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, LiftingTableAlignmentCrosswise, "SetLiftingTableAlignmentCrosswise"));
            }
        }
        /// <summary>
        /// Clears the same five other modes. The order of the assignments below sets the order in
        /// which their messages arrive.
        /// </summary>
        public bool RobotFeedStatus
        {
            get => _robotFeedStatus;
            set
            {
                if (_robotFeedStatus == value)
                    return;
                _robotFeedStatus = value;
                if (value)
                {
                    LiftingTableStatus = false;
                    VacuumFeedStatus = false;
                    WarehouseStatus = false;
                    ManuelFeedStatus = false;
                    MultiFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, RobotFeedStatus, "SetRobotFeedStatus"));
            }
        }
        /// <summary>
        /// Member of the exclusive feed group. The property keeps the Manuel spelling in both its
        /// name and its key, SetManuelFeedStatus.
        /// </summary>
        public bool ManuelFeedStatus
        {
            get => _manuelFeedStatus;
            set
            {
                if (_manuelFeedStatus == value)
                    return;
                _manuelFeedStatus = value;
                if (value)
                {
                    LiftingTableStatus = false;
                    VacuumFeedStatus = false;
                    WarehouseStatus = false;
                    RobotFeedStatus = false;
                    MultiFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ManuelFeedStatus, "SetManuelFeedStatus"));
            }
        }
        /// <summary>
        /// Last member of the feed group defined in this stretch. The sixth, WarehouseStatus, sits
        /// among the path settings but follows the same rule.
        /// </summary>
        public bool MultiFeedStatus
        {
            get => _multiFeedStatus;
            set
            {
                if (_multiFeedStatus == value)
                    return;
                _multiFeedStatus = value;
                if (value)
                {
                    LiftingTableStatus = false;
                    VacuumFeedStatus = false;
                    WarehouseStatus = false;
                    RobotFeedStatus = false;
                    ManuelFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MultiFeedStatus, "SetMultiFeedStatus"));
            }
        }
        /// <summary>
        /// Paths are plain strings with no existence check or normalisation, so "a/b" and "a/b/"
        /// count as different values and each sends SetPathMiniOptimizer.
        /// </summary>
        public string PathMiniOptimizer
        {
            get => _pathMiniOptimizer;
            set
            {
                if (_pathMiniOptimizer == value)
                    return;
                _pathMiniOptimizer = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathMiniOptimizer, "SetPathMiniOptimizer"));
            }
        }
        /// <summary>
        /// Stored and sent as given under SetPathOptimizerArchive. It does not depend on
        /// PathOptimizer.
        /// </summary>
        public string PathOptimizerArchive
        {
            get => _pathOptimizerArchive;
            set
            {
                if (_pathOptimizerArchive == value)
                    return;
                _pathOptimizerArchive = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathOptimizerArchive, "SetPathOptimizerArchive"));
            }
        }
        /// <summary>
        /// Independent path string with key SetPathOptimizerFormat. An empty value is accepted.
        /// </summary>
        public string PathOptimizerFormat
        {
            get => _pathOptimizerFormat;
            set
            {
                if (_pathOptimizerFormat == value)
                    return;
                _pathOptimizerFormat = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathOptimizerFormat, "SetPathOptimizerFormat"));
            }
        }
        /// <summary>
        /// Path string sent as SetPathOptimizerDone. Like the other paths it starts as null.
        /// </summary>
        public string PathOptimizerDone
        {
            get => _pathOptimizerDone;
            set
            {
                if (_pathOptimizerDone == value)
                    return;
                _pathOptimizerDone = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathOptimizerDone, "SetPathOptimizerDone"));
            }
        }
        /// <summary>
        /// Path string with key SetPathCoWin. It is separate from PathCoWinData, and neither is
        /// derived from the other.
        /// </summary>
        public string PathCoWin
        {
            get => _pathCoWin;
            set
            {
                if (_pathCoWin == value)
                    return;
                _pathCoWin = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathCoWin, "SetPathCoWin"));
            }
        }
        /// <summary>
        /// Stored independently of PathCoWin under SetPathCoWinData.
        /// </summary>
        public string PathCoWinData
        {
            get => _pathCoWinData;
            set
            {
                if (_pathCoWinData == value)
                    return;
                _pathCoWinData = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathCoWinData, "SetPathCoWinData"));
            }
        }
        /// <summary>
        /// Path string sent as SetPathLabelLayout whether or not LabelPrintStatus is on.
        /// </summary>
        public string PathLabelLayout
        {
            get => _pathLabelLayout;
            set
            {
                if (_pathLabelLayout == value)
                    return;
                _pathLabelLayout = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathLabelLayout, "SetPathLabelLayout"));
            }
        }
        /// <summary>
        /// Sixth member of the exclusive feed group. Enabling it clears the other five, just as
        /// they clear it. The drive, path and file name below keep their values when it is off.
        /// </summary>
        public bool WarehouseStatus
        {
            get => _warehouseStatus;
            set
            {
                if (_warehouseStatus == value)
                    return;
                _warehouseStatus = value;
                if (value)
                {
                    LiftingTableStatus = false;
                    RobotFeedStatus = false;
                    VacuumFeedStatus = false;
                    ManuelFeedStatus = false;
                    MultiFeedStatus = false;
                }
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, WarehouseStatus, "SetWarehouseStatus"));
            }
        }
        /// <summary>
        /// Drive, path and file name are held as three separate strings and are never joined here.
        /// </summary>
        public string WarehouseDrive
        {
            get => _warehouseDrive;
            set
            {
                if (_warehouseDrive == value)
                    return;
                _warehouseDrive = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, WarehouseDrive, "SetWarehouseDrive"));
            }
        }
        /// <summary>
        /// Broadcast on its own under SetWarehousePath. Changing it does not touch the drive or
        /// file name.
        /// </summary>
        public string WarehousePath
        {
            get => _warehousePath;
            set
            {
                if (_warehousePath == value)
                    return;
                _warehousePath = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, WarehousePath, "SetWarehousePath"));
            }
        }
        /// <summary>
        /// Plain string sent as SetWarehouseFilename. A null-to-empty change counts as a change.
        /// </summary>
        public string WarehouseFilename
        {
            get => _warehouseFilename;
            set
            {
                if (_warehouseFilename == value)
                    return;
                _warehouseFilename = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, WarehouseFilename, "SetWarehouseFilename"));
            }
        }
        /// <summary>
        /// Free-text value sent as SetCoWinReportComponent. It is not checked against the CoWin
        /// paths.
        /// </summary>
        public string CoWinReportComponent
        {
            get => _coWinReportComponent;
            set
            {
                if (_coWinReportComponent == value)
                    return;
                _coWinReportComponent = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CoWinReportComponent, "SetCoWinReportComponent"));
            }
        }
        /// <summary>
        /// Independent string with key SetCoWinReportRemainderComponent.
        /// </summary>
        public string CoWinReportRemainderComponent
        {
            get => _coWinReportRemainderComponent;
            set
            {
                if (_coWinReportRemainderComponent == value)
                    return;
                _coWinReportRemainderComponent = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CoWinReportRemainderComponent, "SetCoWinReportRemainderComponent"));
            }
        }
        /// <summary>
        /// Independent string with key SetCoWinReportRemainderStripe.
        /// </summary>
        public string CoWinReportRemainderStripe
        {
            get => _coWinReportRemainderStripe;
            set
            {
                if (_coWinReportRemainderStripe == value)
                    return;
                _coWinReportRemainderStripe = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CoWinReportRemainderStripe, "SetCoWinReportRemainderStripe"));
            }
        }
        /// <summary>
        /// Separate from PathMiniOptimizer and the other optimizer paths. Each has its own field
        /// and message.
        /// </summary>
        public string PathOptimizer
        {
            get => _pathOptimizer;
            set
            {
                if (_pathOptimizer == value)
                    return;
                _pathOptimizer = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PathOptimizer, "SetPathOptimizer"));
            }
        }
        /// <summary>
        /// Integer settings compare exactly. No bound against the Klemmer values or the table size
        /// is applied.
        /// </summary>
        public int CuttingLengthMax
        {
            get => _cuttingLengthMax;
            set
            {
                if (_cuttingLengthMax == value)
                    return;
                _cuttingLengthMax = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CuttingLengthMax, "SetCuttingLengthMax"));
            }
        }
        /// <summary>
        /// Integer sent as a boxed value under SetKlemmerLength.
        /// </summary>
        public int KlemmerLength
        {
            get => _klemmerLength;
            set
            {
                if (_klemmerLength == value)
                    return;
                _klemmerLength = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, KlemmerLength, "SetKlemmerLength"));
            }
        }
        /// <summary>
        /// Integer sent as SetKlemmerWidth. It is not checked against KlemmerLength.
        /// </summary>
        public int KlemmerWidth
        {
            get => _klemmerWidth;
            set
            {
                if (_klemmerWidth == value)
                    return;
                _klemmerWidth = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, KlemmerWidth, "SetKlemmerWidth"));
            }
        }
        /// <summary>
        /// Klemmer1 to Klemmer15 are fifteen separate properties, each with its own field and a key
        /// from SetKlemmer1 to SetKlemmer15, not a collection. Code that walks through them has to
        /// name each one.
        /// </summary>
        public int Klemmer1
        {
            get => _klemmer1;
            set
            {
                if (_klemmer1 == value)
                    return;
                _klemmer1 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer1, "SetKlemmer1"));
            }
        }
        /// <summary>
        /// Same integer pattern as Klemmer1; only the field and the key SetKlemmer2 differ.
        /// </summary>
        public int Klemmer2
        {
            get => _klemmer2;
            set
            {
                if (_klemmer2 == value)
                    return;
                _klemmer2 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer2, "SetKlemmer2"));
            }
        }
        /// <summary>
        /// Stored and sent as SetKlemmer3 with no relation to the neighbouring numbers.
        /// </summary>
        public int Klemmer3
        {
            get => _klemmer3;
            set
            {
                if (_klemmer3 == value)
                    return;
                _klemmer3 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer3, "SetKlemmer3"));
            }
        }
        public int Klemmer4
        {
            get => _klemmer4;
            set
            {
                if (_klemmer4 == value)
                    return;
                _klemmer4 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer4, "SetKlemmer4"));
            }
        }
        public int Klemmer5
        {
            get => _klemmer5;
            set
            {
                if (_klemmer5 == value)
                    return;
                _klemmer5 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer5, "SetKlemmer5"));
            }
        }
        /// <summary>
        /// Middle of the numbered series; its value is independent of the entries before and after
        /// it.
        /// </summary>
        public int Klemmer6
        {
            get => _klemmer6;
            set
            {
                if (_klemmer6 == value)
                    return;
                _klemmer6 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer6, "SetKlemmer6"));
            }
        }
        public int Klemmer7
        {
            get => _klemmer7;
            set
            {
                if (_klemmer7 == value)
                    return;
                _klemmer7 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer7, "SetKlemmer7"));
            }
        }
        public int Klemmer8
        {
            get => _klemmer8;
            set
            {
                if (_klemmer8 == value)
                    return;
                _klemmer8 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer8, "SetKlemmer8"));
            }
        }
        public int Klemmer9
        {
            get => _klemmer9;
            set
            {
                if (_klemmer9 == value)
                    return;
                _klemmer9 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer9, "SetKlemmer9"));
            }
        }
        /// <summary>
        /// Numbered entry with key SetKlemmer10. No ordering between the numbered values is
        /// enforced.
        /// </summary>
        public int Klemmer10
        {
            get => _klemmer10;
            set
            {
                if (_klemmer10 == value)
                    return;
                _klemmer10 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer10, "SetKlemmer10"));
            }
        }
        public int Klemmer11
        {
            get => _klemmer11;
            set
            {
                if (_klemmer11 == value)
                    return;
                _klemmer11 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer11, "SetKlemmer11"));
            }
        }
        public int Klemmer12
        {
            get => _klemmer12;
            set
            {
                if (_klemmer12 == value)
                    return;
                _klemmer12 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer12, "SetKlemmer12"));
            }
        }
        public int Klemmer13
        {
            get => _klemmer13;
            set
            {
                if (_klemmer13 == value)
                    return;
                _klemmer13 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer13, "SetKlemmer13"));
            }
        }
        public int Klemmer14
        {
            get => _klemmer14;
            set
            {
                if (_klemmer14 == value)
                    return;
                _klemmer14 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer14, "SetKlemmer14"));
            }
        }
        /// <summary>
        /// Last of the numbered series. There is no count property, so adding another entry needs a
        /// new field, property and key.
        /// </summary>
        public int Klemmer15
        {
            get => _klemmer15;
            set
            {
                if (_klemmer15 == value)
                    return;
                _klemmer15 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, Klemmer15, "SetKlemmer15"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetBtnAutoTrimming. It is not linked to TrimmingLimit.
        /// </summary>
        public bool BtnAutoTrimming
        {
            get => _btnAutoTrimming;
            set
            {
                if (_btnAutoTrimming == value)
                    return;
                _btnAutoTrimming = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, BtnAutoTrimming, "SetBtnAutoTrimming"));
            }
        }
        /// <summary>
        /// Rated and overload currents are stored independently; no ordering between them is
        /// enforced here.
        /// </summary>
        public int SawCurrentRated
        {
            get => _sawCurrentRated;
            set
            {
                if (_sawCurrentRated == value)
                    return;
                _sawCurrentRated = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawCurrentRated, "SetSawCurrentRated"));
            }
        }
        /// <summary>
        /// Sent as SetSawCurrentOverload. It may be set lower than SawCurrentRated without any
        /// correction.
        /// </summary>
        public int SawCurrentOverload
        {
            get => _sawCurrentOverload;
            set
            {
                if (_sawCurrentOverload == value)
                    return;
                _sawCurrentOverload = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawCurrentOverload, "SetSawCurrentOverload"));
            }
        }
        /// <summary>
        /// The minimum and maximum revolutions are independent integers. Setting the minimum above
        /// the maximum is accepted.
        /// </summary>
        public int SawRevolutionMin
        {
            get => _sawRevolutionMin;
            set
            {
                if (_sawRevolutionMin == value)
                    return;
                _sawRevolutionMin = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawRevolutionMin, "SetSawRevolutionMin"));
            }
        }
        /// <summary>
        /// Integer sent as SetSawRevolutionMax. It is not compared with SawRevolutionMin.
        /// </summary>
        public int SawRevolutionMax
        {
            get => _sawRevolutionMax;
            set
            {
                if (_sawRevolutionMax == value)
                    return;
                _sawRevolutionMax = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawRevolutionMax, "SetSawRevolutionMax"));
            }
        }
        /// <summary>
        /// This flag does not enable or clear any of the four speed bounds below; they keep their
        /// values either way.
        /// </summary>
        public bool ForwardSpeed
        {
            get => _forwardSpeed;
            set
            {
                if (_forwardSpeed == value)
                    return;
                _forwardSpeed = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ForwardSpeed, "SetForwardSpeed"));
            }
        }
        /// <summary>
        /// The Min1/Max1 and Min2/Max2 pairs are stored independently of one another and of
        /// ForwardSpeed. They are compared with Equals, so NaN counts as equal to NaN.
        /// </summary>
        public double ForwardSpeedMin1
        {
            get => _forwardSpeedMin1;
            set
            {
                if (_forwardSpeedMin1.Equals(value))
                    return;
                _forwardSpeedMin1 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ForwardSpeedMin1, "SetForwardSpeedMin1"));
            }
        }
        /// <summary>
        /// Upper bound of the first pair, sent as SetForwardSpeedMax1. It is not checked against
        /// ForwardSpeedMin1.
        /// </summary>
        public double ForwardSpeedMax1
        {
            get => _forwardSpeedMax1;
            set
            {
                if (_forwardSpeedMax1.Equals(value))
                    return;
                _forwardSpeedMax1 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ForwardSpeedMax1, "SetForwardSpeedMax1"));
            }
        }
        /// <summary>
        /// Lower bound of the second pair with key SetForwardSpeedMin2.
        /// </summary>
        public double ForwardSpeedMin2
        {
            get => _forwardSpeedMin2;
            set
            {
                if (_forwardSpeedMin2.Equals(value))
                    return;
                _forwardSpeedMin2 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ForwardSpeedMin2, "SetForwardSpeedMin2"));
            }
        }
        /// <summary>
        /// Upper bound of the second pair with key SetForwardSpeedMax2.
        /// </summary>
        public double ForwardSpeedMax2
        {
            get => _forwardSpeedMax2;
            set
            {
                if (_forwardSpeedMax2.Equals(value))
                    return;
                _forwardSpeedMax2 = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ForwardSpeedMax2, "SetForwardSpeedMax2"));
            }
        }
        /// <summary>
        /// Double sent as SetPreassureKlemmer, keeping the property's spelling in the key.
        /// </summary>
        public double PreassureKlemmer
        {
            get => _preassureKlemmer;
            set
            {
                if (_preassureKlemmer.Equals(value))
                    return;
                _preassureKlemmer = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PreassureKlemmer, "SetPreassureKlemmer"));
            }
        }
        /// <summary>
        /// Double sent as SetPreassurePress. It is independent of PreassureKlemmer.
        /// </summary>
        public double PreassurePress
        {
            get => _preassurePress;
            set
            {
                if (_preassurePress.Equals(value))
                    return;
                _preassurePress = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, PreassurePress, "SetPreassurePress"));
            }
        }
        /// <summary>
        /// Scoring revolution bounds follow the same independent min/max pattern as the saw
        /// revolutions.
        /// </summary>
        public int ScoringRevolutionMin
        {
            get => _scoringRevolutionMin;
            set
            {
                if (_scoringRevolutionMin == value)
                    return;
                _scoringRevolutionMin = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ScoringRevolutionMin, "SetScoringRevolutionMin"));
            }
        }
        /// <summary>
        /// Sent as SetScoringRevolutionMax without comparison to the minimum.
        /// </summary>
        public int ScoringRevolutionMax
        {
            get => _scoringRevolutionMax;
            set
            {
                if (_scoringRevolutionMax == value)
                    return;
                _scoringRevolutionMax = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ScoringRevolutionMax, "SetScoringRevolutionMax"));
            }
        }
        /// <summary>
        /// A free string rather than an enum, so any text is accepted and broadcast as
        /// SetControllerType.
        /// </summary>
        public string ControllerType
        {
            get => _controllerType;
            set
            {
                if (_controllerType == value)
                    return;
                _controllerType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ControllerType, "SetControllerType"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetTensionCutOut.
        /// </summary>
        public bool TensionCutOut
        {
            get => _tensionCutOut;
            set
            {
                if (_tensionCutOut == value)
                    return;
                _tensionCutOut = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TensionCutOut, "SetTensionCutOut"));
            }
        }
        /// <summary>
        /// Not linked to MiterCutProgStatus; each flag changes only itself.
        /// </summary>
        public bool MiterCuts
        {
            get => _miterCuts;
            set
            {
                if (_miterCuts == value)
                    return;
                _miterCuts = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MiterCuts, "SetMiterCuts"));
            }
        }
        /// <summary>
        /// Double sent as SetAdjacentSide, with no range applied.
        /// </summary>
        public double AdjacentSide
        {
            get => _adjacentSide;
            set
            {
                if (_adjacentSide.Equals(value))
                    return;
                _adjacentSide = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AdjacentSide, "SetAdjacentSide"));
            }
        }
        /// <summary>
        /// Double sent as SetCalibrateMass. It is stored whether or not CalibrateStatus is on.
        /// </summary>
        public double CalibrateMass
        {
            get => _calibrateMass;
            set
            {
                if (_calibrateMass.Equals(value))
                    return;
                _calibrateMass = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CalibrateMass, "SetCalibrateMass"));
            }
        }
        /// <summary>
        /// Double sent as SetRotationDistance.
        /// </summary>
        public double RotationDistance
        {
            get => _rotationDistance;
            set
            {
                if (_rotationDistance.Equals(value))
                    return;
                _rotationDistance = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, RotationDistance, "SetRotationDistance"));
            }
        }
        /// <summary>
        /// Despite its Type suffix this is a bool, so it has only two states and is boxed into an
        /// untyped message, unlike the int-cast enum types such as SawBladeJutoutType.
        /// </summary>
        public bool SawbladeOverhangType
        {
            get => _sawbladeOverhangType;
            set
            {
                if (_sawbladeOverhangType == value)
                    return;
                _sawbladeOverhangType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawbladeOverhangType, "SetSawbladeOverhangType"));
            }
        }
        /// <summary>
        /// Double sent as SetRotationAxisStickOut. It is separate from the resolution below.
        /// </summary>
        public double RotationAxisStickOut
        {
            get => _rotationAxisStickOut;
            set
            {
                if (_rotationAxisStickOut.Equals(value))
                    return;
                _rotationAxisStickOut = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, RotationAxisStickOut, "SetRotationAxisStickOut"));
            }
        }
        /// <summary>
        /// Double sent as SetRotationAxisStickOutResolution. Zero is accepted.
        /// </summary>
        public double RotationAxisStickOutResolution
        {
            get => _rotationAxisStickOutResolution;
            set
            {
                if (_rotationAxisStickOutResolution.Equals(value))
                    return;
                _rotationAxisStickOutResolution = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, RotationAxisStickOutResolution, "SetRotationAxisStickOutResolution"));
            }
        }
        /// <summary>
        /// Scoring switch sent as SetActivateScoring. The scoring revolution limits keep their
        /// values when it is off.
        /// </summary>
        public bool ActivateScoring
        {
            get => _activateScoring;
            set
            {
                if (_activateScoring == value)
                    return;
                _activateScoring = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ActivateScoring, "SetActivateScoring"));
            }
        }
        /// <summary>
        /// Plain flag sent as SetInsertRabbet.
        /// </summary>
        public bool InsertRabbet
        {
            get => _insertRabbet;
            set
            {
                if (_insertRabbet == value)
                    return;
                _insertRabbet = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, InsertRabbet, "SetInsertRabbet"));
            }
        }
        /// <summary>
        /// The aluminium saw settings below keep their stored values when this is false; none of
        /// them are cleared on deactivation.
        /// </summary>
        public bool ActivateAluSaw
        {
            get => _activateAluSaw;
            set
            {
                if (_activateAluSaw == value)
                    return;
                _activateAluSaw = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, ActivateAluSaw, "SetActivateAluSaw"));
            }
        }
        /// <summary>
        /// A string rather than an enum, so any text is stored and sent as SetAluSawType.
        /// </summary>
        public string AluSawType
        {
            get => _aluSawType;
            set
            {
                if (_aluSawType == value)
                    return;
                _aluSawType = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawType, "SetAluSawType"));
            }
        }
        /// <summary>
        /// Integer sent as SetAluSawDistance.
        /// </summary>
        public int AluSawDistance
        {
            get => _aluSawDistance;
            set
            {
                if (_aluSawDistance == value)
                    return;
                _aluSawDistance = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawDistance, "SetAluSawDistance"));
            }
        }
        /// <summary>
        /// Double sent as SetAluSawSlot and compared with Equals.
        /// </summary>
        public double AluSawSlot
        {
            get => _aluSawSlot;
            set
            {
                if (_aluSawSlot.Equals(value))
                    return;
                _aluSawSlot = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawSlot, "SetAluSawSlot"));
            }
        }
        /// <summary>
        /// Correction value sent as SetAluSawCuttingCorrection. Negative values pass unchanged.
        /// </summary>
        public double AluSawCuttingCorrection
        {
            get => _aluSawCuttingCorrection;
            set
            {
                if (_aluSawCuttingCorrection.Equals(value))
                    return;
                _aluSawCuttingCorrection = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawCuttingCorrection, "SetAluSawCuttingCorrection"));
            }
        }
        /// <summary>
        /// Minimal and optimal cut values are independent doubles; no ordering between them is
        /// enforced.
        /// </summary>
        public double AluSawCutMinimal
        {
            get => _aluSawCutMinimal;
            set
            {
                if (_aluSawCutMinimal.Equals(value))
                    return;
                _aluSawCutMinimal = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawCutMinimal, "SetAluSawCutMinimal"));
            }
        }
        /// <summary>
        /// Double sent as SetAluSawCutOptimal.
        /// </summary>
        public double AluSawCutOptimal
        {
            get => _aluSawCutOptimal;
            set
            {
                if (_aluSawCutOptimal.Equals(value))
                    return;
                _aluSawCutOptimal = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawCutOptimal, "SetAluSawCutOptimal"));
            }
        }
        /// <summary>
        /// The long and short start-ban values are independent integers with separate keys.
        /// </summary>
        public int AluSawStartBanLong
        {
            get => _aluSawStartBanLong;
            set
            {
                if (_aluSawStartBanLong == value)
                    return;
                _aluSawStartBanLong = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawStartBanLong, "SetAluSawStartBanLong"));
            }
        }
        /// <summary>
        /// Integer sent as SetAluSawStartBanShort.
        /// </summary>
        public int AluSawStartBanShort
        {
            get => _aluSawStartBanShort;
            set
            {
                if (_aluSawStartBanShort == value)
                    return;
                _aluSawStartBanShort = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawStartBanShort, "SetAluSawStartBanShort"));
            }
        }
        /// <summary>
        /// Flag sent as SetAluSawNoCut. It does not change ActivateAluSaw.
        /// </summary>
        public bool AluSawNoCut
        {
            get => _aluSawNoCut;
            set
            {
                if (_aluSawNoCut == value)
                    return;
                _aluSawNoCut = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AluSawNoCut, "SetAluSawNoCut"));
            }
        }
        /// <summary>
        /// Integer sent as SetTrimmingLimit. It has no tie to BtnAutoTrimming.
        /// </summary>
        public int TrimmingLimit
        {
            get => _trimmingLimit;
            set
            {
                if (_trimmingLimit == value)
                    return;
                _trimmingLimit = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, TrimmingLimit, "SetTrimmingLimit"));
            }
        }
        /// <summary>
        /// The deviation value below keeps its value while this flag is off.
        /// </summary>
        public bool SawBladeDeviationActivate
        {
            get => _sawBladeDeviationActivate;
            set
            {
                if (_sawBladeDeviationActivate == value)
                    return;
                _sawBladeDeviationActivate = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawBladeDeviationActivate, "SetSawBladeDeviationActivate"));
            }
        }
        /// <summary>
        /// Integer sent as SetSawBladeDeviationValue, whether or not the deviation is activated.
        /// </summary>
        public int SawBladeDeviationValue
        {
            get => _sawBladeDeviationValue;
            set
            {
                if (_sawBladeDeviationValue == value)
                    return;
                _sawBladeDeviationValue = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawBladeDeviationValue, "SetSawBladeDeviationValue"));
            }
        }
        /// <summary>
        /// Integer sent as SetMaterialSliderMinus.
        /// </summary>
        public int MaterialSliderMinus
        {
            get => _materialSliderMinus;
            set
            {
                if (_materialSliderMinus == value)
                    return;
                _materialSliderMinus = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, MaterialSliderMinus, "SetMaterialSliderMinus"));
            }
        }
        public RangeValue<double> MaterialSliderCalibrateRangeValue
        {
            get => _materialSliderCalibrateRangeValue;
            set
            {
                // Uses the static object.Equals, which accepts null on either side and otherwise
                // defers to the range object's own Equals.
                if (Equals(_materialSliderCalibrateRangeValue, value))
                    return;
                // The change handler moves from the old range object to the new one. Edits inside
                // the current range then set Modified, and a range replaced here no longer does.
                // Assigning null leaves nothing subscribed.
                if (_materialSliderCalibrateRangeValue != null)
                    _materialSliderCalibrateRangeValue.PropertyChanged -= OnModifiedPropertyChanged;
                _materialSliderCalibrateRangeValue = value;
                if (_materialSliderCalibrateRangeValue != null)
                    _materialSliderCalibrateRangeValue.PropertyChanged += OnModifiedPropertyChanged;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                // The message carries the range object itself under
                // SetMaterialSliderCalibrateRangeValue.
                Messenger.Default.Send(new NotificationMessage(this, MaterialSliderCalibrateRangeValue, "SetMaterialSliderCalibrateRangeValue"));
            }
        }
        /// <summary>
        /// Not compared with SawBladeJutoutAxisDistance. Unlike those two jutout doubles, it is
        /// sent as an untyped message.
        /// </summary>
        public double SawBladeJutoutMaximum
        {
            get => _sawBladeJutoutMaximum;
            set
            {
                if (_sawBladeJutoutMaximum.Equals(value))
                    return;
                _sawBladeJutoutMaximum = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawBladeJutoutMaximum, "SetSawBladeJutoutMaximum"));
            }
        }
        /// <summary>
        /// Direction flag sent as SetSawCarriageDirectionRightLeft.
        /// </summary>
        public bool SawCarriageDirectionRightLeft
        {
            get => _sawCarriageDirectionRightLeft;
            set
            {
                if (_sawCarriageDirectionRightLeft == value)
                    return;
                _sawCarriageDirectionRightLeft = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, SawCarriageDirectionRightLeft, "SetSawCarriageDirectionRightLeft"));
            }
        }
        /// <summary>
        /// The bool is compared with Equals, which gives the same result as == for bool. Key:
        /// SetCalculateStatisticData.
        /// </summary>
        public bool CalculateStatisticData
        {
            get => _calculateStatisticData;
            set
            {
                if (_calculateStatisticData.Equals(value))
                    return;
                _calculateStatisticData = value;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, CalculateStatisticData, "SetCalculateStatisticData"));
            }
        }
        /// <summary>
        /// Never sets Modified. Its message is a NotificationMessage&lt;int&gt; built without a
        /// sender, so receivers cannot tell which model sent it.
        /// </summary>
        public int ConfigBtnIndex
        {
            get => _configBtnIndex;
            set
            {
                if (_configBtnIndex == value)
                    return;
                _configBtnIndex = value;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<int>(ConfigBtnIndex, "SetConfigBtnIndex"));
            }
        }
        /// <summary>
        /// The setter does not set Modified itself; only later property changes on the assigned
        /// object do, through OnModifiedPropertyChanged. The message carries the object, possibly
        /// null, under SetCommunication and has no sender.
        /// </summary>
        public CommunicationConfigs CommunicationConfigs
        {
            get => _communicationConfigs;
            set
            {
                if (_communicationConfigs == value)
                    return;
                // Detaching from the outgoing object first stops its later changes from marking
                // this model as modified.
                if (_communicationConfigs != null)
                    _communicationConfigs.PropertyChanged -= OnModifiedPropertyChanged;
                _communicationConfigs = value;
                if (_communicationConfigs != null)
                    _communicationConfigs.PropertyChanged += OnModifiedPropertyChanged;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<CommunicationConfigs>(CommunicationConfigs, "SetCommunication"));
            }
        }
        public ObservableCollection<TechdataUseType> TechdataUseTypeCollection
        {
            get => _techdataUseTypeCollection;
            // Delegates to the inherited Set helper instead of the hand-written pattern. It
            // neither sets Modified nor sends a message.
            set => Set(() => TechdataUseTypeCollection, ref _techdataUseTypeCollection, value);
        }
        public TechDataConfigs TechDataConfigs
        {
            get => _techDataConfigs;
            set
            {
                // Subscribes in two ways, through the PropertyChanged event and through
                // AddPropertyChangedHandler, and removes both in the same pairing before the field
                // changes. The message key is SetTechData.
                if (_techDataConfigs == value)
                    return;
                if (_techDataConfigs != null)
                {
                    _techDataConfigs.PropertyChanged -= OnModifiedPropertyChanged;
                    _techDataConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                }
                _techDataConfigs = value;
                if (_techDataConfigs != null)
                {
                    _techDataConfigs.PropertyChanged += OnModifiedPropertyChanged;
                    _techDataConfigs.AddPropertyChangedHandler(OnModifiedPropertyChanged);
                }
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<TechDataConfigs>(TechDataConfigs, "SetTechData"));
            }
        }
        /// <summary>
        /// Uses only the AddPropertyChangedHandler/RemovePropertyChangedHandler pair, not the
        /// PropertyChanged event. Its key, SetTableData, differs from the property name.
        /// </summary>
        public TableConfigs TableConfigs
        {
            get => _tableConfigs;
            set
            {
                if (_tableConfigs == value)
                    return;
                if (_tableConfigs != null)
                    _tableConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                _tableConfigs = value;
                if (_tableConfigs != null)
                    _tableConfigs.AddPropertyChangedHandler(OnModifiedPropertyChanged);
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<TableConfigs>(TableConfigs, "SetTableData"));
            }
        }
        /// <summary>
        /// Watches the object only through its PropertyChanged event, like CommunicationConfigs.
        /// The key is SetPostProcess.
        /// </summary>
        public PostProcessConfigs PostProcessConfigs
        {
            get => _postProcessConfigs;
            set
            {
                if (_postProcessConfigs == value)
                    return;
                if (_postProcessConfigs != null)
                    _postProcessConfigs.PropertyChanged -= OnModifiedPropertyChanged;
                _postProcessConfigs = value;
                if (_postProcessConfigs != null)
                    _postProcessConfigs.PropertyChanged += OnModifiedPropertyChanged;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<PostProcessConfigs>(PostProcessConfigs, "SetPostProcess"));
            }
        }
        /// <summary>
        /// Uses the handler-method pair, like TableConfigs. The key is SetSawAxisData, and the
        /// message carries no sender.
        /// </summary>
        public SawAxisConfigs SawAxisConfigs
        {
            get => _sawAxisConfigs;
            set
            {
                if (_sawAxisConfigs == value)
                    return;
                if (_sawAxisConfigs != null)
                    _sawAxisConfigs.RemovePropertyChangedHandler(OnModifiedPropertyChanged);
                _sawAxisConfigs = value;
                if (_sawAxisConfigs != null)
                    _sawAxisConfigs.AddPropertyChangedHandler(OnModifiedPropertyChanged);
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage<SawAxisConfigs>(SawAxisConfigs, "SetSawAxisData"));
            }
        }
        /// <summary>
        /// Enabling this clears AutomaticPlanProcess, but the AutomaticPlanProcess setter does not
        /// clear this flag. For example, setting this to true and then AutomaticPlanProcess to true
        /// leaves both true.
        /// </summary>
        public bool AutomaticTurnTableStatus
        {
            get => _automaticTurnTableStatus;
            set
            {
                if (_automaticTurnTableStatus == value)
                    return;
                _automaticTurnTableStatus = value;
                if (value)
                    AutomaticPlanProcess = false;
                Modified = true;
                OnPropertyChanged();
                if (DisableNotification)
                    return;
                Messenger.Default.Send(new NotificationMessage(this, AutomaticTurnTableStatus, "SetAutomaticTurnTableStatus"));
            }
        }
        /// <summary>
        /// Shared handler attached to every watched config object. It ignores the sender and the
        /// property name, so any change in any of those objects sets Modified. It is public, and
        /// detaching works only when this same method is passed again.
        /// </summary>
        public void OnModifiedPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Modified = true;
        }
        /// <summary>
        /// Has no equality guard, so every assignment, even true over true, raises PropertyChanged.
        /// Nothing in this class ever sets it back to false; that is left to callers.
        /// </summary>
        public bool Modified
        {
            get => _modified;
            set
            {
                _modified = value;
                OnPropertyChanged();
            }
        }
        #endregion Properties

        #region Fields

        private MeasureUnitType _currentMeasureUnitType;
        private MeasureUnits _measureUnits;
        /// <summary>
        /// Starts null until a unit is assigned, either directly or through CurrentMeasureUnitType.
        /// Once it holds a unit it stays non-null, because the setter drops null.
        /// </summary>
        private MeasureUnit _currentMeasureUnit;

        /// <summary>
        /// The identification strings start as null, not empty, so the first assignment of ""
        /// already counts as a change.
        /// </summary>
        private string _customer;
        private string _type;
        private string _machineNr;
        private string _yearBuild;
        private string _servicePassword;
        private bool _demoMode;
        private bool _validConfiguration;

        private ObservableCollection<BrandingType> _brandingTypeCollection;
        private BrandingType _brandingType;

        private ObservableCollection<PasswordSelType> _passwordTypeCollection;
        /// <summary>
        /// Starts at the enum's default value, 0. No password is copied into Password until
        /// PasswordSelType is assigned.
        /// </summary>
        private PasswordSelType _passwordSelType;
        /// <summary>
        /// Filled with the four seeded kinds in the constructor. The Password setter adds any
        /// further kind it meets.
        /// </summary>
        private ObservableDictionary<PasswordSelType, string> _passwords;
        private string _password;
        
        private string _softkeysConfiguration;
        private string _hardwareConfiguration;

        private double _tableHeigth;
        private double _tableWidth;
        private double _lateralPresserMaximum;

        /// <summary>
        /// Every feature flag starts false, so assigning false to a flag that has never been set
        /// sends nothing.
        /// </summary>
        private bool _singleCutProgStatus;
        private bool _stripeProgStatus;
        private bool _formatProgStatus;
        private bool _nutProgStatus;
        private bool _miterCutProgStatus;
        private bool _cutoutsProgStatus;
        private bool _manualCuttingPlanStatus;
        private bool _manualCuttingPlanExtensionStatus;
        private bool _optimizeStatus;
        private bool _cuttingPlanStatus;
        private bool _intelligentStripeStackingStatus;
        private bool _automaticPlanProcess;
        private bool _chippingAvailable;
        private bool _barcodeScannerAvailable;
        private bool _tensionfreeImersionAvailable;
        private bool _labelPrintStatus;

        private ObservableCollection<PrinterType> _printerTypeCollection;
        private PrinterType _printerType;

        private ObservableCollection<SawBladeType> _sawBladeTypeCollection;
        private SawBladeType _sawBladeType;

        private ObservableCollection<SawBladeJutoutType> _sawBladeJutoutTypeCollection;
        private SawBladeJutoutType _sawBladeJutoutType;
        private double _sawBladeJutoutAxisDistance;
        private double _sawBladeJutoutResolution;

        private bool _calibrateStatus;
        private bool _calibrateScoringUnitStatus;
        private bool _postformingStatus;
        private bool _statisticStatus;
        private bool _maintenanceStatus;
        private bool _diagnoseStatus;
        private bool _techDatabaseStatus;
        /// <summary>
        /// This field, together with _liftingTableStatus, _robotFeedStatus, _manuelFeedStatus,
        /// _multiFeedStatus and _warehouseStatus, forms the exclusive feed group kept by their
        /// setters.
        /// </summary>
        private bool _vacuumFeedStatus;
        private int _vacuumFeedPlaceCount;
        private bool _liftingTableStatus;
        private bool _liftingTableAlignmentCrosswise;
        private bool _robotFeedStatus;
        private bool _manuelFeedStatus;
        private bool _multiFeedStatus;
        

        private string _pathMiniOptimizer;
        private string _pathOptimizerArchive;
        private string _pathOptimizerFormat;
        private string _pathOptimizerDone;
        private string _pathCoWin;
        private string _pathCoWinData;
        private string _pathLabelLayout;
        
        private bool _warehouseStatus;
        private string _warehouseDrive;
        private string _warehousePath;
        private string _warehouseFilename;
        private string _coWinReportComponent;
        private string _coWinReportRemainderComponent;
        private string _coWinReportRemainderStripe;
        private string _pathOptimizer;
        
        private int _cuttingLengthMax;
        private int _klemmerLength;
        private int _klemmerWidth;
        /// <summary>
        /// Fifteen numbered fields back Klemmer1 to Klemmer15, and all start at 0.
        /// </summary>
        private int _klemmer1;
        private int _klemmer2;
        private int _klemmer3;
        private int _klemmer4;
        private int _klemmer5;
        private int _klemmer6;
        private int _klemmer7;
        private int _klemmer8;
        private int _klemmer9;
        private int _klemmer10;
        private int _klemmer11;
        private int _klemmer12;
        private int _klemmer13;
        private int _klemmer14;
        private int _klemmer15;
        private bool _btnAutoTrimming;
        private int _sawCurrentRated;
        private int _sawCurrentOverload;
        private int _sawRevolutionMin;
        private int _sawRevolutionMax;
        private bool _forwardSpeed;
        private double _forwardSpeedMin1;
        private double _forwardSpeedMax1;
        private double _forwardSpeedMin2;
        private double _forwardSpeedMax2;
        private double _preassureKlemmer;
        private double _preassurePress;
        private int _scoringRevolutionMin;
        private int _scoringRevolutionMax;
        private string _controllerType;
        private bool _tensionCutOut;
        private bool _miterCuts;
        private double _adjacentSide;
        private double _calibrateMass;
        private double _rotationDistance;
        private bool _sawbladeOverhangType;
        private double _rotationAxisStickOut;
        private double _rotationAxisStickOutResolution;
        private bool _activateScoring;
        private bool _insertRabbet;
        private bool _activateAluSaw;
        private string _aluSawType;
        private int _aluSawDistance;
        private double _aluSawSlot;
        private double _aluSawCuttingCorrection;
        private double _aluSawCutMinimal;
        private double _aluSawCutOptimal;
        private int _aluSawStartBanLong;
        private int _aluSawStartBanShort;
        private bool _aluSawNoCut;
        private int _trimmingLimit;
        private bool _sawBladeDeviationActivate;
        private int _sawBladeDeviationValue;
        private int _materialSliderMinus;
        /// <summary>
        /// Set in the constructor, so it is non-null unless null is assigned through the property.
        /// </summary>
        private RangeValue<double> _materialSliderCalibrateRangeValue;
        private double _sawBladeJutoutMaximum;
        private bool _sawCarriageDirectionRightLeft;
        private bool _calculateStatisticData;

        private int _configBtnIndex;
        /// <summary>
        /// The config objects start null. Their setters accept null and, in that case, detach from
        /// the old object without attaching to anything.
        /// </summary>
        private CommunicationConfigs _communicationConfigs;
        private ObservableCollection<TechdataUseType> _techdataUseTypeCollection;
        private TechDataConfigs _techDataConfigs;
        private TableConfigs _tableConfigs;
        private PostProcessConfigs _postProcessConfigs;
        private SawAxisConfigs _sawAxisConfigs;

        private bool _automaticTurnTableStatus;

        /// <summary>
        /// Starts false. The class itself only ever assigns true to it.
        /// </summary>
        private bool _modified;
        #endregion Fields
    }
}
