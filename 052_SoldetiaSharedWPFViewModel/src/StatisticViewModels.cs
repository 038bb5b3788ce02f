/*
 * Keeps statistic and maintenance data in view models that load it from a file handler on
 * construction, exchange it with other parts of the program through MVVM Light messages, and write
 * it back when a NotifyShutdown notification arrives. Each properties base class holds the Data
 * collection and a Modified flag; setting Data marks it modified and, unless loading, broadcasts
 * the new collection. The derived view models register for set, get and shutdown messages, and
 * StatisticViewModel also for counter resets. Their constructors rely on an order: broadcast the
 * loaded data, set Data with the loading flag raised, then clear Modified.
 */
using System;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.FileHandler;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.Shared.WPF.ViewModel
{
    public class StatisticPropertiesViewModel : BaseViewModel
    {
        /// <summary>
        /// The derived constructor raises this around its first Data assignment so that the setter
        /// skips the broadcast; anything else that sets it true also silences broadcasts.
        /// </summary>
        public bool IsLoading;
        public StatisticFileHandler StatisticFile;

        private StatisticDataCollection _data = new StatisticDataCollection();
        private bool _modified;

        public StatisticDataCollection Data
        {
            get
            {
                return _data;
            }

            set
            {
                // Assigning the same collection object again does nothing, which also ends a round
                // trip: if the broadcast below comes back to this instance as a SetStatisticData
                // data message, OnMessageData assigns the same reference and stops here.
                if (ReferenceEquals(_data, value))
                {
                    return;
                }

                _data = value;

                // Modified becomes true even during loading; the constructor clears it afterwards.
                Modified = true;
                OnPropertyChanged("Data");
                
                if (IsLoading)
                {
                    return;
                }

                SendNotificationMessage("SetStatisticData", _data);
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }

            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }
    }

    public class MaintenancePropertiesViewModel : BaseViewModel
    {
        /// <summary>
        /// Plays the same role as IsLoading above, here as a public field with an underscore name.
        /// </summary>
        public bool _isLoading;
        public MaintenanceFileHandler _maintenanceFile;

        private MaintenanceDataCollection _data = new MaintenanceDataCollection();
        private bool _modified;

        public MaintenanceDataCollection Data
        {
            get
            {
                return _data;
            }

            set
            {
                // Same reference check as in the statistic setter; the message sent below carries
                // this collection, so if this instance's OnMessageData receives it, the repeated
                // assignment returns here.
                if (ReferenceEquals(_data, value))
                {
                    return;
                }

                _data = value;

                Modified = true;
                OnPropertyChanged("Data");

                if (_isLoading)
                {
                    return;
                }

                // The typed message carries the data as content, so OnMessageData receives it.
                Messenger.Default.Send(new NotificationMessage<MaintenanceDataCollection>(this, _data, "SetMaintenanceData"));
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }

            set
            {
                _modified = value;
                OnPropertyChanged("Modified");
            }
        }
    }

    public class StatisticViewModel : StatisticPropertiesViewModel
    {
        #region constructor

        public StatisticViewModel()
        {
            // Outside design mode the file handler is created and loaded; in design mode neither
            // happens and Data stays the empty collection from the field initialiser.
            if (!IsInDesignMode)
            {
                StatisticFile = new StatisticFileHandler();

                var configuration = StatisticFile.Load();
                
                // Broadcasts the loaded collection before Data is set, because the assignment that
                // follows runs with IsLoading true and sends nothing.
                UpdateViewModel(configuration.FileContent);

                this.IsLoading = true;
                GetData(configuration.FileContent);
                this.IsLoading = false;
            }

            // Runs in both modes and clears the true that the Data setter left, so a freshly
            // loaded view model reports no changes.
            Modified = false;
        }

        #endregion

        protected override void RegisterMessages()
        {
            // Each registration here is undone by a matching Unregister in Cleanup; adding a
            // handler means adding both.
            MessengerInstance.Register<NotificationMessage>(this, OnMessageCommand);
            MessengerInstance.Register<NotificationMessage<StatisticDataCollection>>(this, OnMessageData);
            MessengerInstance.Register<NotificationMessageAction<StatisticDataCollection>>(this, OnMessageActionData);
            MessengerInstance.Register<NotificationMessage<StatisticPropertyName>>(this, OnMessageReset);
        }

        public override void Cleanup()
        {
            MessengerInstance.Unregister<NotificationMessage>(this, OnMessageCommand);
            MessengerInstance.Unregister<NotificationMessage<StatisticDataCollection>>(this, OnMessageData);
            MessengerInstance.Unregister<NotificationMessageAction<StatisticDataCollection>>(this, OnMessageActionData);
            MessengerInstance.Unregister<NotificationMessage<StatisticPropertyName>>(this, OnMessageReset);
            base.Cleanup();
        }

        private void OnMessageCommand(NotificationMessage obj)
        {
            // Any other plain notification is ignored; Save runs on every shutdown whether or not
            // Modified is set.
            if (obj.Notification == "NotifyShutdown")
            {
                Save();
            }
        }

        private void OnMessageData(NotificationMessage<StatisticDataCollection> msg)
        {
            if (msg.Notification == "SetStatisticData")
            {
                this.Data = msg.Content;
            }
        }

        private void OnMessageActionData(NotificationMessageAction<StatisticDataCollection> msg)
        {
            if (msg.Notification == "GetStatisticData")
            {
                // Execute invokes the callback the sender attached, passing the current
                // collection, so a requester gets the data without this view model knowing who
                // asked.
                msg.Execute(this.Data);
            }
        }

        /// <summary>
        /// Starts the named counter again from zero as of now; the next save stores it.
        /// </summary>
        private void OnMessageReset(NotificationMessage<StatisticPropertyName> msg)
        {
            if (msg.Notification == "ResetStatisticData")
            {
                // A name with no entry in the collection yields null here, and the reset is
                // skipped with Modified left unchanged.
                var data = this.Data.GetData(msg.Content);
                if (data == null)
                {
                    return;
                }

                data.LastReset = DateTime.Now;
                // The entry is changed in place, so no Data change notification is raised; only
                // Modified reports the reset.
                data.ActualMeasure = 0;
                this.Modified = true;
            }
        }

        #region private methods

        private void UpdateViewModel(Statistic savedConfigs)
        {
            SendNotificationMessage("SetStatisticData", savedConfigs.Data);
        }
        private void GetData(Statistic config)
        {
            this.Data = config.Data;
        }
        private void SetData(Statistic config)
        {
            config.Data = this.Data;
        }
        protected virtual void Save()
        {
            // A fresh file object is filled with the current Data and handed to the handler field
            // created in the constructor.
            var statisticFile = new StatisticFile();

            // set the ViewModel values to the Configuration
            this.SetData(statisticFile.FileContent);

            // save the file
            StatisticFile.Save(statisticFile);
        }
        #endregion
    }

    public class MaintenanceViewModel : MaintenancePropertiesViewModel
    {
        #region constructor
        public MaintenanceViewModel()
        {
            if (!IsInDesignMode)
            {
                _maintenanceFile = new MaintenanceFileHandler();

                var configuration = _maintenanceFile.Load();

                this.UpdateViewModel(configuration.FileContent);

                // Same order as the statistic constructor: broadcast first, then assign with
                // _isLoading raised so the setter stays silent.
                _isLoading = true;
                GetData(configuration.FileContent);
                _isLoading = false;
            }

            Modified = false;
        }
        #endregion

        protected override void RegisterMessages()
        {
            // Uses Messenger.Default directly where StatisticViewModel uses MessengerInstance;
            // Cleanup unregisters each of these three from the same default messenger.
            Messenger.Default.Register<NotificationMessage>(this, this.OnMessageCommand);
            Messenger.Default.Register<NotificationMessage<MaintenanceDataCollection>>(this, this.OnMessageData);
            Messenger.Default.Register<NotificationMessageAction<MaintenanceDataCollection>>(this, this.OnMessageActionData);
        }

        public override void Cleanup()
        {
            Messenger.Default.Unregister<NotificationMessage>(this, this.OnMessageCommand);
            Messenger.Default.Unregister<NotificationMessage<MaintenanceDataCollection>>(this, this.OnMessageData);
            Messenger.Default.Unregister<NotificationMessageAction<MaintenanceDataCollection>>(this, this.OnMessageActionData);
            base.Cleanup();
        }

        private void OnMessageCommand(NotificationMessage obj)
        {
            if (obj.Notification == "NotifyShutdown")
            {
                this.Save();
            }
        }

        private void OnMessageData(NotificationMessage<MaintenanceDataCollection> msg)
        {
            if (msg.Notification == "SetMaintenanceData")
            {
                this.Data = msg.Content;
            }
        }

        private void OnMessageActionData(NotificationMessageAction<MaintenanceDataCollection> msg)
        {
            // GetMaintenanceData requests are answered through the attached callback with the
            // current collection; other notifications of this message type are ignored.
            if (msg.Notification == "GetMaintenanceData")
            {
                msg.Execute(this.Data);
            }
        }

        #region private methods

        private void UpdateViewModel(Maintenance savedConfigs)
        {
            // Sends the data as typed content, in the same way as the Data setter.
            Messenger.Default.Send(new NotificationMessage<MaintenanceDataCollection>(this, savedConfigs.Data, "SetMaintenanceData"));
        }

        private void GetData(Maintenance config)
        {
            this.Data = config.Data;
        }

        private void SetData(Maintenance config)
        {
            config.Data = this.Data;
        }

        protected virtual void Save()
        {
            var maintenanceFile = new MaintenanceFile();

            // set the ViewModel values to the Configuration
            this.SetData(maintenanceFile.FileContent);

            // save the file
            _maintenanceFile.Save(maintenanceFile);
        }
        #endregion
    }
}
