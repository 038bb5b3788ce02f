/*
 * Edits the feed and processing parameters of one MA205 phase in a dialog. The constructor copies
 * the incoming values when they are marked valid, then asks the host through notification messages
 * which feed hardware and saw blade type the machine has. From that it decides which controls are
 * visible and which feed types can be chosen. A change of feed type adjusts the stacking place,
 * and OnCommandOK repeats that rule before writing all values and enable flags into a new MA205.
 * Cancel instead returns a copy of the phase taken at construction.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Soldetia.PC7000.Model.Interface.PlanProcessModel.Allgemein;
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class PhaseParamsDialogViewModel : BaseViewModel
    {
        #region private members

        private bool _multiFeedStatusEnable;
        private bool _liftingTableStatusEnable;
        private bool _vacuumFeedStatusEnable;
        private SawBladeType _sawBladeType;
        /// <summary>
        /// Filled only by OnCommandOK and then handed out as DialogResult.
        /// </summary>
        public MA205 PhaseParams;
        /// <summary>
        /// Copy of the incoming phase, made in the constructor and returned unchanged on cancel.
        /// </summary>
        public MA205 PhaseParamsBackup;

        #endregion

        #region private viewmodels

        private ControlViewModel<FeedTyp> _beschickungstyp;
        private ControlViewModel<int> _stapelplatz;
        /// <summary>
        /// Allowed stacking places, starting at 0 to 10. The upper bound is then taken from the
        /// host's vacuum feed place count, and the vacuum feed branch raises the lower bound to 1.
        /// </summary>
        private readonly Range<int> _stapelplatzRange;
        private ControlViewModel<bool> _vorritzer;
        private ControlViewModel<bool> _bearbeitung;
        private readonly ControlViewModel<PhaseType> _fraeseart;
        private ObservableCollection<FeedTyp> _feedTypeCollection;
        private ObservableCollection<PhaseType> _phaseTypeCollection;

        #endregion

        #region public viewmodels

        public ICommand CommandOK { get; set; }
        public ICommand CommandCancel { get; set; }
        /// <summary>
        /// Holds PhaseParams after OK or PhaseParamsBackup after cancel, and is null until a
        /// command runs.
        /// </summary>
        public MA205 DialogResult { get; set; }

        #endregion

        #region public properties

        public ControlViewModel<FeedTyp> Beschickungstyp
        {
            get { return _beschickungstyp; }
        }

        public ControlViewModel<int> Stapelplatz
        {
            get { return _stapelplatz; }
        }

        public Range<int> StapelplatzRange
        {
            get { return _stapelplatzRange; }
        }

        public ControlViewModel<bool> Vorritzer
        {
            get { return _vorritzer; }
        }

        public ControlViewModel<bool> Bearbeitung
        {
            get { return _bearbeitung; }
        }

        public ControlViewModel<PhaseType> Fraeseart
        {
            get { return _fraeseart; }
        }

        public ObservableCollection<FeedTyp> FeedTypeCollection
        {
            get { return _feedTypeCollection; }
            set
            {
                _feedTypeCollection = value;
                OnPropertyChanged("FeedTypeCollection");
            }
        }

        public ObservableCollection<PhaseType> PhaseTypeCollection
        {
            get { return _phaseTypeCollection; }
            set
            {
                _phaseTypeCollection = value;
                OnPropertyChanged("PhaseTypeCollection");
            }
        }

        #endregion

        #region public constructor

        public PhaseParamsDialogViewModel(ref MA205 phase, string title)
        {
            // These defaults stay in place when the incoming phase is null or not marked valid.
            _beschickungstyp = new ControlViewModel<FeedTyp>("FeedType", FeedTyp.Sauger, null);
            _stapelplatz = new ControlViewModel<int>("FeedStackingPlace", 0, null);
            _stapelplatzRange = Ranges.Create(0, 10);
            _vorritzer = new ControlViewModel<bool>("ScoringUnit", false, null);
            _bearbeitung = new ControlViewModel<bool>("ProcessingEnabled", false, null);
            _fraeseart = new ControlViewModel<PhaseType>("PhaseType", PhaseType.Schnitt, null);
            _feedTypeCollection = new ObservableCollection<FeedTyp> {
                FeedTyp.Einzug, FeedTyp.Sauger
            };
            _phaseTypeCollection = new ObservableCollection<PhaseType> {
                PhaseType.Schnitt, PhaseType.Rill
            };

            // The stored integers are cast back to the enums, so they must match FeedTyp and
            // PhaseType values.
            if (phase != null && phase.ParamsValid == true)
            {
                Beschickungstyp.Value = (FeedTyp)phase.Beschickungstyp.Value;
                Stapelplatz.Value = phase.Stapelplatz.Value;
                Vorritzer.Value = phase.Vorritzer.Value;
                Bearbeitung.Value = phase.Bearbeitung.Value;
                Fraeseart.Value = (PhaseType)phase.Fraeseart.Value;
            }

            Title = title;

            PhaseParams = new MA205();
            PhaseParamsBackup = new MA205(phase);

            // Every control starts hidden, and the machine checks below make controls visible
            // again.
            Beschickungstyp.IsVisible = false;
            // Stapelplatz wird nur bei Sauger benötigt
            Stapelplatz.IsVisible = false;

            Vorritzer.IsVisible = false;
            Bearbeitung.IsVisible = false;
            Fraeseart.IsVisible = false;
            // The handler is attached before the machine checks assign Beschickungstyp.Value, so
            // those assignments pass through the stacking-place rule whenever the control raises
            // PropertyChanged.
            Beschickungstyp.PropertyChanged += OnBeschickungPropertyChanged;

            // determine defined machine params
            StapelplatzRange.UpperBound = SendNotificationMessageAction<int>("GetVacuumFeedPlaceCount");
            _multiFeedStatusEnable = SendNotificationMessageAction<bool>("GetMultiFeedStatus");
            _liftingTableStatusEnable = SendNotificationMessageAction<bool>("GetLiftingTableStatus");
            _vacuumFeedStatusEnable = SendNotificationMessageAction<bool>("GetVacuumFeedStatus");
            _sawBladeType = (SawBladeType)SendNotificationMessageAction<int>("GetSawBladeType");

            // The feed checks are exclusive and tried in the order multi-feed, vacuum feed,
            // lifting table. For example, a machine reporting both multi-feed and vacuum feed
            // takes only the multi-feed branch, so the stacking place stays hidden and its lower
            // bound stays 0.
            if (_multiFeedStatusEnable)
            {
                Beschickungstyp.IsVisible = true;
                
                // Einzug is not offered with multi-feed, so a stored Einzug becomes Sauger.
                if (Beschickungstyp.Value == FeedTyp.Einzug)
                {
                    Beschickungstyp.Value = FeedTyp.Sauger;
                }

                FeedTypeCollection.Clear();
                FeedTypeCollection.Add(FeedTyp.Sauger);
                FeedTypeCollection.Add(FeedTyp.ContinuousFeeder);
                FeedTypeCollection.Add(FeedTyp.Hubtisch);
                FeedTypeCollection.Add(FeedTyp.Externer);
            }
            else if (_vacuumFeedStatusEnable)
            {
                Beschickungstyp.IsVisible = true;
                Beschickungstyp.Value = FeedTyp.Sauger;
                Stapelplatz.IsVisible = true;
                StapelplatzRange.LowerBound = 1;
                FeedTypeCollection.Clear();
                FeedTypeCollection.Add(FeedTyp.Sauger);
            }
            else if (_liftingTableStatusEnable)
            {
                Beschickungstyp.IsVisible = true;
                Beschickungstyp.Value = FeedTyp.Hubtisch;
                FeedTypeCollection.Clear();
                FeedTypeCollection.Add(FeedTyp.Hubtisch);
            }

            // Four-sided processing is checked last and overrides the feed branches: all controls
            // are shown and the choice is limited to Einzug and Sauger.
            if (_sawBladeType == SawBladeType.FourSidedProcessing)
            {
                Beschickungstyp.IsVisible = true;
                Stapelplatz.IsVisible = true;
                Vorritzer.IsVisible = true;
                Bearbeitung.IsVisible = true;
                Fraeseart.IsVisible = true;
                FeedTypeCollection.Clear();
                FeedTypeCollection.Add(FeedTyp.Einzug);
                FeedTypeCollection.Add(FeedTyp.Sauger);
            }
        }

        /// <summary>
        /// Einzug forces the stacking place to 0, and Sauger or ContinuousFeeder lifts a 0 to 1;
        /// other feed types leave it unchanged. The handler reacts to any property change of the
        /// control, not only to Value.
        /// </summary>
        private void OnBeschickungPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Beschickungstyp.Value == FeedTyp.Einzug)
            {
                Stapelplatz.Value = 0;
            }
            else if (Beschickungstyp.Value == FeedTyp.Sauger || Beschickungstyp.Value == FeedTyp.ContinuousFeeder)
            {
                if (Stapelplatz.Value == 0)
                {
                    Stapelplatz.Value = 1;
                }
            }
        }

        /// <summary>
        /// Removes the subscription made in the constructor, so the feed-type control no longer
        /// calls back into this view model.
        /// </summary>
        public override void Cleanup()
        {
            Beschickungstyp.PropertyChanged -= OnBeschickungPropertyChanged;
        }
        
        #endregion

        #region override ViewModelBase
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandOK = new RelayCommand(OnCommandOK, () => true);
            CommandCancel = new RelayCommand(OnCommandCancel, () => true);
        }

        #endregion


        #region private events

        /// <summary>
        /// Writes into the fresh PhaseParams, not into the incoming phase. Each Enable flag records
        /// whether that field applies on this machine.
        /// </summary>
        private void OnCommandOK()
        {
            PhaseParams.Beschickungstyp.Value = (int)Beschickungstyp.Value;
            PhaseParams.Beschickungstyp.Enable = Beschickungstyp.IsVisible;

            // Repeats the handler's rule so the stored stacking place is consistent even if the
            // feed type never changed; for example, Sauger with place 0 is saved as 1.
            if (Beschickungstyp.Value == FeedTyp.Einzug)
            {
                Stapelplatz.Value = 0;
            }
            else if (Beschickungstyp.Value == FeedTyp.Sauger || Beschickungstyp.Value == FeedTyp.ContinuousFeeder)
            {
                if (Stapelplatz.Value == 0)
                {
                    Stapelplatz.Value = 1;
                }
            }

            PhaseParams.Stapelplatz.Value = Stapelplatz.Value;
            // The stacking place counts as enabled for four-sided processing or a vacuum feed,
            // which matches where it was made visible.
            PhaseParams.Stapelplatz.Enable = _sawBladeType == SawBladeType.FourSidedProcessing || _vacuumFeedStatusEnable;

            PhaseParams.Vorritzer.Value = Vorritzer.Value;
            PhaseParams.Vorritzer.Enable = _sawBladeType == SawBladeType.FourSidedProcessing;

            PhaseParams.Bearbeitung.Value = Bearbeitung.Value;
            PhaseParams.Bearbeitung.Enable = _sawBladeType == SawBladeType.FourSidedProcessing;

            PhaseParams.Fraeseart.Value = (int)Fraeseart.Value;
            PhaseParams.Fraeseart.Enable = _sawBladeType == SawBladeType.FourSidedProcessing;

            DialogResult = PhaseParams;
            OnWindowClose();
        }

        /// <summary>
        /// Returns the copy taken at construction, so edits made in the dialog are dropped.
        /// </summary>
        private void OnCommandCancel()
        {
            DialogResult = PhaseParamsBackup;

            OnWindowClose();
        }
        #endregion
    }
}
