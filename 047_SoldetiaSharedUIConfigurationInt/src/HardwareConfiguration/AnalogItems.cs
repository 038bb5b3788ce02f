namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// A channel of the analog input modul <see cref="XOAI2622"/>.
    /// </summary>
    public class AnalogInputItem : BaseAnalogItem
    {
        public AnalogInputItem(string name, string description, AnalogItemType aiType, XOAI2622 owner)
            : base(name, description, aiType, owner)
        {
        }

        public AnalogInputItem()
        {
        }
    }

    /// <summary>
    /// A channel of the analog output modul <see cref="XOAO2622"/>.
    /// </summary>
    public class AnalogOutputItem : BaseAnalogItem
    {
        public AnalogOutputItem(string name, string description, AnalogItemType aiType, XOAO2622 owner)
            : base(name, description, aiType, owner)
        {
        }

        public AnalogOutputItem()
        {
        }
    }

    /// <summary>
    /// A channel of the counter modul <see cref="XODC1196"/>; its value is the count.
    /// </summary>
    public class CounterItem : HardwareChannelItem<int>
    {
        public CounterItem(string name, string description, XODC1196 owner)
            : base(name, description, 0, owner)
        {
        }

        public CounterItem()
        {
        }
    }
}
