/*
 * Base for page view models that route keyboard input and gate navigation behind per-level
 * passwords. Key messages arrive through the MvvmLight messenger and run the command registered in
 * Commands for that key. Passwords starts with four empty entries and is filled from an XML string
 * requested during property initialization. CanChange lets a page veto leaving and tears it down
 * only when leaving is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Collections;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Crypto.Interface;
using Soldetia.Shared.UIService.Interface;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public abstract class PageViewModel : BaseViewModel
    {
        protected Dictionary<Key, ICommand> Commands;

        /// <summary>
        /// An empty string for a level means CheckPwForAction runs the action for that level
        /// without asking for a password.
        /// </summary>
        protected ObservableDictionary<PasswordSelType, string> Passwords;

        #region Constructor

        protected PageViewModel()
        {
            Commands = new Dictionary<Key, ICommand>();
            Passwords = new ObservableDictionary<PasswordSelType, string>
            {
                { PasswordSelType.Operator, "" },
                { PasswordSelType.Setup, "" },
                { PasswordSelType.Service, "" },
                { PasswordSelType.Manufacturer, "" }
            };
        }

        #endregion

        #region Property: VisualCount

        private int _visualCount;
        
        public int VisualCount
        {
            get => _visualCount;
            set => Set(() => VisualCount, ref _visualCount, value);
        }

        #endregion

        #region Methods: New Page

        public virtual bool CanChange()
        {
            var flag = OnCanChanged();

            // Terminate runs only on approval, so a page that vetoes keeps its state.
            if(flag)
                Terminate();

            return flag;
        }

        protected virtual bool OnCanChanged()
        {
            return true;
        }

        protected virtual void Terminate()
        {
            Cleanup();
        }

        #endregion

        #region Methods

        protected override void RegisterMessages()
        {
            base.RegisterMessages();
            Messenger.Default.Register<KeyEventArgs>(this, PreviewKeyDown);
        }

        protected override void UnregisterMessages()
        {
            base.UnregisterMessages();
            Messenger.Default.Unregister<KeyEventArgs>(this, PreviewKeyDown);
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            //Read passwords
            var passwordsXml = SendNotificationMessageAction<string>("GetServicePassword") ?? String.Empty;
            // A null reply is replaced by an empty string before FromXml reads it.
            Passwords.FromXml(passwordsXml);
        }

        private void PreviewKeyDown(KeyEventArgs e)
        {
            OnPreviewKeyDown(e);
        }

        protected virtual void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e is null) return;

            // Auto-repeat key events are ignored, so holding a key down runs its command once.
            if (e.IsRepeat) return;

            if (Commands.ContainsKey(e.Key))
            {
                // The event is marked handled as soon as a command is mapped to the key, even when
                // CanExecute then returns false.
                e.Handled = true;
                Commands.TryGetValue(e.Key, out var value);

                if (value != null && value.CanExecute(null))
                    value.Execute(null);
            }
        }

        protected virtual void CheckPwToChangePage(PasswordSelType pwSelType, string pageName)
        {
            CheckPwForAction(pwSelType, () => SendNotificationMessage("SetPage", pageName));
        }

        protected virtual void CheckPwForAction(PasswordSelType pwSelType, Action a)
        {
            // Without a resolvable authentication dialog service the action never runs; otherwise
            // an empty password runs it immediately and a set password runs it only if OpenDialog
            // returns true.
            if (Resolve<IAuthenticationDialogService>() is IAuthenticationDialogService diag)
            {
                Passwords.TryGetValue(pwSelType, out var pw);
                AuthenticationParam param = new AuthenticationParam { Password = pw };
                if (string.IsNullOrEmpty(pw) || diag.OpenDialog(param, null))
                    a();
            }
        }
        #endregion
    }
}
