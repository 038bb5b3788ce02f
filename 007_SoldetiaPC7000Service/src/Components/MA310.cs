/*
 * Holds a described size plus a flat integer list that ToItems pairs into Item objects and
 * ToValues flattens back; Convert rescales only Length and Width. Several record classes inherit
 * all of this unchanged.
 */
using System;
using System.Collections.ObjectModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    public class Item
    {
        public string Delimiter;
        public int Id;
        public int QuantityId;
        public Item(int id, int quantityId, string delimiter)
        {               
            Id = id;
            QuantityId = quantityId;
            Delimiter = delimiter;
        }

        public override string ToString()
        {
            // Id 5, quantity 2 and delimiter ; give 5;2.
            return String.Format("{0}{1}{2}", Id, Delimiter, QuantityId);
        }
    }

    [FactoryLabel(Types.MA310)]
    public class MA310 : Base
    {
        public String Description;
        public Double Length;
        public Double Width;
        [FieldOptional, FieldArrayLength(0,Int32.MaxValue)] public Int32[] Values;
        [FieldNotInFile]
        public Collection<Item> Items = new Collection<Item>();
        /// <summary>
        /// Pairs each odd index with the one before it: 5,2,7,3,9 gives (5,2) and (7,3), dropping
        /// the unpaired 9. Items is not cleared, so a second call appends the pairs again.
        /// </summary>
        public void ToItems(string delimiter)
        {
            var i = 0;
            foreach (var _ in Values)
            {
                if (i % 2 == 1 && i > 0)
                {
                    Items.Add(new Item(Values[i - 1], Values[i], delimiter));
                }
                i++;
            }
        }

        public void ToValues()
        {
            var i = 0;
            // Replaces Values with id, quantity pairs in item order: (5,2),(7,3) gives 5,2,7,3.
            Values = new int[Items.Count * 2];
            foreach (var item in Items)
            {
                Values[i] = item.Id;
                Values[i + 1] = item.QuantityId;
                i += 2;
            }
        }

        public override void Convert(int adp, bool convertToInch)
        {
            Length = Length.Convert(adp, convertToInch);
            Width = Width.Convert(adp, convertToInch);
        }
    }}
