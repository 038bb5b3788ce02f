using System.Windows;

using GalaSoft.MvvmLight;

using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    /// <summary>
    /// The state of one area's toggle: whether its panel is open (Checked), whether the machine
    /// has the area at all (Visibility) and the area's location module.
    /// </summary>
    public class SelectionItem : ObservableObject
    {
        private bool _checked;
        private Visibility _visibility;

        public SelectionItem(bool isChecked, Visibility visibility, LocationModul locationModul)
        {
            _checked = isChecked;
            _visibility = visibility;
            LocationModul = locationModul;
        }

        public bool Checked
        {
            get { return _checked; }
            set { Set(() => Checked, ref _checked, value); }
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set { Set(() => Visibility, ref _visibility, value); }
        }

        public LocationModul LocationModul { get; private set; }
    }
}
