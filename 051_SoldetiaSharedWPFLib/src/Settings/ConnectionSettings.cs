/*
 * Holds the connection and polling values as plain settable properties and implements ISettings so
 * SetDefault can restore them. The constructor calls SetDefault, so every new instance starts from
 * the hard-coded defaults before any caller or loader overwrites them.
 */
namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class ConnectionSettings : ISettings
    {
        public string IPAddress { get; set; }

        public int Port { get; set; }

        public int ReadRefreshTime { get; set; }

        public int WriteRefreshTime { get; set; }

        public bool CheckValueWritten { get; set; }

        public bool WriteCommandBlock { get; set; }

        public bool EventNotification { get; set; }

        public int WaitPingTime { get; set; }

        public int WaitTimeout { get; set; }

        public ConnectionSettings()
        {
            SetDefault();
        }

        #region Implementation of ISettings
        /// <summary>
        /// Assigns all nine properties, so calling it later discards every value set since
        /// construction.
        /// </summary>
        public void SetDefault()
        {
            IPAddress = "172.17.27.200";
            Port = 11159;
            WaitPingTime = 10000;
            WaitTimeout = 200;
            ReadRefreshTime = 50;
            EventNotification = true;
            WriteRefreshTime = -1;
            WriteCommandBlock = true;
            CheckValueWritten = false;

        }
        #endregion

    }

}
