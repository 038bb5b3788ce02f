/*
 * Builds the objects that read module diagnostics from the controller over PVI. PviVariableFactory
 * pairs each PviPropertyType value with a concrete property class. PviModulVariableFactory creates
 * one PviDiagnoseProperty per hardware module, picking the class whose FactoryLabel matches the
 * module's ModulType. AddPviDiagnoseProperties passes (modul, variable), which fit the
 * two-argument constructors below. Each subclass constructor adds its properties under the
 * module's base mapping name. ReadAndUpdateObserver later reads them and calls Update with the
 * dictionary key, and each override writes the value into the hardware model object.
 */
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    public class PviVariableFactory : TypeFactory<PviPropertyType, IPviProperty>
    {
        #region Singleton

        /// <summary>
        /// Created once when the type is initialised; with the constructor private, this field is
        /// the only instance.
        /// </summary>
        private static readonly PviVariableFactory instance = new PviVariableFactory();

        public static PviVariableFactory Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The generic arguments pick the value type the property holds; for example UIntDouble is
        /// served by PviPropertyEx&lt;uint, double&gt;.
        /// </summary>
        private PviVariableFactory()
        {
            Register<PviProperty<bool>>(PviPropertyType.Bool);
            Register<PviProperty<short>>(PviPropertyType.Short);
            Register<PviProperty<ushort>>(PviPropertyType.UShort);
            Register<PviProperty<int>>(PviPropertyType.Int);
            Register<PviProperty<uint>>(PviPropertyType.UInt);
            Register<PviProperty<double>>(PviPropertyType.Double);
            Register<PviPropertyEx<uint, uint>>(PviPropertyType.UIntUInt);
            Register<PviPropertyEx<int, double>>(PviPropertyType.IntDouble);
            Register<PviPropertyEx<uint, double>>(PviPropertyType.UIntDouble);
            Register<PviPropertyEx<double, double>>(PviPropertyType.DoubleDouble);
            Register<PviArrayProperty>(PviPropertyType.Array);
            Register<PviByteArrayProperty>(PviPropertyType.ByteArray);
        }

        #endregion

    }

    public class PviModulVariableFactory : Factory<ModulType, PviDiagnoseProperty>
    {
        #region Singleton

        private static readonly PviModulVariableFactory instance = new PviModulVariableFactory();

        public static PviModulVariableFactory Instance
        {
            get
            {
                return instance;
            }
        }

        private PviModulVariableFactory()
        {
            // The FactoryLabel classes in this file live in the same assembly as
            // PviDiagnoseProperty, so adding it here lets the factory search them.
            SearchAssemblies.Add(typeof(PviDiagnoseProperty).Assembly);
        }

        #endregion


        public override PviDiagnoseProperty Create(ModulType label)
        {
            return base.CreateImplementation(label);
        }

        /// <summary>
        /// args reach the constructor of the matching class, so they must fit its parameters, here
        /// (HardwareChannelItem, Variable).
        /// </summary>
        public override PviDiagnoseProperty Create(ModulType label, params object[] args)
        {
            return base.CreateImplementation(label, args);
        }
    }


    [FactoryLabel(ModulType.CM_XOAC125)]
    public class PviXOAC125Property : PviDiagnoseProperty
    {
        public PviXOAC125Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            // The key "Value" is what Update compares against, and the full PVI name becomes the
            // base mapping name plus ".Value".
            Add("Value", new PviProperty<short>(GetBaseMappingName() + ".Value", 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            // Calling the base first keeps the ModulOK key updating Modul.ModulOk for this module
            // type too.
            base.Update(propertyName, property);

            if (propertyName == "Value")
            {
                // If Modul is not an XOAC125 the cast gives null, and nothing is written.
                var cm125Modul = Modul as XOAC125;
                if (cm125Modul != null)
                {
                    // Reads this["Value"] rather than the argument; both are the same object,
                    // because ReadAndUpdateObserver passes the entry stored under that key. The
                    // (short) unboxing needs Val to hold a boxed short.
                    cm125Modul.GetItem(0).Value = (short)this["Value"].Val;
                }
            }
        }
    }

    [FactoryLabel(ModulType.CM_XODM9324)]
    public class PviXODM9324Property : PviDiagnoseProperty
    {
        /// <summary>
        /// These constants are the dictionary keys and also the member suffixes of the PVI variable
        /// names.
        /// </summary>
        private const string LowByte = "In1_In8";
        private const string HighByte = "Out1_Out8";

        public PviXODM9324Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add(LowByte, new PviProperty<byte>(GetBaseMappingName() + "." + LowByte, 0, variable));
            Add(HighByte, new PviProperty<byte>(GetBaseMappingName() + "." + HighByte, 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            // A change to either byte recomputes the word from both stored values, so reading only
            // one byte still combines it with the last value read for the other.
            if (propertyName == LowByte || propertyName == HighByte)
            {
                var modul = Modul as XODM9324;
                // The combined word is written only when the module has at least one item.
                if (modul != null && modul.Items.Count > 0)
                {
                    ushort value = 0;

                    // Example: high byte 0x12 (18) shifted left by 8 gives 4608, plus low byte
                    // 0x34 (52) gives 4660 = 0x1234. Two bytes top out at 65535, so the sum always
                    // fits in a ushort.
                    int high = (byte)this[HighByte].Val;
                    high = high << 8;

                    byte low = (byte)this[LowByte].Val;

                    value = (ushort)(low + high);

                    modul.CurrentValue = value;
                }
            }
        }
    }

    [FactoryLabel(ModulType.CM_XODC1196)]
    public class PviXODC1196Property : PviDiagnoseProperty
    {
        public PviXODC1196Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add("Value", new PviProperty<short>(GetBaseMappingName() + ".Value", 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == "Value")
            {
                var modul = Modul as XODC1196;
                if (modul != null)
                {
                    modul.GetItem(0).Value = (short)this["Value"].Val;
                }
            }
        }
    }

    /// <summary>
    /// A single output byte, so no combining is needed.
    /// </summary>
    [FactoryLabel(ModulType.CM_XODO6322)]
    public class PviXODO6322Property : PviDiagnoseProperty
    {
        private const string LowByte = "Out1_Out6";

        public PviXODO6322Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add(LowByte, new PviProperty<byte>(GetBaseMappingName() + "." + LowByte, 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == LowByte)
            {
                var modul = Modul as XODO6322;
                if (modul != null)
                {
                    // The byte widens to CurrentValue directly, giving a range of 0 to 255.
                    modul.CurrentValue = (byte)this[LowByte].Val;
                }
            }
        }
    }

    /// <summary>
    /// Same high/low byte composition as XODM9324, but CurrentValue is written without checking the
    /// item count.
    /// </summary>
    [FactoryLabel(ModulType.CM_XODO9322)]
    public class PviXODO9322Property : PviDiagnoseProperty
    {
        private const string LowByte = "Out1_Out8";
        private const string HighByte = "Out9_Out12";

        public PviXODO9322Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add(LowByte, new PviProperty<byte>(GetBaseMappingName() + "." + LowByte, 0, variable));
            Add(HighByte, new PviProperty<byte>(GetBaseMappingName() + "." + HighByte, 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == LowByte || propertyName == HighByte)
            {
                var modul = Modul as XODO9322;
                if (modul != null)
                {
                    ushort value = 0;

                    int high = (byte)this[HighByte].Val;
                    high = high << 8;

                    byte low = (byte)this[LowByte].Val;

                    value = (ushort)(low + high);

                    modul.CurrentValue = value;
                }
            }
        }
    }

    /// <summary>
    /// Input module with two bytes combined into one ushort, as above, guarded by an item count
    /// check.
    /// </summary>
    [FactoryLabel(ModulType.CM_XODI9371)]
    public class PviXODI9371Property : PviDiagnoseProperty
    {
        private const string LowByte = "In1_In8";
        private const string HighByte = "In9_In12";

        public PviXODI9371Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add(LowByte, new PviProperty<byte>(GetBaseMappingName() + "." + LowByte, 0, variable));
            Add(HighByte, new PviProperty<byte>(GetBaseMappingName() + "." + HighByte, 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == LowByte || propertyName == HighByte)
            {
                var modul = Modul as XODI9371;
                if (modul != null && modul.Items.Count > 0)
                {
                    ushort value = 0;

                    int high = (byte)this[HighByte].Val;
                    high = high << 8;

                    byte low = (byte)this[LowByte].Val;

                    value = (ushort)(low + high);

                    modul.CurrentValue = value;
                }
            }
        }
    }

    /// <summary>
    /// Each analog channel maps to one item by position: Out1 goes to item 0 and Out2 to item 1.
    /// </summary>
    [FactoryLabel(ModulType.CM_XOAO2622)]
    public class PviXOAO2622Property : PviDiagnoseProperty
    {
        public PviXOAO2622Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add("Out1", new PviProperty<ushort>(GetBaseMappingName() + ".Out1", 0, variable));
            Add("Out2", new PviProperty<ushort>(GetBaseMappingName() + ".Out2", 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == "Out1")
            {
                var modul = Modul as XOAO2622;
                // Checking Count > 0 keeps GetItem(0) in range; a module with no items ignores
                // Out1.
                if (modul != null && modul.Items.Count > 0)
                {
                    modul.GetItem(0).Digital = (ushort)this["Out1"].Val;
                }
            }
            else if (propertyName == "Out2")
            {
                var modul = Modul as XOAO2622;
                // Out2 needs at least two items, so a one-item module still takes Out1 but skips
                // Out2.
                if (modul != null && modul.Items.Count > 1)
                {
                    modul.GetItem(1).Digital = (ushort)this["Out2"].Val;
                }
            }
        }
    }

    [FactoryLabel(ModulType.CM_XOAI2622)]
    public class PviXOAI2622Property : PviDiagnoseProperty
    {
        public PviXOAI2622Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
            Add("In1", new PviProperty<ushort>(GetBaseMappingName() + ".In1", 0, variable));
            Add("In2", new PviProperty<ushort>(GetBaseMappingName() + ".In2", 0, variable));
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            base.Update(propertyName, property);

            if (propertyName == "In1")
            {
                var modul = Modul as XOAI2622;
                if (modul != null && modul.Items.Count > 0)
                {
                    modul.GetItem(0).Digital = (ushort)this["In1"].Val;
                }
            }
            else if (propertyName == "In2")
            {
                var modul = Modul as XOAI2622;
                if (modul != null && modul.Items.Count > 1)
                {
                    modul.GetItem(1).Digital = (ushort)this["In2"].Val;
                }
            }
        }
    }

    /// <summary>
    /// Three module types, the CPU among them, share this class, which reads only the ModulOK
    /// property added by the base constructor.
    /// </summary>
    [FactoryLabel(ModulType.CM_Undefined)]
    [FactoryLabel(ModulType.PCI8405)]
    [FactoryLabel(ModulType.CPU)]
    public class PviXOBaseProperty : PviDiagnoseProperty
    {
        public PviXOBaseProperty(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
        }
    }

    /// <summary>
    /// Adds no properties of its own; it turns the module's ModulOK state into per-item digital
    /// values.
    /// </summary>
    [FactoryLabel(ModulType.CM_XOPS2100)]
    public class PviXOPS2100Property : PviDiagnoseProperty
    {
        public PviXOPS2100Property(HardwareChannelItem modul, Variable variable)
            : base(modul, variable)
        {
        }

        public override void Update(string propertyName, IPviProperty property)
        {
            // Must run before the loop, because the loop reads modul.ModulOk, which the base has
            // only just set from the ModulOK value.
            base.Update(propertyName, property);

            if (propertyName == "ModulOK")
            {
                var modul = Modul as XOPS2100;
                if (modul != null)
                {
                    for (int i = 0; i < modul.Items.Count; i++)
                    {
                        // Every item gets 1 when the module reports OK and 0 otherwise; with no
                        // items, the loop does nothing.
                        modul.GetItem(i).Digital = modul.ModulOk ? 1 : 0;
                    }
                }
            }
        }
    }
}
