using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.Shared.WPF.Lib.Controls
{
    public class TextBoxMaskable : TextBox
    {
        private readonly DispatcherTimer _timer;
        public MeasureUnits MeasureUnits => _measureUnits;

        /// <summary>
        /// Cleared while Text and Value are synchronised. OnTextChanged writes Value and
        /// ValueChangedCallback writes Text; without this guard each change would echo back into
        /// the other and reformat the text while the user types.
        /// </summary>
        private bool _update = true;
        private readonly MeasureUnits _measureUnits = new MeasureUnits();
        /// <summary>
        /// Added in OnLoaded and removed in OnUnLoaded, so the language listener exists only while
        /// the control is loaded.
        /// </summary>
        private readonly DependencyPropertyDescriptor _des = DependencyPropertyDescriptor.FromProperty(LanguageProperty, typeof(DependencyObject));
        private string _language = "";

        #region Constructor

        public TextBoxMaskable()
        {
            _timer = new DispatcherTimer();
            // Kept so OnLanguageChanged can tell a real language change from a repeated
            // notification.
            _language = Language.IetfLanguageTag;
            Loaded += OnLoaded;
            Unloaded += OnUnLoaded;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Stops the tooltip timer and closes the tooltip.
        /// </summary>
        private void OnTimerCloseTooltip(object sender, EventArgs e)
        {
            _timer.Stop();
            OpenToolTip(false);
        }

        /// <summary>
        /// Opens or cloes the tooltip.
        /// </summary>
        private void OpenToolTip(bool open)
        {
            if (ToolTipService.GetToolTip(this) is ToolTip tt)
            {
                tt.IsOpen = open;
            }
        }

        /// <summary>
        /// Resets and starts the tooltip timer.
        /// </summary>
        private void StartTooltipInfo()
        {
            OpenToolTip(true);
            // Two seconds, matching the 2000 ms ShowDuration set in SetTooltipInfo.
            _timer.Interval = new TimeSpan(0, 0, 2);
            _timer.Start();
        }

        /// <summary>
        /// Sets the information tooltip.
        /// </summary>
        private void SetTooltipInfo()
        {
            var nfi = InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;

            string unit = MeasureUnit != null ? MeasureUnit.Abbreviation : "";
            // The bounds are shown in the display unit. With min 0, max 100, one digit, no unit
            // and no StringFormat, the tooltip reads "[0.0...100.0] ".
            string min = GetNewValue(this, MeasureUnit != null ? ConvertFromMillimeter(MinimumValue) : MinimumValue);
            string max = GetNewValue(this, MeasureUnit != null ? ConvertFromMillimeter(MaximumValue) : MaximumValue);
            string content = string.Format(nfi, "[{0}...{1}] {2}", min, max, unit);

            if (ToolTipService.GetToolTip(this) is ToolTip tt)
            {
                tt.Content = content;
            }
            else
            {
                tt = new ToolTip { Content = content };
                ToolTipService.SetToolTip(this, tt);
            }
            tt.Placement = PlacementMode.Bottom;
            tt.PlacementTarget = this;
            ToolTipService.SetShowDuration(this, 2000);
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Handles the Loaded event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The tick handler is attached only while loaded, paired with its removal in
            // OnUnLoaded.
            _timer.Tick += OnTimerCloseTooltip;
            _des.AddValueChanged(this, OnLanguageChanged);
            PreviewTextInput -= TextBox_PreviewTextInput;
            DataObject.RemovePastingHandler(this, TextBoxPastingEventHandler);
            if (Mask != MaskType.Any)
            {
                PreviewTextInput += TextBox_PreviewTextInput;
                DataObject.AddPastingHandler(this, TextBoxPastingEventHandler);
            }
        }

        /// <summary>
        /// Handles the Unloaded event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnUnLoaded(object sender, RoutedEventArgs e)
        {
            _timer.Tick -= OnTimerCloseTooltip;
            _des.RemoveValueChanged(this, OnLanguageChanged);
            // OnLoaded adds these handlers back for a masked mode.
            PreviewTextInput -= TextBox_PreviewTextInput;
            DataObject.RemovePastingHandler(this, TextBoxPastingEventHandler);
        }

        /// <summary>
        /// Handles the Language change event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Nothing.</param>
        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // The handler reacts only when the language tag actually differs from the one last
            // seen.
            if (!_language.Equals(Language.IetfLanguageTag))
            {
                _language = Language.IetfLanguageTag;

                // Only a decimal mask with a known Value has separators to adapt. _update is
                // cleared so the partly rewritten text is not parsed back into Value.
                if (Mask == MaskType.Decimal && !double.IsNaN(Value))
                {
                    var nfi = InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;

                    _update = false;

                    // Only one separator is replaced: a comma if the text holds one, otherwise a
                    // dot. With "." as the separator, "12,5" becomes "12.5".
                    if (Text.Contains(",") && nfi.CurrencyDecimalSeparator != ",")
                    {
                        Text = Text.Replace(",", nfi.CurrencyDecimalSeparator);
                    }
                    else if (Text.Contains(".") && nfi.CurrencyDecimalSeparator != ".")
                    {
                        Text = Text.Replace(".", nfi.CurrencyDecimalSeparator);
                    }

                    _update = true;

                    // The tooltip is refreshed in the new format, and then the rewritten text is
                    // pushed to the binding.
                    SetTooltipInfo();
                    UpdateData();
                }
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // Only a decimal mask feeds Value from the text. Empty text leaves Value unchanged,
            // and unparseable text sets it to NaN.
            if (Text.Length != 0 && Mask == MaskType.Decimal)
            {
                // The text was written from Value or rewritten during a language change, so Value
                // is left alone.
                if (!_update)
                {
                    return;
                }

                _update = false;

                if (MeasureUnit != null)
                {
                    Value = ToMillimeter(Text, this);
                }
                else
                {
                    Value = ToValue(Text, this);
                }

                _update = true;
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // The context menu is suppressed, so the keyboard is the only way to paste.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The base handler runs first so TextBox sees the key. Returning here keeps focus in
            // the box instead of moving to the next element.
            if (ValidateOnEnter && e.Key == Key.Return)
            {
                base.OnPreviewKeyDown(e);
                ValidateTextBox();
                OnKeyboardFocus(true);
                return;
            }

            // Otherwise Enter and Escape move focus onward, and Handled stops TextBox from acting
            // on them.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                var moveNext = new TraversalRequest(FocusNavigationDirection.Next);
                if (Keyboard.FocusedElement is UIElement userControl)
                {
                    userControl.MoveFocus(moveNext);
                }

                e.Handled = true;
            }

            // Space is blocked here for every masked mode rather than being left to the
            // PreviewTextInput filter.
            if (Mask != MaskType.Any && e.Key == Key.Space)
            {
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Clicking an already-focused box enters edit mode, which selects all of its text.
            if (Keyboard.FocusedElement as UIElement == this)
            {
                IsEditing = true;
            }
        }

        /// <summary>
        /// Handles the PreviewMouseRightButtonDown event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // A right-click on an unfocused box is swallowed, so it neither focuses the box nor
            // moves the caret.
            if (Keyboard.FocusedElement as UIElement != this)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.LostKeyboardFocus" /> routed event by using the event data that is provided.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.KeyboardFocusChangedEventArgs" /> that contains event data. This event data must contain the identifier for the <see cref="E:System.Windows.UIElement.LostKeyboardFocus" /> event.</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Only this control losing focus counts. The default text is filled in before
            // IsEditing goes false, and that change validates and pushes the text. If IsEditing
            // was already false, no callback runs and no validation happens.
            if (e.OldFocus == this)
            {
                if (Mask != MaskType.Any)
                {
                    SetDefaultTextIfNecessary();
                }

                IsEditing = false;
            }
            base.OnLostKeyboardFocus(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.GotKeyboardFocus" /> routed event by using the event data that is provided.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.KeyboardFocusChangedEventArgs" /> that contains event data. This event data must contain the identifier for the <see cref="E:System.Windows.UIElement.GotKeyboardFocus" /> event.</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Only focus arriving by Tab or Enter starts editing. Mouse arrival is handled in
            // OnPreviewMouseLeftButtonUp.
            if (e.KeyboardDevice.IsKeyDown(Key.Tab) || e.KeyboardDevice.IsKeyDown(Key.Return))
            {
                IsEditing = true;
            }
        }

        private void SetDefaultTextIfNecessary()
        {
            if (string.IsNullOrEmpty(Text))
            {
                // Under a numeric mask, ValidateTextBox runs afterwards and turns a non-numeric
                // default, such as the built-in "Default Text", into an empty string.
                Text = DefaultText;
            }
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value>
        /// True if this instance is editing; otherwise, false.
        /// </value>
        public bool IsEditing
        {
            get => (bool)GetValue(IsEditingProperty);
            set => SetValue(IsEditingProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:IsEditing" /> dependency property
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(TextBoxMaskable),
                new UIPropertyMetadata(false, IsEditingChangedCallback));

        /// <summary>
        /// Handles the IsEditingChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void IsEditingChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            // Called only on a real change of IsEditing, because WPF skips callbacks when the
            // value stays the same.
            textBox.OnKeyboardFocus((bool)e.NewValue);
        }

        private void OnKeyboardFocus(bool focus)
        {
            if (focus)
            {
                // The whole text is selected so the first keystroke replaces it.
                if (!string.IsNullOrEmpty(Text))
                {
                    SelectAll();
                }
            }
            else
            {
                // Leaving edit mode closes the tooltip, collapses the selection, fills in the
                // default, clamps and formats, and then pushes Text to its binding source.
                OpenToolTip(false);
                Select(0, 0);
                SetDefaultTextIfNecessary();
                ValidateTextBox();
                UpdateData();
            }
        }

        private void UpdateData()
        {
            // Null when Text is not bound, and then nothing is pushed.
            BindingExpression binding = GetBindingExpression(TextProperty);
            binding?.UpdateSource();
        }

        private void UpdateValueData()
        {
            BindingExpression binding = GetBindingExpression(ValueProperty);
            binding?.UpdateSource();
        }

        /// <summary>
        /// Gets or sets the default text.
        /// </summary>
        /// <value>
        /// The default text.
        /// </value>
        public string DefaultText
        {
            get => (string) GetValue(DefaultTextProperty);
            set => SetValue(DefaultTextProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:DefaultText" /> dependency property
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(TextBoxMaskable),
                new UIPropertyMetadata("Default Text"));

        /// <summary>
        /// Gets or sets a value indicating whether [invariant information].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [invariant information]; otherwise, <c>false</c>.
        /// </value>
        public bool InvariantInfo
        {
            get => (bool) GetValue(InvariantInfoProperty);
            set => SetValue(InvariantInfoProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:InvariantInfo" /> dependency property
        /// </summary>
        public static readonly DependencyProperty InvariantInfoProperty =
            DependencyProperty.Register("InvariantInfo", typeof(bool), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(false, InvariantInfoChangedCallback));

        /// <summary>
        /// Handles the InvariantInfoChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void InvariantInfoChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            // The existing text is reparsed and reformatted with the newly selected number format.
            textBox.ValidateTextBox();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [validate on enter].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [validate on enter]; otherwise, <c>false</c>.
        /// </value>
        public bool ValidateOnEnter
        {
            get => (bool)GetValue(ValidateOnEnterProperty);
            set => SetValue(ValidateOnEnterProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:ValidateOnEnter" /> dependency property
        /// </summary>
        public static readonly DependencyProperty ValidateOnEnterProperty =
            DependencyProperty.Register("ValidateOnEnter", typeof(bool), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether [validate on property changed].
        /// </summary>
        /// <value>
        /// True if [validate on property changed]; otherwise, false.
        /// </value>
        public bool ValidateOnPropertyChanged
        {
            get => (bool)GetValue(ValidateOnPropertyChangedProperty);
            set => SetValue(ValidateOnPropertyChangedProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:ValidateOnPropertyChanged" /> dependency property
        /// </summary>
        public static readonly DependencyProperty ValidateOnPropertyChangedProperty =
            DependencyProperty.Register("ValidateOnPropertyChanged", typeof(bool), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets or sets the number decimal digits.
        /// </summary>
        /// <value>
        /// The number decimal digits.
        /// </value>
        public int NumberDecimalDigits
        {
            get => (int)GetValue(NumberDecimalDigitsProperty);
            set => SetValue(NumberDecimalDigitsProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:NumberDecimalDigits" /> dependency property
        /// </summary>
        public static readonly DependencyProperty NumberDecimalDigitsProperty =
            DependencyProperty.Register("NumberDecimalDigits", typeof(int), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(1, NumberDecimalDigitsChangedCallback));

        /// <summary>
        /// Handles the NumberDecimalDigitsChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void NumberDecimalDigitsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            // The text is reformatted to the new digit count. The binding is pushed only when the
            // text actually changed.
            var changed = textBox.ValidateTextBox();
            textBox.SetTooltipInfo();
            if (changed)
            {
                textBox.UpdateData();
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public double MinimumValue
        {
            get => (double)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:MinimumValue" /> dependency property
        /// </summary>
        public static readonly DependencyProperty MinimumValueProperty =
            DependencyProperty.Register("MinimumValue", typeof(double), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(double.NaN, MinimumValueChangedCallback));

        /// <summary>
        /// Handles the MinimumValueChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MinimumValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            var changed = textBox.ValidateTextBox();
            textBox.SetTooltipInfo();
            if (changed)
            {
                textBox.UpdateData();
            }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public double MaximumValue
        {
            get => (double)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:MaximumValue" /> dependency property
        /// </summary>
        public static readonly DependencyProperty MaximumValueProperty =
            DependencyProperty.Register("MaximumValue", typeof(double), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(double.NaN, MaximumValueChangedCallback));

        /// <summary>
        /// Handles the MaximumValueChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MaximumValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            var changed = textBox.ValidateTextBox();
            textBox.SetTooltipInfo();
            if (changed)
            {
                textBox.UpdateData();
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:Value" /> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, ValueChangedCallback));

        /// <summary>
        /// Handles the ValueChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }

            // The change came from parsing the text, so the text must not be rewritten from it.
            if (!textBox._update)
            {
                return;
            }

            textBox._update = false;

            // The Text write below runs OnTextChanged, which returns early because _update is
            // false.
            if (textBox.MeasureUnit != null)
            {
                textBox.Text = FromMillimeter((double)e.NewValue, textBox);
            }
            else
            {
                textBox.Text = GetNewValue(textBox, (double)e.NewValue);
            }

            textBox._update = true;
        }

        /// <summary>
        /// Converts from millimeter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="textBox">The text box.</param>
        /// <returns></returns>
        private static string FromMillimeter(double value, TextBoxMaskable textBox)
        {
            double val = textBox.ConvertFromMillimeter(value);
            return GetNewValue(textBox, val);
        }

        /// <summary>
        /// Converts to millimeter.
        /// </summary>
        /// <param name="text">The value.</param>
        /// <param name="textBox">The text box.</param>
        /// <returns></returns>
        private static double ToMillimeter(string text, TextBoxMaskable textBox)
        {
            double val = ToValue(text, textBox);
            return textBox.ConvertToMillimeter(val);
        }

        private static double ToValue(string text, TextBoxMaskable textBox)
        {
            var nfi = textBox.InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;
            // Empty text, or a FormatException, leaves NaN.
            double val = double.NaN;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    // Make sure decimal separator is valid for current language.
                    val = Convert.ToDouble(text, nfi);
                }
                catch (FormatException)
                {
                }
            }
            return val;
        }

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        /// <value>
        /// The mask.
        /// </value>
        public MaskType Mask
        {
            get => (MaskType)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:Mask" /> dependency property
        /// </summary>
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(MaskType), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(MaskChangedCallback));

        /// <summary>
        /// Handles the MaskChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MaskChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox textBox)
            {
                textBox.PreviewTextInput -= TextBox_PreviewTextInput;
                DataObject.RemovePastingHandler(textBox, TextBoxPastingEventHandler);
            }
            if (!(d is TextBoxMaskable maskable))
            {
                return;
            }
            // Handlers were removed above so repeated Mask changes do not stack duplicates. The
            // Any mask gets no filtering at all.
            if ((MaskType)e.NewValue != MaskType.Any)
            {
                maskable.PreviewTextInput += TextBox_PreviewTextInput;
                DataObject.AddPastingHandler(maskable, TextBoxPastingEventHandler);
            }

            // Initialize NumberDecimalDigits depending on Mask property state.
            // When Mask is InputMask.Integer NumberDecimalDigits ks 0,
            // otherwise NumberDecimalDigits is 1.
            if ((MaskType)e.NewValue == MaskType.Integer)
            {
                maskable.NumberDecimalDigits = 0;
            }
            else
            {
                maskable.NumberDecimalDigits = 1;
            }

            // Force text validation (to ensure input is processed with the updated Mask).
            maskable.ValidateTextBox();
        }

        /// <summary>
        /// Gets or sets the measure unit.
        /// </summary>
        /// <value>
        /// The measure unit.
        /// </value>
        public MeasureUnit MeasureUnit
        {
            get => (MeasureUnit)GetValue(MeasureUnitProperty);
            set => SetValue(MeasureUnitProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="P:MeasureUnit" /> dependency property
        /// </summary>
        public static readonly DependencyProperty MeasureUnitProperty =
            DependencyProperty.Register("MeasureUnit", typeof(MeasureUnit), typeof(TextBoxMaskable),
                new FrameworkPropertyMetadata(MeasureUnitChangedCallback));

        /// <summary>
        /// Handles the MeasureUnitChanged event of the TextBoxMaskable control.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject" /> instance that exposes the delegates specific to the <see cref="TextBoxMaskable" />.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MeasureUnitChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxMaskable textBox))
            {
                return;
            }
            // Clearing the unit leaves Text and Value as they are.
            if (e.NewValue != null)
            {
                textBox.SetTooltipInfo();

                textBox._update = false;

                // A known Value wins and is redisplayed in the new unit. Otherwise the current
                // text is read as being in the new unit and stored as millimetres.
                if (!double.IsNaN(textBox.Value))
                {
                    textBox.Text = FromMillimeter(textBox.Value, textBox);
                }
                else
                {
                    textBox.Value = ToMillimeter(textBox.Text, textBox);
                }

                textBox._update = true;
            }
        }


        #endregion

        #region Helper Methods

        /// <summary>
        /// Converts from millimeter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private double ConvertFromMillimeter(double value)
        {
            return MeasureUnits != null
                ? MeasureUnits.Convert(value, MeasureUnitType.Millimeter, MeasureUnit.Type) : value;
        }

        /// <summary>
        /// Converts to millimeter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private double ConvertToMillimeter(double value)
        {
            return MeasureUnits != null
                ? MeasureUnits.Convert(value, MeasureUnit.Type, MeasureUnitType.Millimeter) : value;
        }

        /// <summary>
        /// Validates the text and returns whether it was changed.
        /// </summary>
        private bool ValidateTextBox()
        {
            var changed = false;

            // The Any mask never alters the text. The result is true only when the text was
            // replaced, and callers use it to decide whether to push the binding.
            if (Mask != MaskType.Any)
            {
                string newValue = ValidateValue(this, Text, MinimumValue, MaximumValue);
                if (newValue != Text)
                {
                    Text = newValue;
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Handles the PastingEventHandler event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataObjectPastingEventArgs"/> instance containing the event data.</param>
        private static void TextBoxPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Paste always replaces the whole text rather than inserting at the caret. Non-text
            // data gives null, ValidateValue turns that into an empty string, and then nothing is
            // written.
            var text = e.DataObject.GetData(typeof(string)) as string;

            if (sender is TextBoxMaskable textBox)
            {
                text = ValidateValue(textBox, text, textBox.MinimumValue, textBox.MaximumValue);
                if (!string.IsNullOrEmpty(text))
                {
                    textBox.Text = text;
                }
            }
            // The default paste is always cancelled, so pasted text only arrives through the
            // validated assignment above.
            e.CancelCommand();
            e.Handled = true;
        }

        /// <summary>
        /// Handles the PreviewTextInput event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextCompositionEventArgs"/> instance containing the event data.</param>
        private static void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is TextBoxMaskable textBox))
            {
                return;
            }

            // Handled is left unset here, so read-only input falls through to TextBox's own
            // handling.
            if (textBox.IsReadOnly)
            {
                return;
            }

            var nfi = textBox.InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;

            bool isValid = IsSymbolValid(textBox.Mask, e.Text, nfi, textBox.MinimumValue);

            // A rejected symbol is swallowed and never reaches the text.
            e.Handled = !isValid;

            if (isValid)
            {
                int selectionStart = textBox.CaretIndex;
                string preview = textBox.Text;
                bool preProcessed = false;
                int selectionLength = 0;

                // The selection is cut out of the preview first, so a typed character replaces the
                // selected text.
                if (textBox.SelectionLength > 0)
                {
                    preview = preview.Substring(0, textBox.SelectionStart) +
                              preview.Substring(textBox.SelectionStart + textBox.SelectionLength);
                    selectionStart = textBox.SelectionStart;
                }

                // Typing the separator moves it instead of adding a second one: every separator is
                // stripped and the character is reinserted at the caret. With invariant format,
                // "12.5" with the caret at 1 becomes "125" and then "1.25".
                if (e.Text == nfi.NumberDecimalSeparator)
                {
                    // Remove all decimals separators.
                    while (true)
                    {
                        int index = preview.IndexOf(nfi.NumberDecimalSeparator);
                        if (index == -1)
                        {
                            break;
                        }
                        preview = preview.Substring(0, index) + preview.Substring(index + 1);
                        if (selectionStart > index)
                        {
                            selectionStart--;
                        }
                    }

                    // A separator typed at the start, or right after the negative sign, gets a
                    // leading zero. "-5" with the caret at 1 becomes "-05" here and then "-0.5".
                    if (selectionStart == 0)
                    {
                        preview = "0" + preview;
                        ++selectionStart;
                    }
                    else if (selectionStart == 1)
                    {
                        if (string.Empty + preview[0] == nfi.NegativeSign)
                        {
                            preview = nfi.NegativeSign + "0" + preview.Substring(1);
                            ++selectionStart;
                        }
                    }

                    // With the caret at the end, ".0" is appended and the trailing zero is
                    // selected, so the next digit replaces it. An empty box becomes "0.0" with the
                    // caret at 2 and the last "0" selected.
                    if (selectionStart == preview.Length)
                    {
                        selectionLength = 1;
                        preProcessed = true;
                        preview += nfi.NumberDecimalSeparator + "0";
                        ++selectionStart;
                    }
                }
                else if (e.Text == nfi.NegativeSign)
                {
                    // The negative sign toggles the sign of the whole number wherever the caret
                    // is: "12" becomes "-12" and "-12" becomes "12". It never goes through the
                    // MaxLength insertion below.
                    preProcessed = true;
                    if (textBox.Text.Contains(nfi.NegativeSign))
                    {
                        preview = preview.Replace(nfi.NegativeSign, string.Empty);
                        if (selectionStart != 0)
                        {
                            --selectionStart;
                        }
                    }
                    else
                    {
                        preview = nfi.NegativeSign + textBox.Text;
                        ++selectionStart;
                    }
                }

                if (!preProcessed)
                {
                    // A character is inserted only while the text is shorter than MaxLength, or
                    // when MaxLength is zero (unlimited). At the limit the keystroke is dropped,
                    // because Handled is set below.
                    if (textBox.MaxLength == 0 || preview.Length < textBox.MaxLength)
                    {
                        preview = preview.Substring(0, selectionStart) + e.Text +
                                  (selectionStart < textBox.Text.Length ? preview.Substring(selectionStart) : string.Empty);
                        ++selectionStart;
                    }
                }

                try
                {
                    // Out-of-range keystrokes are clamped at once and the range tooltip flashes.
                    // With a maximum of 100 and one decimal digit, typing "5" after "10" gives
                    // "100.0".
                    if (textBox.ValidateOnPropertyChanged)
                    {
                        double val = Convert.ToDouble(preview, nfi);
                        double newVal = ValidateLimits(textBox, textBox.MinimumValue, textBox.MaximumValue, val);
                        if (val != newVal)
                        {
                            textBox.StartTooltipInfo();
                            preview = GetNewValue(textBox, newVal);
                        }
                        else
                        {
                            // A zero without a separator, such as "00" or "-0", is normalised to
                            // "0".
                            if (val == 0 && !preview.Contains(nfi.NumberDecimalSeparator))
                            {
                                preview = "0";
                            }
                        }
                    }
                }
                catch
                {
                    // Text that does not parse, such as a lone "-", collapses to "0". Typing the
                    // minus sign into an empty box therefore yields "0", so a negative number is
                    // entered as digits first and then the sign.
                    preview = "0";
                }

                // Do not allow multiple leading zeroes in the integer part of the number.
                while (preview.Length > 1 && (textBox.MaxLength == 0 || preview.Length <= textBox.MaxLength) && preview[0] == '0' && string.Empty + preview[1] != nfi.NumberDecimalSeparator)
                {
                    preview = preview.Substring(1);
                    if (selectionStart > 0)
                    {
                        --selectionStart;
                    }
                }
                // Do not allow multiple leading zeroes in the negative integer part of the number.
                while (preview.Length > 2 && (textBox.MaxLength == 0 || preview.Length <= textBox.MaxLength) && string.Empty + preview[0] == nfi.NegativeSign && preview[1] == '0' && string.Empty + preview[2] != nfi.NumberDecimalSeparator)
                {
                    preview = nfi.NegativeSign + preview.Substring(2);
                    if (selectionStart > 1)
                    {
                        --selectionStart;
                    }
                }

                // Clamping or reformatting can shorten the text below the computed caret position.
                if (selectionStart > preview.Length)
                {
                    selectionStart = preview.Length;
                }

                // Update TextBox.
                textBox.Text = preview;
                textBox.CaretIndex = selectionStart;
                textBox.SelectionStart = selectionStart;
                textBox.SelectionLength = selectionLength;
                // The new text has already been written, so the keystroke is marked handled to
                // stop TextBox inserting it a second time.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="textBox">The TextBox instance.</param>
        /// <param name="value">The value.</param>
        /// <param name="min">The min value.</param>
        /// <param name="max">The max value.</param>
        /// <returns>Validated value.</returns>
        private static string ValidateValue(TextBoxMaskable textBox, string value, double min, double max)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            var nfi = textBox.InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;

            // Validated text never keeps surrounding whitespace.
            value = value.Trim();

            switch (textBox.Mask)
            {
                case MaskType.Integer:
                    try
                    {
                        // Limits are applied to the parsed whole number. With min 0 and max 10,
                        // "25" becomes "10". Text that does not parse as a whole number returns an
                        // empty string.
                        long val = Convert.ToInt64(value);
                        var newVal = ValidateLimits(textBox, min, max, val);
                        if (val != newVal)
                        {
                            textBox.StartTooltipInfo();
                            value = newVal.ToString(CultureInfo.InvariantCulture);
                        }
                        return value;
                    }
                    catch
                    {
                        return string.Empty;
                    }

                case MaskType.Decimal:
                    try
                    {
                        double val = Convert.ToDouble(value, nfi); // Make sure decimal separator is valid for current language.
                        double newVal = ValidateLimits(textBox, min, max, val);
                        // Decimal text is always reformatted, not only when clamped. With one
                        // decimal digit, "3" becomes "3.0".
                        value = GetNewValue(textBox, newVal);
                        if (val != newVal)
                        {
                            textBox.StartTooltipInfo();
                        }
                        else
                        {
                            if (val == 0 && !value.Contains(nfi.NumberDecimalSeparator))
                            {
                                value = "0";
                            }
                        }
                        return value;
                    }
                    catch
                    {
                        return string.Empty;
                    }

                // The text is returned trimmed whether or not it matches either pattern. A failure
                // inside the block returns an empty string.
                case MaskType.Format:
                    try
                    {
                        var regEx1 = new Regex("^([0-9][0-9][0-9][0-9])-([0-9][0-9])-([0-9][0-9][0-9][0-9])$");
                        var regEx2 = new Regex("^([0-9][0-9])-([0-9][0-9][0-9][0-9])$");

                        if (regEx1.IsMatch(value) || regEx2.IsMatch(value))
                        {
                            var vcol = Color.FromRgb(Convert.ToByte(241), Convert.ToByte(196), Convert.ToByte(15));
                            var brush = new SolidColorBrush(vcol);
                        }
                        else
                        {
                            var vcol = Color.FromRgb(Convert.ToByte(192), Convert.ToByte(57), Convert.ToByte(43));
                            var brush = new SolidColorBrush(vcol);
                        }
                        return value;
                    }
                    catch
                    {
                        return string.Empty;
                    }

                default:
                    return value;
            }
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <param name="textBox">The text box.</param>
        /// <param name="newVal">The new value.</param>
        /// <returns></returns>
        private static string GetNewValue(TextBoxMaskable textBox, double newVal)
        {
            var nfi = textBox.InvariantInfo ? NumberFormatInfo.InvariantInfo : NumberFormatInfo.CurrentInfo;

            string newValue = newVal.ToString(nfi);

            // A unit's ADP sets the number of fixed-point digits; otherwise NumberDecimalDigits
            // does. 3 with "F2" gives "3.00".
            if (textBox.MeasureUnit != null)
            {
                newValue = newVal.ToString("F" + textBox.MeasureUnit.ADP.ToString(nfi), nfi);
            }
            else
            {
                newValue = newVal.ToString("F" + textBox.NumberDecimalDigits.ToString(nfi), nfi);
            }

            var be = textBox.GetBindingExpression(TextProperty);
            // A StringFormat on the Text binding replaces the fixed-point formatting entirely. If
            // that format adds non-numeric text, later parsing fails and ValidateValue then
            // returns an empty string.
            if (be?.ParentBindingBase != null && (be.ParentBindingBase.StringFormat != null))
            {
                return string.Format(nfi, be.ParentBindingBase.StringFormat, newVal);
            }
            return newValue;
        }

        /// <summary>
        /// Validates limits of passed value.
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maximum value.</param>
        /// <param name="value">Value that must be validate.</param>
        /// <returns>Validated value.</returns>
        private static double ValidateLimits(TextBoxMaskable textBox, double min, double max, double value)
        {
            // Both bounds are stored in millimetres when a unit is set and are converted to the
            // display unit before comparing. The value passed in must already be in the display
            // unit. NaN bounds are skipped. A NaN value fails both comparisons and is returned as
            // is.
            if (!min.Equals(double.NaN))
            {
                if (textBox.MeasureUnit != null)
                {
                    min = textBox.ConvertFromMillimeter(min);
                }

                // The minimum is tested first, so if min exceeds max, a value below min returns
                // min. With min 10 and max 20, 5 gives 10 and 25 gives 20.
                if (value < min)
                {
                    return min;
                }
            }

            if (!max.Equals(double.NaN))
            {
                if (textBox.MeasureUnit != null)
                {
                    max = textBox.ConvertFromMillimeter(max);
                }

                if (value > max)
                {
                    return max;
                }
            }

            return value;
        }

        /// <summary>
        /// Determines whether the specified mask is a valid symbol.
        /// </summary>
        /// <param name="mask">The mask type.</param>
        /// <param name="str">The symbol.</param>
        /// <param name="numberFormatInfo">The NumberFormatInfo.</param>
        /// <param name="minValue">The min value.</param>
        /// <returns>
        ///   <c>true</c> if the specified str is valid; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsSymbolValid(MaskType mask, string str, NumberFormatInfo numberFormatInfo,
            double minValue)
        {
            switch (mask)
            {
                case MaskType.Any:
                    return true;
                case MaskType.Integer:
                    // A negative sign is accepted only when MinimumValue is below zero. With a NaN
                    // minimum (no lower bound) the comparison is false, so negatives cannot be
                    // typed.
                    if (str == numberFormatInfo.NegativeSign && minValue < 0)
                    {
                        return true;
                    }
                    break;
                case MaskType.Decimal:
                    if ((str == numberFormatInfo.NumberDecimalSeparator) ||
                        (str == numberFormatInfo.NegativeSign && minValue < 0))
                    {
                        return true;
                    }
                    break;
            }

            // Input of several characters, such as an IME composition, must consist only of
            // digits. Every symbol typed under Format or any other mask is rejected, so such text
            // arrives only by paste or binding.
            if (mask == MaskType.Integer || mask == MaskType.Decimal)
            {
                foreach (char ch in str)
                {
                    if (char.IsDigit(ch) == false)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
