/*
 * Edits a VacuumFeedParam through a dialog. The constructor reads the table limits via
 * notification messages and copies the param's plate count, size, thickness and warehouse flag
 * into bindable properties, none of which is range-checked. The OK command writes width, length,
 * plate count and thickness back into the same param object, sets DialogResult and closes the
 * window.
 */
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class VacuumFeedViewModel : BaseViewModel
    {
        private VacuumFeedParam _vacuumFeed;

        public bool DialogResult { get; set; }
        public double MaxBoardLength { get; set; }
        public double MaxBoardWidth { get; set; }

        private int _numberOfPlates;
        public int NumberOfPlates { get => _numberOfPlates;
            set => Set(() => NumberOfPlates, ref _numberOfPlates, value); }
        private double _length;
        public double Length { get => _length;
            set => Set(() => Length, ref _length, value); }
        private double _width;
        public double Width { get => _width;
            set => Set(() => Width, ref _width, value); }
        private double _thickness;
        public double Thickness { get => _thickness;
            set => Set(() => Thickness, ref _thickness, value); }

        private bool _materialEnable;
        public bool MaterialEnable
        {
            get => _materialEnable;
            set => Set(() => MaterialEnable, ref _materialEnable, value);
        }


        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        public VacuumFeedViewModel(VacuumFeedParam vacuumFeed, string title, string info)
        {
            _vacuumFeed = vacuumFeed;
            // MaxBoardLength takes the "GetTableWidth" answer and MaxBoardWidth the
            // "GetTableHeigth" one; this class only exposes them as properties.
            MaxBoardLength = SendNotificationMessageAction<double>("GetTableWidth");
            MaxBoardWidth = SendNotificationMessageAction<double>("GetTableHeigth");

            NumberOfPlates = vacuumFeed.NumberOfPlates;
            Length = vacuumFeed.Length;
            Width = vacuumFeed.Width;
            Thickness = vacuumFeed.Thickness;
            MaterialEnable = vacuumFeed.UseForWarehouse;

            Title = title;
            Info = info;
        }
        public ICommand CommandButtonOk { get; set; }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        /// <summary>
        /// Its can-execute always returns true. If the dialog closes any other way, the param keeps
        /// its original values and DialogResult stays false.
        /// </summary>
        private void OnCommandButtonOk()
        {
            DialogResult = true;
            _vacuumFeed.Width = Width;
            _vacuumFeed.Length = Length;
            _vacuumFeed.NumberOfPlates = NumberOfPlates;
            _vacuumFeed.Thickness = Thickness;
            OnWindowClose();
        }


    }
}
