/*
 * Edits a RobotParam through a dialog. The constructor reads the table and saw-blade limits via
 * notification messages and copies the param's values into bindable properties. The NumberOfPlates
 * and Thickness setters keep plates times thickness within SawBladeJutoutMaximum. An over-limit
 * plate count is clamped, but an over-limit thickness is ignored. The OK command copies all edited
 * values back into the same RobotParam, sets DialogResult and closes the window.
 */
using Soldetia.PC7000.UIService.Interface;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class RobotFeedViewModel : BaseViewModel
    {
        private readonly RobotParam _param;

        public bool DialogResult { get; set; }

        public double MaxBoardLength { get; set; }
        public double MaxBoardWidth { get; set; }
        public double SawBladeJutoutMaximum { get; set; }

        private int _materialTyp;
        public int MaterialTyp
        {
            get => _materialTyp;
            set => Set(() => MaterialTyp, ref _materialTyp, value);
        }

        private int _numberOfPlates;
        /// <summary>
        /// An over-limit plate count is lowered to the largest whole count that fits. With a
        /// maximum of 50 and thickness 12, a request of 5 gives 60, so the count becomes (int)(50 /
        /// 12) = 4.
        /// </summary>
        public int NumberOfPlates { get => _numberOfPlates;
            set
            {
                double calculatedValue = value * Thickness;
                if(calculatedValue <= SawBladeJutoutMaximum)
                {
                    Set(() => NumberOfPlates, ref _numberOfPlates, value);
                }
                else
                {
                    value = (int)(SawBladeJutoutMaximum / Thickness);
                    Set(() => NumberOfPlates, ref _numberOfPlates, value);
                }
            }
        }

        private double _length;
        public double Length { get => _length;
            set => Set(() => Length, ref _length, value); }

        private double _width;
        public double Width { get => _width;
            set => Set(() => Width, ref _width, value); }

        private double _thickness;
        public double Thickness
        {
            // A thickness that would push plates times thickness over the limit is ignored, and
            // the previous value is kept. With 4 plates and a maximum of 50, a thickness of 13
            // (product 52) is dropped.
            get => _thickness; set
            {
                double calculatedValue = value * NumberOfPlates;
                if(calculatedValue <= SawBladeJutoutMaximum)
                {
                     Set(() => Thickness, ref _thickness, value);
                }
            }
        }

        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        public RobotFeedViewModel(RobotParam param, string title, string info)
        {
            _param = param;
            MaxBoardLength = SendNotificationMessageAction<double>("GetTableWidth");
            MaxBoardWidth = SendNotificationMessageAction<double>("GetTableHeigth");
            // SawBladeJutoutMaximum must be read before Thickness and NumberOfPlates are assigned,
            // because both setters compare against it.
            SawBladeJutoutMaximum = SendNotificationMessageAction<double>("GetSawBladeJutoutMaximum");

            // Thickness is set first, against no plates, so it is always taken; a stored plate
            // count over the limit is then clamped.
            Thickness = param.Thickness;
            NumberOfPlates = param.NumberOfPlates;
            Length = param.Length;
            Width = param.Width;
            MaterialTyp = param.MaterialTyp;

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
            _param.NumberOfPlates = NumberOfPlates;
            _param.Thickness = Thickness;
            _param.MaterialTyp = MaterialTyp;

            OnWindowClose();
        }
    }

}
