/*
 * Base for dialog view models: Close raises CloseDialog so a listener can close the dialog, and
 * ReturnData carries any object a subclass or caller stores.
 */
using System;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.ViewModel.Interface;

namespace Soldetia.Shared.WPF.ViewModel
{
    /// <summary>
    /// Represents a view model to implement generic dialogs.
    /// </summary>
    public class GeneralDialogViewModel : BaseViewModel, IGeneralDialogViewModel
    {
        public event EventHandler CloseDialog;

        public object ReturnData { get; set; }

        /// <summary>
        /// Explicit interface member that forwards to BaseViewModel.Title, so reads and writes
        /// through IGeneralDialogViewModel and through the class share one value.
        /// </summary>
        string IGeneralDialogViewModel.Title
        {
            get
            {
                return base.Title;
            }

            set
            {
                base.Title = value;
            }
        }
        public virtual void Close()
        {
            this.RaiseCloseDialogEvent();
        }

        private void RaiseCloseDialogEvent()
        {
            this.CloseDialog.RaiseWith(this, EventArgs.Empty);
        }
    }
}
