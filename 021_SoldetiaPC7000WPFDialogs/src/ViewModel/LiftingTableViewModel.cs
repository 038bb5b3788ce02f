/*
 * Edits a LiftingTableParam through a dialog. The constructor reads the table limits through
 * notification messages and copies the param's values into bindable properties. The Thickness and
 * Count setters keep their product within SawBladeJutoutMaximum and derive LiftingHeight from it.
 * The OK command writes the values back into the same param object, sets DialogResult and closes
 * the window.
 */
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class LiftingTableViewModel : BaseViewModel
    {
        private readonly LiftingTableParam _param;

        public bool DialogResult { get; set; }

        public double MaxBoardLength { get; set; }
        public double MaxBoardWidth { get; set; }
        public double SawBladeJutoutMaximum { get; set; }


        private double _liftingHeight;
        public double LiftingHeight { get => _liftingHeight;
            set => Set(() => LiftingHeight, ref _liftingHeight, value); }


        private double _length;
        public double Length { get => _length;
            set => Set(() => Length, ref _length, value); }

        private double _width;
        public double Width { get => _width;
            set => Set(() => Width, ref _width, value); }

        private double _thickness;
        /// <summary>
        /// A new thickness is accepted only if thickness times the current Count stays within
        /// SawBladeJutoutMaximum; LiftingHeight then becomes that product. Otherwise nothing
        /// changes. For example, with a maximum of 50 and Count 6, a thickness of 10 gives 60 and
        /// is ignored.
        /// </summary>
        public double Thickness { get => _thickness; set {
                double calculatedValue = value * Count;
                if(calculatedValue <= SawBladeJutoutMaximum)
                {
                    LiftingHeight = calculatedValue;
                    Set(() => Thickness, ref _thickness, value);
                }
            }
        }

        private int _count = 1;
        public int Count {
            get => _count;
            set {
                double calculatedValue = value * Thickness;
                if (calculatedValue <= SawBladeJutoutMaximum)
                {
                    LiftingHeight = calculatedValue;
                    Set(() => Count, ref _count, value);
                }
            }
        }

        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        public LiftingTableViewModel(LiftingTableParam param, string title, string info)
        {
            _param = param;
            MaxBoardLength = SendNotificationMessageAction<double>("GetTableWidth");
            MaxBoardWidth = SendNotificationMessageAction<double>("GetTableHeigth");
            SawBladeJutoutMaximum = SendNotificationMessageAction<double>("GetSawBladeJutoutMaximum");

            // The stored LiftingHeight is overwritten by Thickness times Count once a thickness is
            // accepted below. Thickness is checked against the initial Count of 1 before the
            // stored plate count is applied. A plate count too large for the limit is dropped, and
            // Count stays 1.
            LiftingHeight = param.LiftingHeight;
            Length = param.Length;
            Width = param.Width;
            Thickness = param.Thickness;
            Count = param.NumberOfPlates;

            Title = title;
            Info = info;
        }

        public ICommand CommandButtonOk { get; set; }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);
        }

        private void OnCommandButtonOk()
        {
            DialogResult = true;
            _param.Width = Width; 
            _param.Length = Length;
            _param.LiftingHeight = LiftingHeight;
            _param.Thickness = Thickness;
            _param.NumberOfPlates = Count;
            OnWindowClose();
        }
    }

}
