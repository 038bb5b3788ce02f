/*
 * Menu entry view models. MenuItemViewModel adds checked state, font size, a tooltip control and
 * child entries to ButtonViewModel, and MenuSliderItemViewModel adds two integer control view
 * models for a sawblade speed and a forward speed. Menu items pass false for phrase lookup, so
 * display names and the derived tooltip key are used as given. Entries form a tree through the
 * Children collection.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class MenuSliderItemViewModel : MenuItemViewModel
    {
        private readonly ControlViewModel<int> _sawbladeSpeed;
        private readonly ControlViewModel<int> _forwardSpeed;
        public MenuSliderItemViewModel(string displayName, string forwardSpeedName, int sawbladeSpeed, int forwardSpeed, ICommand command, object commandParameter = null, bool isChecked = false, ToolTip toolTip = null, Image image = null, double fontsize = 16) : base(displayName, command, commandParameter, isChecked, toolTip, image, fontsize)
        {
            // Each ControlViewModel gets a name, a starting value and that name with TP appended.
            // The sawblade one reuses displayName, so it shares the menu text's key.
            _sawbladeSpeed = new ControlViewModel<int>(displayName, sawbladeSpeed, displayName+ "TP");
            _forwardSpeed = new ControlViewModel<int>(forwardSpeedName, forwardSpeed, forwardSpeedName + "TP");
        }

        public ControlViewModel<int> SawbladeSpeed => _sawbladeSpeed;

        public ControlViewModel<int> ForwardSpeed => _forwardSpeed;
    }

    public class MenuItemViewModel : ButtonViewModel
    {
        private bool _isChecked;
        private double _fontSize;
        /// <summary>
        /// Starts empty rather than null, so bindings and adds work at once. The setter can still
        /// replace the collection.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> _children = new ObservableCollection<MenuItemViewModel>();
        private ToolTip _toolTip;

        /// <summary>
        /// Passing false turns off phrase lookup in ButtonViewModel, so Tooltip holds the raw key
        /// displayName plus TP, while ToolTip holds the control passed in.
        /// </summary>
        public MenuItemViewModel(string displayName, ICommand command, object commandParameter = null, bool isChecked = false, ToolTip toolTip = null, Image image = null, double fontsize = 16)
            :base(displayName, command, commandParameter, image, false)
        {
            FontSize = fontsize;
            IsChecked = isChecked;
            ToolTip = toolTip;
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => Set(() => IsChecked, ref _isChecked, value);
        }

        public double FontSize
        {
            get => _fontSize;
            set => Set(() => FontSize, ref _fontSize, value);
        }

        public ObservableCollection<MenuItemViewModel> Children
        {
            get => _children;
            set => Set(() => Children, ref _children, value);
        }

        /// <summary>
        /// This is separate from the string Tooltip inherited from ButtonViewModel, and the two
        /// names differ only in case.
        /// </summary>
        public ToolTip ToolTip
        {
            get => _toolTip;
            set => Set(() => ToolTip, ref _toolTip, value);
        }
    }
}
