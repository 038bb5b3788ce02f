using System;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    /// <summary>
    /// Communication options of the machine config.
    /// </summary>
    public class CommunicationConfigs : GalaSoft.MvvmLight.ObservableObject, ISettings, ICloneable
    {
        private bool _mailslotEnable;

        /// <summary>Liefert <c>true</c>, wenn Pläne und Etiketten über den Mailslot gemeldet werden.</summary>
        public bool MailslotEnable
        {
            get => _mailslotEnable;
            set => Set(() => MailslotEnable, ref _mailslotEnable, value);
        }

        /// <inheritdoc/>
        public void SetDefault()
        {
            MailslotEnable = false;
        }

        /// <inheritdoc/>
        public object Clone() => MemberwiseClone();

        public CommunicationConfigs CloneObject() => Clone() as CommunicationConfigs;
    }
}
