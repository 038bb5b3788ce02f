/*
 * Drives a menu of six buttons, each of which opens a program page by sending a "SetPage" message
 * with that page's name. InitializeProperties asks other parts of the application, through named
 * messages, which buttons are visible. InitializeCommands then reads those flags to bind digit and
 * numpad keys to the visible buttons in a fixed order and number them. Key binding therefore
 * depends on InitializeProperties having set IsVisible first; otherwise the keys follow whatever
 * IsVisible held before.
 */
using System.ComponentModel;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.ManualProgramPage.ViewModel
{
    public class ManualProgramPageViewModel:PageViewModel
    {
        public ICommand SingleCutProgCommand { get; set; }
        public ICommand NutProgCommand { get; set; }
        public ICommand StripProgCommand { get; set; }
        public ICommand FormatProgCommand { get; set; }
        public ICommand MiterCutProgCommand { get; set; }
        public ICommand CutoutsProgCommand { get; set; }

        public ButtonViewModel SingleCutProg { get { return _singleCutProg; } }
        public ButtonViewModel NutProg { get { return _nutProg; } }
        public ButtonViewModel StripProg { get { return _stripProg; } }
        public ButtonViewModel FormatProg { get { return _formatProg; } }
        public ButtonViewModel MiterCutProg { get { return _miterCutProg; } }
        public ButtonViewModel CutoutsProg { get { return _cutoutsProg; } }

        /// <summary>
        /// Each button is built from the same page name that its command later sends with
        /// "SetPage", taken from PageEnum's Description through GetDescription.
        /// </summary>
        private readonly ButtonViewModel _singleCutProg = new ButtonViewModel(PageEnum.SingleCutProg.GetDescription(), true);
        private readonly ButtonViewModel _nutProg = new ButtonViewModel(PageEnum.NutProg.GetDescription(), true);
        private readonly ButtonViewModel _stripProg = new ButtonViewModel(PageEnum.StripProg.GetDescription(), true);
        private readonly ButtonViewModel _formatProg = new ButtonViewModel(PageEnum.FormatProg.GetDescription(), true);
        private readonly ButtonViewModel _miterCutProg = new ButtonViewModel(PageEnum.MiterCutProg.GetDescription(), true);
        private readonly ButtonViewModel _cutoutsProg = new ButtonViewModel(PageEnum.CutoutsProg.GetDescription(), true);

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Visibility is the boolean that each named message returns, so this class does not
            // decide which buttons appear.
            _singleCutProg.IsVisible = SendNotificationMessageAction<bool>("GetSingleCutProgStatus");
            _stripProg.IsVisible = SendNotificationMessageAction<bool>("GetStripeProgStatus");
            _formatProg.IsVisible = SendNotificationMessageAction<bool>("GetFormatProgStatus");
            _nutProg.IsVisible = SendNotificationMessageAction<bool>("GetNutProgStatus");
            _miterCutProg.IsVisible = SendNotificationMessageAction<bool>("GetMiterCutProgStatus");
            _cutoutsProg.IsVisible = SendNotificationMessageAction<bool>("GetCutoutsProgStatus");
            // Sends an empty string as this page's header detail.
            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            SingleCutProgCommand = new RelayCommand(OnSingleCutProgCommand, canExecuteSingleCutProgCommand);
            NutProgCommand = new RelayCommand(OnNutProgCommand, canExecuteNutProgCommand);
            StripProgCommand = new RelayCommand(OnStripProgCommand, canExecuteStripProgCommand);
            FormatProgCommand = new RelayCommand(OnFormatProgCommand, canExecuteFormatProgCommand);
            MiterCutProgCommand = new RelayCommand(OnMiterCutProgCommand, canExecuteMiterCutProgCommand);
            CutoutsProgCommand = new RelayCommand(OnCutoutsProgCommand, canExecuteCutoutsProgCommand);

            // Both counters are incremented before use, so the first visible button gets D1,
            // NumPad1 and an Id of 1. WPF's D0–D9 and NumPad0–NumPad9 values are consecutive, so
            // each later visible button gets the next digit.
            var keyCounter = Key.D0;
            var padKeyCounter = Key.NumPad0;

            // Hidden buttons are skipped without advancing the counters, so numbering has no gaps.
            // For example, if only nut and format are visible, nut gets key 1 and Id 1, and format
            // gets key 2 and Id 2.
            if (_singleCutProg.IsVisible)
            {
                Commands.Add(++keyCounter, SingleCutProgCommand);
                Commands.Add(++padKeyCounter, SingleCutProgCommand);
                // Subtracting Key.D0 turns the key just assigned into its digit, so the button's
                // Id matches the key that triggers it.
                _singleCutProg.Id = keyCounter - Key.D0;
            }
            if (_nutProg.IsVisible)
            {
                Commands.Add(++keyCounter, NutProgCommand);
                Commands.Add(++padKeyCounter, NutProgCommand);
                _nutProg.Id = keyCounter - Key.D0;
            }
            if (_stripProg.IsVisible)
            {
                Commands.Add(++keyCounter, StripProgCommand);
                Commands.Add(++padKeyCounter, StripProgCommand);
                _stripProg.Id = keyCounter - Key.D0;
            }
            if (_formatProg.IsVisible)
            {
                Commands.Add(++keyCounter, FormatProgCommand);
                Commands.Add(++padKeyCounter, FormatProgCommand);
                _formatProg.Id = keyCounter - Key.D0;
            }
            if (_miterCutProg.IsVisible)
            {
                Commands.Add(++keyCounter, MiterCutProgCommand);
                Commands.Add(++padKeyCounter, MiterCutProgCommand);
                _miterCutProg.Id = keyCounter - Key.D0;
            }
            if (_cutoutsProg.IsVisible)
            {
                Commands.Add(++keyCounter, CutoutsProgCommand);
                Commands.Add(++padKeyCounter, CutoutsProgCommand);
                _cutoutsProg.Id = keyCounter - Key.D0;
            }

            // The counter ends at the number of visible buttons, from 0 when none is visible up to
            // 6, and that count becomes VisualCount.
            VisualCount = keyCounter - Key.D0;
        }

        /// <summary>
        /// The Description strings are the page names used both to build the buttons and for
        /// SetPage navigation, so changing one changes which page its button opens.
        /// </summary>
        private enum PageEnum
        {
            [Description("SingleCutProgPage")]
            SingleCutProg,
            [Description("NutProgPage")]
            NutProg,
            [Description("StripProgPage")]
            StripProg,
            [Description("FormatProgPage")]
            FormatProg,
            [Description("MiterCutProgPage")]
            MiterCutProg,
            [Description("CutoutsProgPage")]
            CutoutsProg,
        }

        /// <summary>
        /// Navigation is done only by messaging: this view model sends the page name with "SetPage"
        /// and does not switch pages itself.
        /// </summary>
        private void OnSingleCutProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.SingleCutProg.GetDescription());
        }

        /// <summary>
        /// Always true, so the command is never disabled. A hidden button's command is still
        /// created; it is only left unbound to a key.
        /// </summary>
        private bool canExecuteSingleCutProgCommand()
        {
            return true;
        }

        private void OnNutProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.NutProg.GetDescription());
        }

        private bool canExecuteNutProgCommand()
        {
            return true;
        }
        private void OnStripProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.StripProg.GetDescription());
        }

        private bool canExecuteStripProgCommand()
        {
            return true;
        }
        private void OnFormatProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.FormatProg.GetDescription());
        }

        private bool canExecuteFormatProgCommand()
        {
            return true;
        }

        private void OnMiterCutProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.MiterCutProg.GetDescription());
        }

        private bool canExecuteMiterCutProgCommand()
        {
            return true;
        }

        /// <summary>
        /// Follows the same pattern as the other handlers and sends "SetPage" with the cutouts page
        /// name.
        /// </summary>
        private void OnCutoutsProgCommand()
        {
            SendNotificationMessage("SetPage", PageEnum.CutoutsProg.GetDescription());
        }

        private bool canExecuteCutoutsProgCommand()
        {
            return true;
        }
    }
}
