/*
 * Dialog view model for choosing a material from a TechnologyDatabaseSet. When a data grid cell
 * gets focus, SelectedIndex becomes the position of that row's Material in the set's Materials
 * list. OK sets DialogResult and closes the window.
 */
using Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class TechnologyDataSelectionDialogViewModel: BaseViewModel
    {
        private readonly UnitTextViewModel _materialCodeText = new UnitTextViewModel("MaterialGroup");
        public string MaterialCodeText => _materialCodeText.Text;

        public bool DialogResult { get; set; }

        private TechnologyDatabaseSet _techDatabaseSet = new TechnologyDatabaseSet();
        public TechnologyDatabaseSet TechnologyDataSet { get => _techDatabaseSet; set => _techDatabaseSet = value; }

        private int _selectedIndex;
        public int SelectedIndex { get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                // Raises PropertyChanged on every assignment, even when the index is unchanged.
                OnPropertyChanged("SelectedIndex");
            }
        }

        public TechnologyDataSelectionDialogViewModel(TechnologyDatabaseSet techDatabaseSet)
        {
            TechnologyDataSet = techDatabaseSet;
        }

        public ICommand CommandButtonOk { get; set; }
        public ICommand GotFocusToCommand { get; set; }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandButtonOk = new RelayCommand(OnCommandButtonOk, () => true);

            this.GotFocusToCommand = new RelayCommand<RoutedEventArgs>(OnDataGridCellGotFocus);
        }


        private void OnCommandButtonOk()
        {
            DialogResult = true;
            OnWindowClose();
        }

        private void OnDataGridCellGotFocus(RoutedEventArgs e)
        {
            // Expects the event source to be a DataGrid whose current cell item is a Material,
            // since both casts are unchecked. A row that is not in Materials makes IndexOf return
            // -1, which becomes SelectedIndex.
            DataGrid dataGrid = (DataGrid)e.Source;
            
            int index = TechnologyDataSet.Materials.IndexOf((Material)dataGrid.CurrentCell.Item);

            SelectedIndex = index;
        }

    }
}
