/*
 * Lets the user pick or delete entries of a SelectionCollection. The constructor subscribes to the
 * collection's change and Modified events, and OnWindowUnloaded removes those handlers. Modified
 * becomes true on any element change the collection reports. OK, a double-click on an item, and
 * removal of the last element all set DialogResult and close the window. Delete removes each
 * enabled element and deletes the file behind it where there is one.
 */
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.WPF.Lib.Helpers;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.Dialogs.ViewModel
{
    public class SelectionDialogViewModel : BaseViewModel
    {
        public bool DialogResult { get; set; }
        public SelectionCollection Elements { get; set; }

        private SelectionInfo _selectedItem;
        public SelectionInfo SelectedItem
        {
            get => _selectedItem;
            set => Set(() => SelectedItem, ref _selectedItem, value);
        }

        public bool Modified { get; set; }

        public SelectionDialogViewModel(SelectionCollection elements, string title, string info, string flashText)
        {
            Modified = false;

            Elements = elements;
            // These subscriptions keep the collection referencing this view model until
            // OnWindowUnloaded detaches them.
            Elements.CollectionChanged += OnCollectionChanged;
            Elements.Modified += OnPropertyChanged;
            Elements.EnableNotification = true;

            Title = title;
            Info = info;
            FlashText = flashText;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Emptying the collection, for example by deleting the last entries, closes the dialog
            // as confirmed even with no SelectedItem.
            if(e.Action == NotifyCollectionChangedAction.Remove)
            {
                if(Elements.Count == 0)
                {
                    OnButtonOkCommand();
                }
            }
        }

        private bool _isMainSelected;

        public bool IsMainSelected
        {
            get => _isMainSelected;
            set
            {
                Set(() => IsMainSelected, ref _isMainSelected, value);
                // Passes the new value to Elements.EnableAll after Set, whether or not the value
                // changed.
                Elements.EnableAll(value);
            }
        }

        private string _info;
        public string Info
        {
            get => _info;
            set => Set(() => Info, ref _info, value);
        }

        private string _flashText;
        public string FlashText
        {
            get => _flashText;
            set => Set(() => FlashText, ref _flashText, value);
        }


        public ICommand ButtonOkCommand { get; set; }
        public ICommand ButtonDeleteCommand { get; set; }

        public ICommand MouseDoubleClickCommand { get; set; }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.ButtonOkCommand = new RelayCommand(OnButtonOkCommand, () => SelectedItem != null);

            // Delete is available only while the collection's IsOnSelected reports true.
            this.ButtonDeleteCommand = new RelayCommand(OnButtonDeleteCommand, () => Elements.IsOnSelected());

            this.MouseDoubleClickCommand = new RelayCommand<SelectionInfo>(OnMouseDoubleClickCommand);
        }

        private void OnMouseDoubleClickCommand(SelectionInfo item)
        {
            SelectedItem = item;
            if(SelectedItem != null)
            {
                OnButtonOkCommand();
            }
        }

        private void OnButtonDeleteCommand()
        {
            if(Elements.IsOnSelected())
            {
                // Each enabled item is removed, and if its Tag is an IFileInfoProvider, its file
                // is deleted first. A removal that empties the collection raises
                // CollectionChanged, which can close the dialog through OnCollectionChanged while
                // this loop is still running.
                foreach(SelectionInfo item in Elements.Reverse())
                {
                    if(item.IsEnable)
                    {
                        if(item.Tag is IFileInfoProvider file)
                        {
                            file.Delete();
                        }
                        Elements.Remove(item);
                    }
                }

                // Cleared after a deletion, so Modified reflects only element changes made since
                // the last delete.
                Modified = false;
            }

        }

        protected override void OnWindowUnloaded(RoutedEventArgs e)
        {
            Elements.Modified -= OnPropertyChanged;
            Elements.CollectionChanged -= OnCollectionChanged;

            base.OnWindowUnloaded(e);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true;
        }

        private void OnButtonOkCommand()
        {
            this.DialogResult = true;
            OnWindowClose();
        }
    }
}
