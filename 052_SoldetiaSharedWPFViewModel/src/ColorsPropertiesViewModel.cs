/*
 * Stores the colours, border thicknesses and background opacity of the layout views and announces
 * edits through the MVVM Light default messenger. Each property has its own backing field and a
 * notification string formed from "Set" plus the property name, which is what receivers match on.
 * The protected _isLoading flag is the only switch between a silent fill and a broadcast edit, and
 * assignments made while it is set are never sent afterwards.
 */
using System.Windows.Media;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// The layout colours, border thicknesses and background opacity of ColorSettings. Every setter
    /// follows the rule of the other settings models: return early if the value is unchanged,
    /// store it, notify the screen, then broadcast "Set…" unless _isLoading is set.
    /// </summary>
    public class ColorsPropertiesViewModel : BaseViewModel
    {
        #region Private-Member

        /// <summary>
        /// While true, setters still store values and raise PropertyChanged but send no message;
        /// nothing in this class sets or clears it.
        /// </summary>
        protected bool _isLoading;
        protected ColorsFileHandler _colorsFile;
        /// <summary>
        /// Color and double fields start at their type defaults until the first assignment.
        /// </summary>
        Color _matSliderBgClr;
        Color _matSliderBorderClr;
        double _matSliderBorderThickness;
        Color _clampsBgClr;
        Color _clampsBorderClr;
        double _clampsBorderThickness;
        Color _tableBgClr;
        Color _tableBorderClr;
        double _tableBorderThickness;
        Color _tableCentralBgClr;
        Color _tableCentralBorderClr;
        double _tableCentralBorderThickness;
        Color _tableHovercraftBgClr;
        Color _tableHovercraftBorderClr;
        double _tableHovercraftBorderThickness;
        Color _tableSideBgClr;
        Color _tableSideBorderClr;
        double _tableSideBorderThickness;
        Color _overviewDoneClr;
        Color _overviewOnMachineClr;
        Color _overviewBorderClr;
        double _overviewBorderThickness;
        Color _planStatusDoneClr;
        Color _planStatusInProgressClr;
        Color _planBorderClr;
        double _planBorderThickness;
        double _backgroundOpacity;
        Color _sawLineBgClr;
        Color _sawLineBorderClr;
        double _sawLineBorderThickness;
        Color _materialBgClr;
        Color _materialBorderClr;
        double _materialBorderThickness;
        Color _leftOverReadyClr;
        Color _leftOverErrorClr;

        #endregion

        public Color MatSliderBgClr
        {
            get { return _matSliderBgClr; }
            set
            {
                // Returning first means an unchanged value raises neither PropertyChanged nor a
                // message, which also stops a round trip in which a receiver writes the same value
                // back.
                if (_matSliderBgClr.Equals(value))
                {
                    return;
                }
                _matSliderBgClr = value;
                // Notification comes before the _isLoading check, so the screen follows loaded
                // values even when no message is sent.
                OnPropertyChanged("MatSliderBgClr");
                if (_isLoading)
                {
                    return;
                }
                // Messenger.Default.Send delivers to registered recipients synchronously, so their
                // handlers run before this setter returns.
                Messenger.Default.Send(new NotificationMessage(this, MatSliderBgClr, "SetMatSliderBgClr"));
            }
        }

        public Color MatSliderBorderClr
        {
            get { return _matSliderBorderClr; }
            set
            {
                if (_matSliderBorderClr.Equals(value))
                {
                    return;
                }
                _matSliderBorderClr = value;
                OnPropertyChanged("MatSliderBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // The value goes in boxed as the message's target argument; receivers tell the
                // settings apart only by the notification string, here "SetMatSliderBorderClr".
                Messenger.Default.Send(new NotificationMessage(this, MatSliderBorderClr, "SetMatSliderBorderClr"));
            }
        }

        public double MatSliderBorderThickness
        {
            get { return _matSliderBorderThickness; }
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so assigning
                // NaN over NaN, or -0.0 over 0.0, counts as no change.
                if (_matSliderBorderThickness.Equals(value))
                {
                    return;
                }
                _matSliderBorderThickness = value;
                OnPropertyChanged("MatSliderBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                // The value sent is read back through the getter, so it is exactly the value just
                // stored.
                Messenger.Default.Send(new NotificationMessage(this, MatSliderBorderThickness, "SetMatSliderBorderThickness"));
            }
        }

        public Color ClampsBgClr
        {
            get { return _clampsBgClr; }
            set
            {
                // Color is a struct compared by its channel values, so an equal colour created
                // anew is still ignored.
                if (_clampsBgClr.Equals(value))
                {
                    return;
                }
                // The field is written before OnPropertyChanged, so a handler that reads
                // ClampsBgClr already gets the new value.
                _clampsBgClr = value;
                OnPropertyChanged("ClampsBgClr");
                if (_isLoading)
                {
                    return;
                }
                // The sender is this view model, so a receiver can recognise messages that came
                // from this instance.
                Messenger.Default.Send(new NotificationMessage(this, ClampsBgClr, "SetClampsBgClr"));
            }
        }

        public Color ClampsBorderClr
        {
            get { return _clampsBorderClr; }
            set
            {
                if (_clampsBorderClr.Equals(value))
                {
                    return;
                }
                // ClampsBorderClr and ClampsBgClr are independent; a screen that edits both causes
                // two separate messages.
                _clampsBorderClr = value;
                OnPropertyChanged("ClampsBorderClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, ClampsBorderClr, "SetClampsBorderClr"));
            }
        }

        public double ClampsBorderThickness
        {
            get { return _clampsBorderThickness; }
            set
            {
                if (_clampsBorderThickness.Equals(value))
                {
                    return;
                }
                // There is no range check: a thickness of -1 is stored, shown and sent as given.
                _clampsBorderThickness = value;
                OnPropertyChanged("ClampsBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                // With _isLoading false, changing ClampsBorderThickness from 1 to 2 raises
                // PropertyChanged for "ClampsBorderThickness" and then sends
                // "SetClampsBorderThickness" carrying 2.0; with _isLoading true, only the first
                // happens.
                Messenger.Default.Send(new NotificationMessage(this, ClampsBorderThickness, "SetClampsBorderThickness"));
            }
        }

        public Color TableBgClr
        {
            get { return _tableBgClr; }
            set
            {
                if (_tableBgClr.Equals(value))
                {
                    return;
                }
                _tableBgClr = value;
                // The name passed here is a string literal and must match the property name, or
                // bindings to TableBgClr are not refreshed.
                OnPropertyChanged("TableBgClr");
                if (_isLoading)
                {
                    return;
                }
                // If a receiver throws, the exception leaves this setter after the field and the
                // screen have already been updated, so the new colour stays.
                Messenger.Default.Send(new NotificationMessage(this, TableBgClr, "SetTableBgClr"));
            }
        }

        public Color TableBorderClr
        {
            get { return _tableBorderClr; }
            set
            {
                if (_tableBorderClr.Equals(value))
                {
                    return;
                }
                _tableBorderClr = value;
                OnPropertyChanged("TableBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // Messenger.Default is one messenger for the whole application, so every recipient
                // registered for NotificationMessage gets this, not just one view.
                Messenger.Default.Send(new NotificationMessage(this, TableBorderClr, "SetTableBorderClr"));
            }
        }

        public double TableBorderThickness
        {
            get { return _tableBorderThickness; }
            set
            {
                // Setting 0 on a fresh model matches the default 0 and so sends nothing.
                if (_tableBorderThickness.Equals(value))
                {
                    return;
                }
                _tableBorderThickness = value;
                OnPropertyChanged("TableBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                // Receivers must unbox the content as double; unboxing it as float or int throws
                // InvalidCastException.
                Messenger.Default.Send(new NotificationMessage(this, TableBorderThickness, "SetTableBorderThickness"));
            }
        }

        public Color TableCentralBgClr
        {
            get { return _tableCentralBgClr; }
            set
            {
                if (_tableCentralBgClr.Equals(value))
                {
                    return;
                }
                _tableCentralBgClr = value;
                OnPropertyChanged("TableCentralBgClr");
                if (_isLoading)
                {
                    return;
                }
                // Colour messages carry a boxed Color, so a receiver must cast the content to
                // Color, not to Brush.
                Messenger.Default.Send(new NotificationMessage(this, TableCentralBgClr, "SetTableCentralBgClr"));
            }
        }

        public Color TableCentralBorderClr
        {
            get { return _tableCentralBorderClr; }
            set
            {
                if (_tableCentralBorderClr.Equals(value))
                {
                    return;
                }
                _tableCentralBorderClr = value;
                OnPropertyChanged("TableCentralBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // A receiver that sets another property of this model inside its handler causes a
                // nested message before this Send returns.
                Messenger.Default.Send(new NotificationMessage(this, TableCentralBorderClr, "SetTableCentralBorderClr"));
            }
        }

        public double TableCentralBorderThickness
        {
            get { return _tableCentralBorderThickness; }
            set
            {
                if (_tableCentralBorderThickness.Equals(value))
                {
                    return;
                }
                _tableCentralBorderThickness = value;
                OnPropertyChanged("TableCentralBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, TableCentralBorderThickness, "SetTableCentralBorderThickness"));
            }
        }

        public Color TableHovercraftBgClr
        {
            get { return _tableHovercraftBgClr; }
            set
            {
                // Sending with no registered recipient does nothing, so the setter behaves the
                // same before any listener exists.
                if (_tableHovercraftBgClr.Equals(value))
                {
                    return;
                }
                _tableHovercraftBgClr = value;
                OnPropertyChanged("TableHovercraftBgClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, TableHovercraftBgClr, "SetTableHovercraftBgClr"));
            }
        }

        public Color TableHovercraftBorderClr
        {
            get { return _tableHovercraftBorderClr; }
            set
            {
                if (_tableHovercraftBorderClr.Equals(value))
                {
                    return;
                }
                _tableHovercraftBorderClr = value;
                OnPropertyChanged("TableHovercraftBorderClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, TableHovercraftBorderClr, "SetTableHovercraftBorderClr"));
            }
        }

        public double TableHovercraftBorderThickness
        {
            get { return _tableHovercraftBorderThickness; }
            set
            {
                if (_tableHovercraftBorderThickness.Equals(value))
                {
                    return;
                }
                _tableHovercraftBorderThickness = value;
                // Values set while _isLoading is true are not replayed when the flag is cleared;
                // only later assignments are sent.
                OnPropertyChanged("TableHovercraftBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, TableHovercraftBorderThickness, "SetTableHovercraftBorderThickness"));
            }
        }

        public Color TableSideBgClr
        {
            get { return _tableSideBgClr; }
            set
            {
                if (_tableSideBgClr.Equals(value))
                {
                    return;
                }
                _tableSideBgClr = value;
                OnPropertyChanged("TableSideBgClr");
                if (_isLoading)
                {
                    return;
                }
                // Assigning the same TableSideBgClr twice gives one PropertyChanged and at most
                // one message, because the second call returns at the equality check.
                Messenger.Default.Send(new NotificationMessage(this, TableSideBgClr, "SetTableSideBgClr"));
            }
        }

        public Color TableSideBorderClr
        {
            get { return _tableSideBorderClr; }
            set
            {
                if (_tableSideBorderClr.Equals(value))
                {
                    return;
                }
                _tableSideBorderClr = value;
                OnPropertyChanged("TableSideBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // A message is built for each change, and the boxed Color in it is a copy, so a
                // receiver that keeps the message holds the value as it was at that moment.
                Messenger.Default.Send(new NotificationMessage(this, TableSideBorderClr, "SetTableSideBorderClr"));
            }
        }

        public double TableSideBorderThickness
        {
            get { return _tableSideBorderThickness; }
            set
            {
                if (_tableSideBorderThickness.Equals(value))
                {
                    return;
                }
                _tableSideBorderThickness = value;
                OnPropertyChanged("TableSideBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, TableSideBorderThickness, "SetTableSideBorderThickness"));
            }
        }

        public Color OverviewDoneClr
        {
            get { return _overviewDoneClr; }
            set
            {
                if (_overviewDoneClr.Equals(value))
                {
                    return;
                }
                _overviewDoneClr = value;
                OnPropertyChanged("OverviewDoneClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, OverviewDoneClr, "SetOverviewDoneClr"));
            }
        }

        public Color OverviewOnMachineClr
        {
            get { return _overviewOnMachineClr; }
            set
            {
                if (_overviewOnMachineClr.Equals(value))
                {
                    return;
                }
                _overviewOnMachineClr = value;
                OnPropertyChanged("OverviewOnMachineClr");
                if (_isLoading)
                {
                    return;
                }
                // The notification strings are literals too, so a receiver keyed on
                // "SetOverviewOnMachineClr" stops receiving if this spelling changes.
                Messenger.Default.Send(new NotificationMessage(this, OverviewOnMachineClr, "SetOverviewOnMachineClr"));
            }
        }

        public Color OverviewBorderClr
        {
            get { return _overviewBorderClr; }
            set
            {
                if (_overviewBorderClr.Equals(value))
                {
                    return;
                }
                _overviewBorderClr = value;
                OnPropertyChanged("OverviewBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // Messages go out in assignment order: setting OverviewBorderClr and then
                // OverviewBorderThickness sends their messages in that order.
                Messenger.Default.Send(new NotificationMessage(this, OverviewBorderClr, "SetOverviewBorderClr"));
            }
        }

        public double OverviewBorderThickness
        {
            get { return _overviewBorderThickness; }
            set
            {
                // The comparison is exact, so 1.0000001 against 1.0 counts as a change and is
                // broadcast.
                if (_overviewBorderThickness.Equals(value))
                {
                    return;
                }
                _overviewBorderThickness = value;
                OnPropertyChanged("OverviewBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, OverviewBorderThickness, "SetOverviewBorderThickness"));
            }
        }

        public Color PlanStatusDoneClr
        {
            get { return _planStatusDoneClr; }
            set
            {
                if (_planStatusDoneClr.Equals(value))
                {
                    return;
                }
                _planStatusDoneClr = value;
                OnPropertyChanged("PlanStatusDoneClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, PlanStatusDoneClr, "SetPlanStatusDoneClr"));
            }
        }

        public Color PlanStatusInProgressClr
        {
            get { return _planStatusInProgressClr; }
            set
            {
                if (_planStatusInProgressClr.Equals(value))
                {
                    return;
                }
                _planStatusInProgressClr = value;
                OnPropertyChanged("PlanStatusInProgressClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, PlanStatusInProgressClr, "SetPlanStatusInProgressClr"));
            }
        }

        public Color PlanBorderClr
        {
            get { return _planBorderClr; }
            set
            {
                if (_planBorderClr.Equals(value))
                {
                    return;
                }
                _planBorderClr = value;
                OnPropertyChanged("PlanBorderClr");
                if (_isLoading)
                {
                    return;
                }
                // The message does not say whether the change came from the screen or from code;
                // both paths send it.
                Messenger.Default.Send(new NotificationMessage(this, PlanBorderClr, "SetPlanBorderClr"));
            }
        }

        public double PlanBorderThickness
        {
            get { return _planBorderThickness; }
            set
            {
                if (_planBorderThickness.Equals(value))
                {
                    return;
                }
                _planBorderThickness = value;
                OnPropertyChanged("PlanBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, PlanBorderThickness, "SetPlanBorderThickness"));
            }
        }

        public double BackgroundOpacity
        {
            get { return _backgroundOpacity; }
            set
            {
                // No clamp to the range 0 to 1 is applied: 1.5 or -0.2 is stored and broadcast as
                // given.
                if (_backgroundOpacity.Equals(value))
                {
                    return;
                }
                _backgroundOpacity = value;
                OnPropertyChanged("BackgroundOpacity");
                if (_isLoading)
                {
                    return;
                }
                // This is the only setting without a group prefix and, like the thicknesses, goes
                // out as a boxed double.
                Messenger.Default.Send(new NotificationMessage(this, BackgroundOpacity, "SetBackgroundOpacity"));
            }
        }

        public Color SawLineBgClr
        {
            get { return _sawLineBgClr; }
            set
            {
                if (_sawLineBgClr.Equals(value))
                {
                    return;
                }
                _sawLineBgClr = value;
                OnPropertyChanged("SawLineBgClr");
                if (_isLoading)
                {
                    return;
                }
                // Color equality includes alpha, so the same red, green and blue with another
                // alpha counts as a change and is broadcast.
                Messenger.Default.Send(new NotificationMessage(this, SawLineBgClr, "SetSawLineBgClr"));
            }
        }

        public Color SawLineBorderClr
        {
            get { return _sawLineBorderClr; }
            set
            {
                if (_sawLineBorderClr.Equals(value))
                {
                    return;
                }
                _sawLineBorderClr = value;
                OnPropertyChanged("SawLineBorderClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, SawLineBorderClr, "SetSawLineBorderClr"));
            }
        }

        public double SawLineBorderThickness
        {
            get { return _sawLineBorderThickness; }
            set
            {
                if (_sawLineBorderThickness.Equals(value))
                {
                    return;
                }
                _sawLineBorderThickness = value;
                OnPropertyChanged("SawLineBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, SawLineBorderThickness, "SetSawLineBorderThickness"));
            }
        }

        public Color MaterialBgClr
        {
            get { return _materialBgClr; }
            set
            {
                if (_materialBgClr.Equals(value))
                {
                    return;
                }
                _materialBgClr = value;
                OnPropertyChanged("MaterialBgClr");
                if (_isLoading)
                {
                    return;
                }
                // Send does not switch threads, so receivers run on whatever thread assigned the
                // property.
                Messenger.Default.Send(new NotificationMessage(this, MaterialBgClr, "SetMaterialBgClr"));
            }
        }

        public Color MaterialBorderClr
        {
            get { return _materialBorderClr; }
            set
            {
                if (_materialBorderClr.Equals(value))
                {
                    return;
                }
                _materialBorderClr = value;
                OnPropertyChanged("MaterialBorderClr");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, MaterialBorderClr, "SetMaterialBorderClr"));
            }
        }

        public double MaterialBorderThickness
        {
            get { return _materialBorderThickness; }
            set
            {
                if (_materialBorderThickness.Equals(value))
                {
                    return;
                }
                // The double is stored and sent unrounded, so 0.1 + 0.2 arrives as
                // 0.30000000000000004.
                _materialBorderThickness = value;
                OnPropertyChanged("MaterialBorderThickness");
                if (_isLoading)
                {
                    return;
                }
                Messenger.Default.Send(new NotificationMessage(this, MaterialBorderThickness, "SetMaterialBorderThickness"));
            }
        }

        public Color LeftOverReadyClr
        {
            get { return _leftOverReadyClr; }
            set
            {
                if (_leftOverReadyClr.Equals(value))
                {
                    return;
                }
                _leftOverReadyClr = value;
                OnPropertyChanged("LeftOverReadyClr");
                if (_isLoading)
                {
                    return;
                }
                // LeftOverReadyClr and LeftOverErrorClr have no thickness partner; each is sent on
                // its own.
                Messenger.Default.Send(new NotificationMessage(this, LeftOverReadyClr, "SetLeftOverReadyClr"));
            }
        }

        public Color LeftOverErrorClr
        {
            get { return _leftOverErrorClr; }
            set
            {
                if (_leftOverErrorClr.Equals(value))
                {
                    return;
                }
                _leftOverErrorClr = value;
                OnPropertyChanged("LeftOverErrorClr");
                if (_isLoading)
                {
                    return;
                }
                // Every setter follows the same order: compare, store, notify, then send unless
                // loading. A new setting must keep this order so that loading stays silent and
                // repeated values stay ignored.
                Messenger.Default.Send(new NotificationMessage(this, LeftOverErrorClr, "SetLeftOverErrorClr"));
            }
        }
    }
}
