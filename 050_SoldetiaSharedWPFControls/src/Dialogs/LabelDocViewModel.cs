/*
 * Keeps the values bound to the label document dialog and whether the dialog was left through OK.
 * CommandButtonOk is the only path that sets DialogResult, and it closes the window afterwards.
 */
using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    /// <summary>
    /// Label document setup: label size, gap and unit, and the editor grid. The opener copies the
    /// values in and reads them back only when OK set DialogResult.
    /// </summary>
    public class LabelDocViewModel : BaseViewModel
    {
        private double _labelWidth;
        private double _labelHeight;
        private double _gapLength;
        private double _gridSize;
        private UnitType _labelUnit;
        private bool _showGrid;
        private bool _snapToGrid;

        /// <summary>
        /// A plain property with no change notification; it stays false for every way of closing
        /// other than OK.
        /// </summary>
        public bool DialogResult { get; set; }

        public double LabelWidth
        {
            get => _labelWidth;
            set => Set(() => LabelWidth, ref _labelWidth, value);
        }

        public double LabelHeight
        {
            get => _labelHeight;
            set => Set(() => LabelHeight, ref _labelHeight, value);
        }

        public double GapLength
        {
            get => _gapLength;
            set => Set(() => GapLength, ref _gapLength, value);
        }

        public double GridSize
        {
            get => _gridSize;
            set => Set(() => GridSize, ref _gridSize, value);
        }

        public UnitType LabelUnit
        {
            get => _labelUnit;
            set => Set(() => LabelUnit, ref _labelUnit, value);
        }

        public bool ShowGrid
        {
            get => _showGrid;
            set => Set(() => ShowGrid, ref _showGrid, value);
        }

        public bool SnapToGrid
        {
            get => _snapToGrid;
            set => Set(() => SnapToGrid, ref _snapToGrid, value);
        }

        public ICommand CommandButtonOk { get; set; }

        /// <summary>
        /// The base commands are set up before OK is added. The OK command's can-execute lambda
        /// always returns true, so the command never disables the button.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        private void OnCommandButtonOk()
        {
            // Set before closing, so an opener that reads it after the window has gone sees true.
            DialogResult = true;

            OnWindowClose();
        }
    }
}
