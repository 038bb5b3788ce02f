/*
 * Describes one PLC variable by name and value type, and gives it a typed zero as its initial
 * value. Equality needs both name and type to match, while both CompareTo overloads look only at
 * the name, ordinally.
 */
using System;
using Soldetia.Shared.Common.DynamicProperties;

namespace Soldetia.PC7000.Driver.Interface.Definitions
{
    public class PviBaseDefinition : IEquatable<PviBaseDefinition>, IComparable<string>, IComparable<PviBaseDefinition>
    {
        public string Name { get; private set; }
        public PviPropertyType Type { get; private set; }
        public object InitValue { get; private set; }
        public DynamicProperty DynamicProperty { get; set; }

        /// <summary>
        /// Types with no case here, including the default None, leave InitValue null. Values are
        /// boxed, so a UShort definition's InitValue must be unboxed as ushort; casting it straight
        /// to int throws InvalidCastException. ByteArray gets a new eight-byte array for each
        /// instance.
        /// </summary>
        public PviBaseDefinition(string name, PviPropertyType type = PviPropertyType.None)
        {
            Name = name;
            Type = type;
            switch (type)
            {
                case PviPropertyType.Bool:
                    InitValue = false;
                    break;
                case PviPropertyType.UShort:
                    InitValue = (ushort)0;
                    break;
                case PviPropertyType.Short:
                    InitValue = (short)0;
                    break;
                case PviPropertyType.UInt:
                    InitValue = (uint)0;
                    break;
                case PviPropertyType.Int:
                    InitValue = 0;
                    break;
                case PviPropertyType.Double:
                    InitValue = 0.0;
                    break;
                case PviPropertyType.ByteArray:
                    InitValue = new byte[8];
                    break;
                case PviPropertyType.Array:
                    InitValue = 0.0;
                    break;
                case PviPropertyType.IntDouble:
                    InitValue = 0.0;
                    break;
                case PviPropertyType.DoubleDouble:
                    InitValue = 0.0;
                    break;
                case PviPropertyType.UIntUInt:
                    InitValue = (uint)0;
                    break;
                case PviPropertyType.UIntDouble:
                    InitValue = 0.0;
                    break;
            }
        }

        /// <summary>
        /// Ordinal comparison is case-sensitive and goes by character code, so "SpsMeldung" sorts
        /// before "SpsMeldung[0]", and an uppercase ASCII letter sorts before a lowercase one.
        /// </summary>
        public int CompareTo(string name)
        {
            return String.Compare(Name, name, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return Name;
        }

        public bool Equals(PviBaseDefinition other)
        {
            // Name is compared with ==, which is ordinal for strings. A definition with the same
            // name but a different Type is not equal, though CompareTo returns 0 for the pair.
            return other != null && other.Name == Name && other.Type == Type;
        }

        public int CompareTo(PviBaseDefinition other)
        {
            // Reference check first; a null other ranks this instance after it by returning 1.
            if (this == other)
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
