/*
 * Keeps the shared display colours, border thicknesses and background opacity in one view model,
 * loads them from a colours file when constructed, and writes them back when a shutdown
 * notification arrives. Other code reads and changes the values through the default MVVM Light
 * messenger. A typed notification tagged Set… assigns a property, and a callback notification
 * tagged Get… hands the current value back. During construction the loaded values are first
 * broadcast as Set… messages and then copied into this instance's own properties. Adding a setting
 * needs a line in both GetColors and SetColors, a branch in the matching handlers, and a send in
 * UpdateViewModels.
 */
using System.Windows.Media;
using Soldetia.Shared.WPF.Lib.FileHandler;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Colors = Soldetia.Shared.WPF.Lib.FileHandler.Colors;

namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// Adds messaging and file loading and saving on top of ColorsPropertiesViewModel. From the
    /// base it takes the properties, the _colorsFile and _isLoading fields, IsInDesignMode, and the
    /// RegisterMessages, InitializeProperties and Cleanup hooks it overrides.
    /// </summary>
    public class ColorsViewModel : ColorsPropertiesViewModel
    {
        #region register and unregister messages

        /// <summary>
        /// The base registrations run first, then five handlers are subscribed, one per message
        /// type. Each handler receives only messages of the exact type it registered for. A
        /// NotificationMessage&lt;Color&gt; and a NotificationMessageAction&lt;Color&gt; therefore
        /// reach different handlers even when they carry the same notification string.
        /// </summary>
        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            // Plain notifications carry only a string, and the one acted on is the shutdown signal
            // that triggers saving.
            Messenger.Default.Register<NotificationMessage>(this, OnMessageCommand);
            // Set… requests for colours arrive here, with the new colour in Content.
            Messenger.Default.Register<NotificationMessage<Color>>(this, OnMessageColor);
            // Get… requests for colours arrive here with a callback, which is invoked with the
            // current value.
            Messenger.Default.Register<NotificationMessageAction<Color>>(this, OnMessageActionColor);
            // Set… requests for thicknesses and opacity arrive here, with the new double in
            // Content.
            Messenger.Default.Register<NotificationMessage<double>>(this, OnMessageDouble);
            // Get… requests for thicknesses and opacity arrive here, with a callback that takes a
            // double.
            Messenger.Default.Register<NotificationMessageAction<double>>(this, OnMessageActionDouble);
        }

        /// <summary>
        /// Removes the same five type and handler pairs that RegisterMessages added, so this
        /// instance stops receiving those messages. The base cleanup runs afterwards.
        /// </summary>
        public override void Cleanup()
        {
            // Unregister from Messenger here... (do not use if want to Cleanup by Messenger)
            Messenger.Default.Unregister<NotificationMessage>(this, OnMessageCommand);
            Messenger.Default.Unregister<NotificationMessage<Color>>(this, OnMessageColor);
            Messenger.Default.Unregister<NotificationMessageAction<Color>>(this, OnMessageActionColor);
            Messenger.Default.Unregister<NotificationMessage<double>>(this, OnMessageDouble);
            Messenger.Default.Unregister<NotificationMessageAction<double>>(this, OnMessageActionDouble);
            // Base cleanup runs last, after this class's own registrations are gone, mirroring the
            // order used in RegisterMessages.
            base.Cleanup();
        }

        #endregion register and unregister messages

        #region init properties

        protected override void InitializeProperties()
        {
            // The base initialisation runs before anything else in this override.
            base.InitializeProperties();
            var cultureNames = Localization.Localization.Instance.CultureNames;
        }

        #endregion init properties

        #region process messages

        /// <summary>
        /// Answers Get… requests by invoking the sender's callback with the property's current
        /// value. Notification strings are compared with ordinary string equality, which is exact
        /// and case-sensitive. The first match invokes the callback once and returns. A string that
        /// matches no branch leaves the callback uninvoked, so the sender keeps whatever value it
        /// already held. Example: a NotificationMessageAction&lt;Color&gt; tagged GetTableBgClr
        /// makes Execute pass TableBgClr to the sender's action.
        /// </summary>
        private void OnMessageActionColor(NotificationMessageAction<Color> msg)
        {
            // The tag must equal the sender's string character for character; any difference means
            // the request is ignored without error.
            if (msg.Notification == "GetMatSliderBgClr")
            {
                // Execute runs the sender's callback right away with the value passed here, so the
                // sender has the colour before Send returns.
                msg.Execute(MatSliderBgClr);
                return;
            }

            if (msg.Notification == "GetMatSliderBorderClr")
            {
                msg.Execute(MatSliderBorderClr);
                return;
            }

            if (msg.Notification == "GetClampsBgClr")
            {
                msg.Execute(ClampsBgClr);
                return;
            }

            if (msg.Notification == "GetClampsBorderClr")
            {
                msg.Execute(ClampsBorderClr);
                return;
            }

            if (msg.Notification == "GetTableBgClr")
            {
                msg.Execute(TableBgClr);
                return;
            }

            if (msg.Notification == "GetTableBorderClr")
            {
                msg.Execute(TableBorderClr);
                return;
            }

            if (msg.Notification == "GetTableCentralBgClr")
            {
                msg.Execute(TableCentralBgClr);
                return;
            }

            if (msg.Notification == "GetTableCentralBorderClr")
            {
                msg.Execute(TableCentralBorderClr);
                return;
            }

            if (msg.Notification == "GetTableHovercraftBgClr")
            {
                msg.Execute(TableHovercraftBgClr);
                return;
            }

            if (msg.Notification == "GetTableHovercraftBorderClr")
            {
                msg.Execute(TableHovercraftBorderClr);
                return;
            }

            // This thickness is a double, but it arrives on the colour channel. A Color callback
            // cannot take it, so no answer is given here; the double handler serves this request.
            if (msg.Notification == "GetTableBorderThickness")
            {
                return;
            }

            if (msg.Notification == "GetTableSideBgClr")
            {
                msg.Execute(TableSideBgClr);
                return;
            }

            if (msg.Notification == "GetTableSideBorderClr")
            {
                msg.Execute(TableSideBorderClr);
                return;
            }

            if (msg.Notification == "GetOverviewDoneClr")
            {
                msg.Execute(OverviewDoneClr);
                return;
            }

            if (msg.Notification == "GetOverviewOnMachineClr")
            {
                msg.Execute(OverviewOnMachineClr);
                return;
            }

            if (msg.Notification == "GetOverviewBorderClr")
            {
                msg.Execute(OverviewBorderClr);
                return;
            }

            if (msg.Notification == "GetPlanStatusDoneClr")
            {
                msg.Execute(PlanStatusDoneClr);
                return;
            }

            if (msg.Notification == "GetPlanStatusInProgressClr")
            {
                msg.Execute(PlanStatusInProgressClr);
                return;
            }

            if (msg.Notification == "GetPlanBorderClr")
            {
                msg.Execute(PlanBorderClr);
                return;
            }

            if (msg.Notification == "GetSawLineBgClr")
            {
                msg.Execute(SawLineBgClr);
                return;
            }

            if (msg.Notification == "GetSawLineBorderClr")
            {
                msg.Execute(SawLineBorderClr);
                return;
            }

            if (msg.Notification == "GetMaterialBgClr")
            {
                msg.Execute(MaterialBgClr);
                return;
            }

            if (msg.Notification == "GetMaterialBorderClr")
            {
                msg.Execute(MaterialBorderClr);
                return;
            }

            if (msg.Notification == "GetLeftOverReadyClr")
            {
                msg.Execute(LeftOverReadyClr);
                return;
            }

            // This is the last branch, so no return is needed; leaving the if ends the method the
            // same way.
            if (msg.Notification == "GetLeftOverErrorClr")
            {
                msg.Execute(LeftOverErrorClr);
            }
        }

        /// <summary>
        /// Applies Set… requests by assigning msg.Content to the named colour property. Any change
        /// notification or other effect of the assignment comes from the property setters in the
        /// base. Each string matches at most one branch, and strings that match none are ignored.
        /// UpdateViewModels sends exactly these 24 colour names, so its broadcast is handled here
        /// whenever this instance is registered.
        /// </summary>
        private void OnMessageColor(NotificationMessage<Color> msg)
        {

            // Example: a colour sent tagged SetMatSliderBgClr becomes MatSliderBgClr, and the
            // method returns. The same colour tagged GetMatSliderBgClr matches nothing here,
            // because Get… names are only handled by the callback handler.
            if (msg.Notification == "SetMatSliderBgClr")
            {
                MatSliderBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetMatSliderBorderClr")
            {
                MatSliderBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetClampsBgClr")
            {
                ClampsBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetClampsBorderClr")
            {
                ClampsBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableBgClr")
            {
                TableBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableBorderClr")
            {
                TableBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableCentralBgClr")
            {
                TableCentralBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableCentralBorderClr")
            {
                TableCentralBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableHovercraftBgClr")
            {
                TableHovercraftBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableHovercraftBorderClr")
            {
                TableHovercraftBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableSideBgClr")
            {
                TableSideBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableSideBorderClr")
            {
                TableSideBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetOverviewDoneClr")
            {
                OverviewDoneClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetOverviewOnMachineClr")
            {
                OverviewOnMachineClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetOverviewBorderClr")
            {
                OverviewBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetPlanStatusDoneClr")
            {
                PlanStatusDoneClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetPlanStatusInProgressClr")
            {
                PlanStatusInProgressClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetPlanBorderClr")
            {
                PlanBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetSawLineBgClr")
            {
                SawLineBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetSawLineBorderClr")
            {
                SawLineBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetMaterialBgClr")
            {
                MaterialBgClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetMaterialBorderClr")
            {
                MaterialBorderClr = msg.Content;
                return;
            }

            if (msg.Notification == "SetLeftOverReadyClr")
            {
                LeftOverReadyClr = msg.Content;
                return;
            }

            // This is the last branch; an unmatched string falls through, and the message has no
            // effect on this instance.
            if (msg.Notification == "SetLeftOverErrorClr")
            {
                LeftOverErrorClr = msg.Content;
            }
        }

        /// <summary>
        /// Double counterpart of OnMessageActionColor, for the 10 border thicknesses and
        /// BackgroundOpacity. The same rules apply: first exact match, one callback invocation, and
        /// silence for unknown strings.
        /// </summary>
        private void OnMessageActionDouble(NotificationMessageAction<double> msg)
        {
            if (msg.Notification == "GetMatSliderBorderThickness")
            {
                msg.Execute(MatSliderBorderThickness);
                return;
            }

            if (msg.Notification == "GetClampsBorderThickness")
            {
                msg.Execute(ClampsBorderThickness);
                return;
            }

            // This Get… name is also tested on the colour channel, but only this handler invokes
            // the callback for it, because here the callback accepts a double.
            if (msg.Notification == "GetTableBorderThickness")
            {
                msg.Execute(TableBorderThickness);
                return;
            }

            if (msg.Notification == "GetTableCentralBorderThickness")
            {
                msg.Execute(TableCentralBorderThickness);
                return;
            }

            if (msg.Notification == "GetTableHovercraftBorderThickness")
            {
                msg.Execute(TableHovercraftBorderThickness);
                return;
            }

            if (msg.Notification == "GetTableSideBorderThickness")
            {
                msg.Execute(TableSideBorderThickness);
                return;
            }

            if (msg.Notification == "GetOverviewBorderThickness")
            {
                msg.Execute(OverviewBorderThickness);
                return;
            }

            if (msg.Notification == "GetPlanBorderThickness")
            {
                msg.Execute(PlanBorderThickness);
                return;
            }

            if (msg.Notification == "GetBackgroundOpacity")
            {
                msg.Execute(BackgroundOpacity);
                return;
            }

            if (msg.Notification == "GetSawLineBorderThickness")
            {
                msg.Execute(SawLineBorderThickness);
                return;
            }

            // This is the last branch; any other string leaves the callback uninvoked.
            if (msg.Notification == "GetMaterialBorderThickness")
            {
                msg.Execute(MaterialBorderThickness);
            }
        }
        /// <summary>
        /// Double counterpart of OnMessageColor: assigns msg.Content to the matching thickness or
        /// to BackgroundOpacity. No range check happens here, so any double, including a negative
        /// value or NaN, is handed to the property setter exactly as sent.
        /// </summary>
        private void OnMessageDouble(NotificationMessage<double> msg)
        {
            if (msg.Notification == "SetMatSliderBorderThickness")
            {
                MatSliderBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetClampsBorderThickness")
            {
                ClampsBorderThickness = msg.Content;
                return;
            }

            // The Set… name for the table border thickness is handled only here, so sending it as
            // a colour message changes nothing.
            if (msg.Notification == "SetTableBorderThickness")
            {
                TableBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableCentralBorderThickness")
            {
                TableCentralBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableHovercraftBorderThickness")
            {
                TableHovercraftBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetTableSideBorderThickness")
            {
                TableSideBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetOverviewBorderThickness")
            {
                OverviewBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetPlanBorderThickness")
            {
                PlanBorderThickness = msg.Content;
                return;
            }

            // Opacity travels with the thicknesses only because it is also a double; it is not a
            // border value.
            if (msg.Notification == "SetBackgroundOpacity")
            {
                BackgroundOpacity = msg.Content;
                return;
            }

            if (msg.Notification == "SetSawLineBorderThickness")
            {
                SawLineBorderThickness = msg.Content;
                return;
            }

            if (msg.Notification == "SetMaterialBorderThickness")
            {
                MaterialBorderThickness = msg.Content;
            }
        }

        /// <summary>
        /// Only the NotifyShutdown string is acted on; every other plain notification is ignored.
        /// </summary>
        private void OnMessageCommand(NotificationMessage msg)
        {
            // Saving at this point writes whatever values the loaded file and later Set… messages
            // have left in the properties.
            if (msg.Notification == "NotifyShutdown")
            {
                // SaveColors is virtual, so a derived class's override runs here instead of the
                // version below.
                SaveColors();
            }
        }

        #endregion process messages

        #region constructor

        /// <summary>
        /// Initializes a new instance of the ColorsViewModel class.
        /// </summary>
        public ColorsViewModel()
        {
            // In the designer the constructor stops before any file access. No file handler is
            // created here, nothing is loaded or broadcast, and the properties keep whatever the
            // base gave them.
            if (IsInDesignMode)
            {
                return;
            }

            //init file handler
            _colorsFile = new ColorsFileHandler();
            // Load returns an object whose FileContent holds the Colors with its ColorSettings.
            // UpdateViewModels and GetColors both read from this same instance, so they see
            // identical values.
            var colorsFileData = _colorsFile.Load();
            // The broadcast comes before the local copy, so other registered recipients receive
            // the loaded values first. If this instance's handlers are already registered by then,
            // they also assign the same values that GetColors assigns next.
            UpdateViewModels(colorsFileData.FileContent);

            // The flag is raised only around GetColors. The broadcast above therefore runs with it
            // false, and the property assignments below run with it true.
            _isLoading = true;

            // Every property is overwritten from the loaded content. Values the broadcast may
            // already have set are replaced with the same numbers.
            GetColors(colorsFileData.FileContent);

            // No finally block surrounds GetColors, so an exception thrown inside it would leave
            // the flag true.
            _isLoading = false;
        }

        #endregion constructor

        #region functions

        /// <summary>
        /// Copies every setting from the file's ColorSettings into the matching property: 24
        /// colours, 10 border thicknesses and BackgroundOpacity. Colors and its ColorSettings must
        /// both be non-null, or the first assignment throws a NullReferenceException.
        /// </summary>
        private void GetColors(Colors colors)
        {
            // Settings are grouped per drawn element: background colour, then border colour, then
            // border thickness, with some groups adding extra status colours.
            MatSliderBgClr = colors.ColorSettings.MatSliderBgClr;
            MatSliderBorderClr = colors.ColorSettings.MatSliderBorderClr;
            MatSliderBorderThickness = colors.ColorSettings.MatSliderBorderThickness;

            ClampsBgClr = colors.ColorSettings.ClampsBgClr;
            ClampsBorderClr = colors.ColorSettings.ClampsBorderClr;
            ClampsBorderThickness = colors.ColorSettings.ClampsBorderThickness;

            TableBgClr = colors.ColorSettings.TableBgClr;
            TableBorderClr = colors.ColorSettings.TableBorderClr;
            TableBorderThickness = colors.ColorSettings.TableBorderThickness;
            TableCentralBgClr = colors.ColorSettings.TableCentralBgClr;
            TableCentralBorderClr = colors.ColorSettings.TableCentralBorderClr;
            TableCentralBorderThickness = colors.ColorSettings.TableCentralBorderThickness;
            TableHovercraftBgClr = colors.ColorSettings.TableHovercraftBgClr;
            TableHovercraftBorderClr = colors.ColorSettings.TableHovercraftBorderClr;
            TableHovercraftBorderThickness = colors.ColorSettings.TableHovercraftBorderThickness;
            TableSideBgClr = colors.ColorSettings.TableSideBgClr;
            TableSideBorderClr = colors.ColorSettings.TableSideBorderClr;
            TableSideBorderThickness = colors.ColorSettings.TableSideBorderThickness;

            OverviewDoneClr = colors.ColorSettings.OverviewDoneClr;
            OverviewOnMachineClr = colors.ColorSettings.OverviewOnMachineClr;
            OverviewBorderClr = colors.ColorSettings.OverviewBorderClr;
            OverviewBorderThickness = colors.ColorSettings.OverviewBorderThickness;

            PlanStatusDoneClr = colors.ColorSettings.PlanStatusDoneClr;
            PlanStatusInProgressClr = colors.ColorSettings.PlanStatusInProgressClr;
            PlanBorderClr = colors.ColorSettings.PlanBorderClr;
            PlanBorderThickness = colors.ColorSettings.PlanBorderThickness;

            BackgroundOpacity = colors.ColorSettings.BackgroundOpacity;

            SawLineBgClr = colors.ColorSettings.SawLineBgClr;
            SawLineBorderClr = colors.ColorSettings.SawLineBorderClr;
            SawLineBorderThickness = colors.ColorSettings.SawLineBorderThickness;

            MaterialBgClr = colors.ColorSettings.MaterialBgClr;
            MaterialBorderClr = colors.ColorSettings.MaterialBorderClr;
            MaterialBorderThickness = colors.ColorSettings.MaterialBorderThickness;

            LeftOverReadyClr = colors.ColorSettings.LeftOverReadyClr;
            LeftOverErrorClr = colors.ColorSettings.LeftOverErrorClr;
        }

        /// <summary>
        /// Exact reverse of GetColors. Each property is written into ColorSettings, overwriting
        /// what the target held, so every field read at load time is also written back. Its only
        /// caller is SaveColors, which passes a freshly created ColorsFile.
        /// </summary>
        private void SetColors(Colors colors)
        {
            // As in GetColors, colors and its ColorSettings must be non-null here, or this first
            // write throws.
            colors.ColorSettings.MatSliderBgClr = MatSliderBgClr;
            colors.ColorSettings.MatSliderBorderClr = MatSliderBorderClr;
            colors.ColorSettings.MatSliderBorderThickness = MatSliderBorderThickness;

            colors.ColorSettings.ClampsBgClr = ClampsBgClr;
            colors.ColorSettings.ClampsBorderClr = ClampsBorderClr;
            colors.ColorSettings.ClampsBorderThickness = ClampsBorderThickness;

            colors.ColorSettings.TableBgClr = TableBgClr;
            colors.ColorSettings.TableBorderClr = TableBorderClr;
            colors.ColorSettings.TableBorderThickness = TableBorderThickness;
            colors.ColorSettings.TableCentralBgClr = TableCentralBgClr;
            colors.ColorSettings.TableCentralBorderClr = TableCentralBorderClr;
            colors.ColorSettings.TableCentralBorderThickness = TableCentralBorderThickness;
            colors.ColorSettings.TableHovercraftBgClr = TableHovercraftBgClr;
            colors.ColorSettings.TableHovercraftBorderClr = TableHovercraftBorderClr;
            colors.ColorSettings.TableHovercraftBorderThickness = TableHovercraftBorderThickness;
            colors.ColorSettings.TableSideBgClr = TableSideBgClr;
            colors.ColorSettings.TableSideBorderClr = TableSideBorderClr;
            colors.ColorSettings.TableSideBorderThickness = TableSideBorderThickness;

            colors.ColorSettings.OverviewDoneClr = OverviewDoneClr;
            colors.ColorSettings.OverviewOnMachineClr = OverviewOnMachineClr;
            colors.ColorSettings.OverviewBorderClr = OverviewBorderClr;
            colors.ColorSettings.OverviewBorderThickness = OverviewBorderThickness;

            colors.ColorSettings.PlanStatusDoneClr = PlanStatusDoneClr;
            colors.ColorSettings.PlanStatusInProgressClr = PlanStatusInProgressClr;
            colors.ColorSettings.PlanBorderClr = PlanBorderClr;
            colors.ColorSettings.PlanBorderThickness = PlanBorderThickness;

            colors.ColorSettings.BackgroundOpacity = BackgroundOpacity;

            colors.ColorSettings.SawLineBgClr = SawLineBgClr;
            colors.ColorSettings.SawLineBorderClr = SawLineBorderClr;
            colors.ColorSettings.SawLineBorderThickness = SawLineBorderThickness;

            colors.ColorSettings.MaterialBgClr = MaterialBgClr;
            colors.ColorSettings.MaterialBorderClr = MaterialBorderClr;
            colors.ColorSettings.MaterialBorderThickness = MaterialBorderThickness;

            colors.ColorSettings.LeftOverReadyClr = LeftOverReadyClr;
            colors.ColorSettings.LeftOverErrorClr = LeftOverErrorClr;
        }

        /// <summary>
        /// Sends one typed notification for each stored setting, each tagged with the same Set…
        /// string that the typed handlers in this class listen for.
        /// </summary>
        private void UpdateViewModels(Colors savedColors)
        {
            // Each send reaches every recipient registered for NotificationMessage<Color> or
            // NotificationMessage<double>, not only this instance. The sender is this view model,
            // and the string selects which property the receiver sets.
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.MatSliderBgClr, "SetMatSliderBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.MatSliderBorderClr, "SetMatSliderBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.MatSliderBorderThickness, "SetMatSliderBorderThickness"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.ClampsBgClr, "SetClampsBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.ClampsBorderClr, "SetClampsBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.ClampsBorderThickness, "SetClampsBorderThickness"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableBgClr, "SetTableBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableBorderClr, "SetTableBorderClr"));
            // A thickness must be sent as a NotificationMessage<double>; sent as a colour message
            // it would match no branch in OnMessageColor.
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.TableBorderThickness, "SetTableBorderThickness"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableCentralBgClr, "SetTableCentralBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableCentralBorderClr, "SetTableCentralBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.TableCentralBorderThickness, "SetTableCentralBorderThickness"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableHovercraftBgClr, "SetTableHovercraftBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableHovercraftBorderClr, "SetTableHovercraftBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.TableHovercraftBorderThickness, "SetTableHovercraftBorderThickness"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableSideBgClr, "SetTableSideBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.TableSideBorderClr, "SetTableSideBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.TableSideBorderThickness, "SetTableSideBorderThickness"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.OverviewDoneClr, "SetOverviewDoneClr"));
            Messenger.Default.Send(
                new NotificationMessage<Color>(this, savedColors.ColorSettings.OverviewOnMachineClr, "SetOverviewOnMachineClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.OverviewBorderClr, "SetOverviewBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.OverviewBorderThickness, "SetOverviewBorderThickness"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.PlanStatusDoneClr, "SetPlanStatusDoneClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.PlanStatusInProgressClr, "SetPlanStatusInProgressClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.PlanBorderClr, "SetPlanBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.PlanBorderThickness, "SetPlanBorderThickness"));

            // BackgroundOpacity is the one double broadcast here that is not a thickness, and
            // OnMessageDouble handles it through its SetBackgroundOpacity branch.
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.BackgroundOpacity, "SetBackgroundOpacity"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.SawLineBgClr, "SetSawLineBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.SawLineBorderClr, "SetSawLineBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.SawLineBorderThickness, "SetSawLineBorderThickness"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.MaterialBgClr, "SetMaterialBgClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.MaterialBorderClr, "SetMaterialBorderClr"));
            Messenger.Default.Send(new NotificationMessage<double>(this, savedColors.ColorSettings.MaterialBorderThickness, "SetMaterialBorderThickness"));

            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.LeftOverReadyClr, "SetLeftOverReadyClr"));
            Messenger.Default.Send(new NotificationMessage<Color>(this, savedColors.ColorSettings.LeftOverErrorClr, "SetLeftOverErrorClr"));
        }

        /// <summary>
        /// Builds a new ColorsFile, fills its content from the current properties, and hands it to
        /// the handler created in the constructor. The object returned by Load is not reused, so
        /// any Colors data outside ColorSettings is whatever a new ColorsFile holds.
        /// </summary>
        protected virtual void SaveColors()
        {
            // A fresh object is created on every save, so nothing from earlier saves or from the
            // load carries over.
            var colorsData = new ColorsFile();
            // SetColors writes into colorsData.FileContent.ColorSettings, so a new ColorsFile must
            // already contain both objects.
            SetColors(colorsData.FileContent);
            // This is the only place in this class that calls Save; the constructor only reads
            // through Load.
            _colorsFile.Save(colorsData);
        }
        #endregion functions
    }
}
