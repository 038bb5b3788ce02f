/*
 * Per-panel view model that records which module a diagnosis panel shows: the selection type, the
 * location module, a modified flag and a brush. Each of these properties raises change
 * notification through the base Set helper. The panel view binds to it, and the display name Type
 * is derived from the selection type each time it is read.
 */
using System.Windows.Media;

using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    public class DiagnoseViewerPanelViewModel : PageViewModel
    {
        #region Fields

        // Modified
        private bool _modified;

        // type
        private SelectionEnum _selectionEnum;

        // location modul
        private LocationModul _locationModul;

        // Brush
        private Brush _selectedBrush;

        #endregion

        #region Properties

        public bool Modified
        {
            get { return _modified; }
            set { Set(() => Modified, ref _modified, value); }
        }

        public SelectionEnum SelectionEnum
        {
            get { return _selectionEnum; }
            set { Set(() => SelectionEnum, ref _selectionEnum, value); }
        }

        public LocationModul LocationModul
        {
            get { return _locationModul; }

            set { Set(() => LocationModul, ref _locationModul, value); }
        }

        public string Type
        {
            // Has no backing field and raises no notification of its own; each read looks up the
            // description of SelectionEnum and localizes it.
            get { return Phrase2String.GetString(EnumUtil.GetDescription(SelectionEnum)); }
        }

        public Brush SelectedBrush
        {
            get { return _selectedBrush; }
            set { Set(() => SelectedBrush, ref _selectedBrush, value); }
        }

        #endregion
        
        #region Constructor

        public DiagnoseViewerPanelViewModel(SelectionEnum type, LocationModul locationModul)
        {
            // The fields are written directly, so construction raises no property-changed events
            // for the initial values.
            _selectionEnum = type;
            _locationModul = locationModul;
            _modified = false;
        }

        #endregion

        #region Initialization

        protected override void InitializeProperties()
        {
            // Adds nothing to the base initialization.
            base.InitializeProperties();
        }

        #endregion

        #region Methods

        protected override void UnregisterMessages()
        {
            // Adds nothing to the base unregistration.
            base.UnregisterMessages();
        }

        #endregion
    }
}
