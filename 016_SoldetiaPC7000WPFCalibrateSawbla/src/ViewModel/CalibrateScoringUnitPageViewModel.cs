/*
 * Drives the scoring unit calibration page: it shows two live positions reported by the workflow
 * service and two input values the user edits. It passes the inputs, or a calibration request,
 * back to that service. The service is found through composition while the properties are set up;
 * without it the positions stay 0 and the commands do nothing. Change handlers registered there
 * are removed again in UnregisterMessages, and Terminate tells the service that the page changed.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.DynamicProperties;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.ViewModel
{
    /// <summary>
    /// Shows the scoring unit's live axis and depth positions and sends the entered values to it.
    /// </summary>
    public class CalibrateScoringUnitPageViewModel : PageViewModel
    {
        #region Fields

        /// <summary>
        /// Stays null until ApplicationServices.ComposeParts in InitializeProperties fills it,
        /// which is why every use checks for null.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        private double _scoreAxisPosition;

        private double _scoreDepthPosition;

        private double _scoringUnitAxis;

        private double _scoringUnitDepth;

        #endregion

        #region Properties

        public double ScoreAxisPosition
        {
            get
            {
                return _scoreAxisPosition;
            }
            // Private, so only the workflow change handlers update the shown position; the view
            // cannot write it.
            private set
            {
                _scoreAxisPosition = value;
                OnPropertyChanged(nameof(ScoreAxisPosition));
            }
        }

        public double ScoreDepthPosition
        {
            get
            {
                return _scoreDepthPosition;
            }
            private set
            {
                _scoreDepthPosition = value;
                OnPropertyChanged(nameof(ScoreDepthPosition));
            }
        }

        public double ScoringUnitAxis
        {
            get
            {
                return _scoringUnitAxis;
            }
            // Public setter for the user's input; nothing goes to the machine until
            // CommandSetValues runs.
            set
            {
                _scoringUnitAxis = value;
                OnPropertyChanged(nameof(ScoringUnitAxis));
            }
        }

        public double ScoringUnitDepth
        {
            get
            {
                return _scoringUnitDepth;
            }
            set
            {
                _scoringUnitDepth = value;
                OnPropertyChanged(nameof(ScoringUnitDepth));
            }
        }

        #endregion

        #region Commands

        public ICommand CommandSetValues { get; set; }

        public ICommand CommandCalibrateAxis { get; set; }

        public ICommand CommandCalibrateDepth { get; set; }

        #endregion

        #region Methods

        protected override void Terminate()
        {
            // Tells the workflow service the page is being left before the base class tears down.
            WorkFlowService?.PageChanged();

            base.Terminate();
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandSetValues = new RelayCommand(OnCommandSetValues);
            CommandCalibrateAxis = new RelayCommand(OnCommandCalibrateAxis);
            CommandCalibrateDepth = new RelayCommand(OnCommandCalibrateDepth);
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Must run before the null check below, since it is what fills WorkFlowService.
            ApplicationServices.ComposeParts(this);

            if (WorkFlowService != null)
            {
                // Registering hands over the current positions at once.
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.ScoreAxisPosition, OnScoreAxisPositionChanged);
                WorkFlowService.RegisterOnChanged<double>(WorkflowBaseVars.ScoreDepthPosition, OnScoreDepthPositionChanged);

                // The inputs start at the positions the machine reports, so setting them unchanged
                // keeps the scoring unit where it is.
                ScoringUnitAxis = ScoreAxisPosition;
                ScoringUnitDepth = ScoreDepthPosition;
            }

            // Sends an empty detail text, so no header detail shows for this page.
            SendNotificationMessage("SetPageHeaderDetail", string.Empty);
        }

        protected override void UnregisterMessages()
        {
            if (WorkFlowService != null)
            {
                // The handlers are the same method groups used when registering, so these removals
                // match those registrations; without them the service would keep calling into a
                // page that is gone.
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.ScoreAxisPosition, OnScoreAxisPositionChanged);
                WorkFlowService.UnregisterOnChanged<double>(WorkflowBaseVars.ScoreDepthPosition, OnScoreDepthPositionChanged);
            }

            base.UnregisterMessages();
        }

        private void OnScoreAxisPositionChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            ScoreAxisPosition = args.NewValue;
        }

        private void OnScoreDepthPositionChanged(WorkFlowViewModel target, DynamicPropertyChangedParams<WorkFlowViewModel, double> args)
        {
            ScoreDepthPosition = args.NewValue;
        }

        /// <summary>
        /// Sends both inputs in one call, axis first, then depth; with no service nothing happens.
        /// </summary>
        private void OnCommandSetValues() => WorkFlowService?.SetScoringUnitValues(ScoringUnitAxis, ScoringUnitDepth);

        /// <summary>
        /// The two calibration commands take no input values; only CommandSetValues sends the
        /// entered numbers.
        /// </summary>
        private void OnCommandCalibrateAxis() => WorkFlowService?.CalibrateScoringUnitAxis();

        private void OnCommandCalibrateDepth() => WorkFlowService?.CalibrateScoringUnitDepth();

        #endregion
    }
}
