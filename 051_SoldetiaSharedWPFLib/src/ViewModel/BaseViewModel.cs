/*
 * Base for the library's view models. It turns a view's window events into request events that the
 * view can handle, and it talks to other parts of the program over the MVVM Light messenger. The
 * constructor subscribes to language changes, fills properties through a designer or runtime hook,
 * and then calls the command and message-registration hooks in that order, so overrides run before
 * any derived constructor body. Measure-unit updates arrive by three routes, and each one ends in
 * the MeasureUnit property. Cleanup undoes the registrations and the language subscription once,
 * whether it is called directly or triggered by a CleanUp message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.Composition;
using Soldetia.Shared.WPF.Localization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Soldetia.Shared.Common.Composition;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IBaseViewModel))]
    public abstract class BaseViewModel : ViewModelBase, IBaseViewModel
    {
        #region Fields

        /// <summary>
        /// These guards let the loaded and unloaded handlers run at most once per instance, even if
        /// the bound view fires the command again.
        /// </summary>
        private bool _handledLoaded;
        private bool _handledUnloaded;

        private string _title;
        private MeasureUnit _measureUnit;

        #endregion

        /// <summary>
        /// A view subscribes to these request events to act on its window. The Raise methods below
        /// raise them, and the window-event hooks call those methods.
        /// </summary>
        public event EventHandler<EventArgs> ActivateRequest;
        public event EventHandler<CloseRequestEventArgs> CloseRequest;
        public event EventHandler<EventArgs> ClosingRequest;
        public event EventHandler<EventArgs> LoadedRequest;
        public event EventHandler<EventArgs> UnloadedRequest;

        /// <summary>
        /// Lets the view hand out its elements by name. GetElementByName calls it, and when several
        /// handlers are attached only the last one's return value comes back.
        /// </summary>
        public event Func<string, object> GetUIElements;

        #region Properties

        [Browsable(false)]
        public string Title
        {
            get => _title;
            // Set stores the value and raises PropertyChanged only when the value differs from the
            // current one.
            set => Set(() => Title, ref _title, value);
        }

        [Browsable(false)]
        public MeasureUnit MeasureUnit
        {
            get => _measureUnit;
            set => Set(() => MeasureUnit, ref _measureUnit, value);
        }

        #endregion

        #region Commands

        #region WindowHandling Commands

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand. The commands hold no
        /// state, so a binding that reads twice gets two equivalent commands.
        /// </summary>
        [Browsable(false)]
        public ICommand ActivatedToCommand => new RelayCommand(OnActivatedToCommand);

        private void OnActivatedToCommand()
        {
            OnWindowActivated();
        }

        [Browsable(false)]
        public ICommand DeactivatedToCommand => new RelayCommand(OnDeactivatedToCommand);

        private void OnDeactivatedToCommand()
        {
            OnWindowDeactivated();
        }

        [Browsable(false)]
        public ICommand ClosingToCommand => new RelayCommand(OnClosingToCommand);

        private void OnClosingToCommand()
        {
            OnWindowClosing();
        }

        [Browsable(false)]
        public ICommand CloseToCommand => new RelayCommand(OnCloseToCommand);

        private void OnCloseToCommand()
        {
            OnWindowClose();
        }


        [Browsable(false)]
        public ICommand LoadedToCommand => new RelayCommand<RoutedEventArgs>(OnLoadedToCommand);

        private void OnLoadedToCommand(RoutedEventArgs e)
        {
            // Only the first Loaded reaches OnWindowLoaded. The flag is set after the call, so if
            // the override throws, the next Loaded tries again.
            if (_handledLoaded) return;
            OnWindowLoaded(e);
            _handledLoaded = true;
        }

        [Browsable(false)]
        public ICommand UnloadedToCommand => new RelayCommand<RoutedEventArgs>(OnUnLoadedToCommand);

        private void OnUnLoadedToCommand(RoutedEventArgs e)
        {
            // Unloaded follows the same once-only rule. The two flags are independent, so a second
            // load after an unload is not handled again.
            if (_handledUnloaded) return;
            OnWindowUnloaded(e);
            _handledUnloaded = true;
        }

        #endregion WindowHandling Commands

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BaseViewModel class.
        /// </summary>
        protected BaseViewModel()
        {
            // This is subscribed before the init hooks run, so they may rely on it. Cleanup
            // removes the handler, and until then the Localization instance holds a reference to
            // this view model.
            Soldetia.Shared.WPF.Localization.Localization.Instance.LanguageChanged += OnLanguageChanged;

            // IsInDesignMode comes from ViewModelBase. In the designer the messenger query for the
            // measure unit is skipped and only the designer hook runs.
            if (IsInDesignMode)
            {
                InitializePropertiesForDesigner();
            }
            else
            {
                InitializeProperties();
            }

            // Commands and messages are set up in both modes, after the properties.
            InitializeCommands();

            RegisterMessages();
        }

        #endregion

        #region InitializeProps, InitializeCommands, RegisterMessages

        /// <summary>
        /// get notifications and init properties
        /// </summary>
        protected virtual void InitializePropertiesForDesigner()
        {
        }

        /// <summary>
        /// get notifications and init properties
        /// </summary>
        protected virtual void InitializeProperties()
        {
            // Sends a request keyed GetMeasureUnit whose callback writes the reply into a local.
            // The reply is read as soon as Send returns, so a recipient must answer synchronously.
            // With no answer the unit stays default(MeasureUnit).
            MeasureUnit = SendNotificationMessageAction<MeasureUnit>("GetMeasureUnit");
        }

        /// <summary>
        /// Init commands
        /// </summary>
        protected virtual void InitializeCommands()
        {
        }

        /// <summary>
        /// register for global commands and notifications
        /// </summary>
        protected virtual void RegisterMessages()
        {
            // There are three subscriptions. A CleanUp broadcast tears this instance down, and
            // both a NotificationMessage keyed SetMeasureUnit and a bare MeasureUnit message
            // update MeasureUnit. Overrides that add registrations should call the base and undo
            // theirs in UnregisterMessages.
            MessengerInstance.Register<CleanUp>(this, OnCleanUp);
            MessengerInstance.Register<NotificationMessage<MeasureUnit>>(this, OnMessageMeasureUnit);
            MessengerInstance.Register<MeasureUnit>(this, OnMeasureUnit);
        }

        /// <summary>
        /// unregister for global commands and notifications
        /// </summary>
        protected virtual void UnregisterMessages()
        {
            // This must mirror RegisterMessages with the same handler methods, so that each
            // registration is removed.
            MessengerInstance.Unregister<CleanUp>(this, OnCleanUp);
            MessengerInstance.Unregister<NotificationMessage<MeasureUnit>>(this, OnMessageMeasureUnit);
            MessengerInstance.Unregister<MeasureUnit>(this, OnMeasureUnit);
        }

        private void OnMeasureUnit(MeasureUnit obj)
        {
            MeasureUnit = obj;
        }

        #endregion

        #region Methods

        #region Messaging

        protected virtual void SendOutputMessage(string msg, bool async = false)
        {
            // Posts msg under the key SetOutputMessage. With async set, the send goes through
            // DispatcherHelper, which runs it at once on the UI thread and queues it there from
            // any other thread.
            if (async)
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    SendNotificationMessage("SetOutputMessage", msg);
                });
            else
                SendNotificationMessage("SetOutputMessage", msg);
        }

        #endregion

        #region Services

        /// <summary>
        /// get object from container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected T Resolve<T>()
        where T : class, IService
        {
            return ApplicationServices.GetService<T>();
        }

        /// <summary>
        /// get objects from container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected IEnumerable<T> Resolves<T>()
            where T : class, IService
        {
            return ApplicationServices.GetServices<T>();
        }

        #endregion

        #region NotificationMessage

        /// <summary>
        /// send notification action to master view to perform action and return result
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        protected T SendNotificationMessageAction<T>(string key)
        {
            // The result starts as default(T) and is overwritten only if a recipient invokes the
            // callback during Send. For example, when no recipient handles the key, the result is
            // null for a reference type or 0 for an int.
            T result = default(T);
            MessengerInstance.Send(new NotificationMessageAction<T>(key, c => result = c));
            return result;
        }

        protected T SendNotificationMessageActionAsync<T>(string key)
        {
            T result = default(T);
            DispatcherHelper.CheckBeginInvokeOnUI(
                () => { result = SendNotificationMessageAction<T>(key); });
            return result;
        }

        protected void SendNotificationMessage<T>(string key, T content)
        {
            // The sender is this instance, so recipients can tell which view model sent the
            // message.
            MessengerInstance.Send(new NotificationMessage<T>(this, content, key));
        }

        protected void SendNotificationMessage(string key)
        {
            MessengerInstance.Send(new NotificationMessage(this, key));
        }

        protected void SendNotificationMessageAsync<T>(string key, T content)
        {
            // Follows the same dispatcher rule as SendOutputMessage, so off the UI thread the send
            // may happen after this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(
            () =>
            {
                SendNotificationMessage(key, content);
            });
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Cleanup sets this once it has finished. While it is true, further Cleanup calls return
        /// at once.
        /// </summary>
        public bool CleanUp { get; set; }

        public override void Cleanup()
        {
            if (CleanUp) return;

            // base.Cleanup from MVVM Light's ViewModelBase also unregisters this instance from the
            // messenger. The flag is set only after every step, so a throw partway through lets a
            // later call retry.
            UnregisterMessages();
            Soldetia.Shared.WPF.Localization.Localization.Instance.LanguageChanged -= OnLanguageChanged;

            base.Cleanup();
            CleanUp = true;
        }

        /// <summary>
        /// This hook runs on each language change. It is empty here, and ButtonViewModel overrides
        /// it to refresh its tooltip.
        /// </summary>
        protected virtual void OnLanguageChanged(object sender, EventArgs e)
        {
        }

        private void OnCleanUp(CleanUp param)
        {
            Cleanup();
        }

        private void OnMessageMeasureUnit(NotificationMessage<MeasureUnit> msg)
        {
            // Only the SetMeasureUnit key is acted on, and any other notification carrying a
            // MeasureUnit is ignored.
            switch (msg.Notification)
            {
                case "SetMeasureUnit":
                    MeasureUnit = msg.Content;
                    break;
            }
        }

        #endregion

        #region INotifyPropertyChanged extensions

        /// <summary>
        /// CallerMemberName supplies the calling member's name. For example, calling
        /// OnPropertyChanged() inside a property setter raises the event for that property.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Window handling

        public object GetElementByName(string elementName)
        {
            return GetUIElements?.Invoke(elementName);
        }

        #region window raising events

        public virtual void RaiseActivateRequest(bool active)
        {
            // A DataEventArgs<bool> is passed through an EventHandler<EventArgs>, so handlers must
            // cast the args to read whether the window became active (true) or inactive (false).
            ActivateRequest.RaiseWith(this, new DataEventArgs<bool>(active));
        }

        public virtual void RaiseClosingRequest()
        {
            // Closing carries a CloseRequestEventArgs whose Result is null.
            ClosingRequest.RaiseWith(this, new CloseRequestEventArgs(null));
        }

        public virtual void RaiseCloseRequest()
        {
            RaiseCloseRequest(null);
        }

        public virtual void RaiseCloseRequest(bool? dialogResult)
        {
            // dialogResult becomes CloseRequestEventArgs.Result. The parameterless overload passes
            // null, and that is the path the Close command takes.
            CloseRequest.RaiseWith(this, new CloseRequestEventArgs(dialogResult));
        }

        public virtual void RaiseLoadedRequest()
        {
            LoadedRequest.RaiseWith(this, EventArgs.Empty);
        }

        public virtual void RaiseUnloadedRequest()
        {
            UnloadedRequest.RaiseWith(this, EventArgs.Empty);
        }

        #endregion

        #region window events

        /// <summary>
        /// Each window hook only raises its matching request event, so overrides that still want
        /// the event should call the base. Unlike the other hooks, this one is public.
        /// </summary>
        public virtual void OnWindowActivated()
        {
            RaiseActivateRequest(true);
        }

        protected virtual void OnWindowDeactivated()
        {
            RaiseActivateRequest(false);
        }

        protected virtual void OnWindowClosing()
        {
            RaiseClosingRequest();
        }

        protected virtual void OnWindowClose()
        {
            RaiseCloseRequest();
        }

        protected virtual void OnWindowLoaded(RoutedEventArgs e)
            // use Window_SourceInitialized (wpf) to prevent flickering, because OnWindowLoaded is to late 
        {
            RaiseLoadedRequest();
        }

        protected virtual void OnWindowUnloaded(RoutedEventArgs e)
        {
            RaiseUnloadedRequest();
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Depth-first search in which each child is tested and then its subtree is searched before
        /// the next sibling, so the first match in that order wins. prop itself is never tested,
        /// and null means no match. For example, with child A holding a grandchild of type T and
        /// child B of type T, the grandchild is returned.
        /// </summary>
        protected T GetFirstChildByType<T>(DependencyObject prop) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(prop); i++)
            {
                var child = VisualTreeHelper.GetChild(prop, i);

                if (child == null) continue;
                var castedProp = child as T;
                if (castedProp != null)
                    return castedProp;

                castedProp = GetFirstChildByType<T>(child);

                if (castedProp != null)
                    return castedProp;
            }
            return null;
        }

        /// <summary>
        /// The walk starts at element itself, so element is returned when it is already a T. It
        /// stops with null at the root or at a parent that is not a UIElement, because the as-cast
        /// turns that parent into null.
        /// </summary>
        protected static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        #endregion

        #endregion

        #endregion
    }

    /// <summary>
    /// Result carries the dialog result of a close request, and null means none was given.
    /// </summary>
    public class CloseRequestEventArgs : EventArgs
    {
        public CloseRequestEventArgs(bool? result)
        {
            Result = result;
        }

        public bool? Result { get; private set; }
    }
}
