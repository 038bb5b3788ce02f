/*
 * Holds component records and fills them from IBauteil items, converting sizes to inches when the
 * unit asks for it. Records can be found by description, mapped from a selection back to ascending
 * positions, or copied into a new collection sorted by material code, length and width.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soldetia.PC7000.Service
{
    public class ComponentInfoCollection : ElementCollection, IFileBase
    {
        /// <summary>
        /// Returns the index of the first record whose Description equals the text exactly
        /// (case-sensitive), or -1 for null or empty text or no match.
        /// </summary>
        public int Find(string description)
        {
            if (string.IsNullOrEmpty(description))
                return -1;

            foreach (var info in this)
                if (info.Description != null && info.Description.Equals(description))
                    return IndexOf(info);

            return -1;
        }

        public void ConvertFrom(IEnumerable<IBauteil> col, MeasureUnit mu)
        {
            // Clearing first means the collection ends up holding only the converted items, never
            // a mix with earlier content; null items are skipped.
            Clear();
            foreach (var item in col)
            {
                if (item == null) continue;
                var info = new ComponentInfo();
                info.CopyFrom(item);
                // Only the inch unit converts the seven size fields, using the unit's ADP value,
                // and relabels Unit; for any other unit the values and Unit stay as CopyFrom left
                // them.
                if(mu.Type == MeasureUnitType.Inch)
                {
                    info.Length = info.Length.ToInch(mu.ADP);
                    info.Width = info.Width.ToInch(mu.ADP);
                    info.Thickness = info.Thickness.ToInch(mu.ADP);                    
                    info.FinishedLength = info.FinishedLength.ToInch(mu.ADP);
                    info.FinishedWidth = info.FinishedWidth.ToInch(mu.ADP);
                    info.FormatLength = info.FormatLength.ToInch(mu.ADP);
                    info.FormatWidth = info.FormatWidth.ToInch(mu.ADP);
                    info.Unit = mu.ShortName;
                }
                Add(info);
            }
        }

        /// <summary>
        /// Pairs each selected record with its position in this collection and returns the pairs
        /// ordered by that position, so a selection made in any order comes back in list order.
        /// </summary>
        public IOrderedEnumerable<KeyValuePair<int, ComponentInfo>> GetSortedSelectedItems(IList list)
        {
            Dictionary<int, ComponentInfo> dict = new Dictionary<int, ComponentInfo>();
            foreach (ComponentInfo componentInfo in list)
            {
                int index = IndexOf(componentInfo);
                // Dictionary.Add throws if two entries map to the same index, for example the same
                // record selected twice.
                dict.Add(index, componentInfo);
            }

            return from pair in dict orderby pair.Key select pair;
        }

        /// <summary>
        /// Builds a new collection of copies grouped by material code, then length, then width,
        /// each level sorted ascending; records sharing all three keep their original order.
        /// Example: (B,100,50), (A,200,30), (A,100,60) come out as A/100/60, A/200/30, B/100/50.
        /// </summary>
        public ElementCollection Sorted()
        {
            Dictionary<string, IDictionary<double, IDictionary<double, List<IElement>>>> sortDictionary =
                new Dictionary<string, IDictionary<double, IDictionary<double, List<IElement>>>>();
            foreach (var item in this)
            {
                // Creates whichever levels of the nested dictionary are missing for this record
                // before appending a copy to the innermost list.
                if (sortDictionary.Keys.Contains(item.MaterialCode))
                    if (sortDictionary[item.MaterialCode].Keys.Contains(item.Length))
                        if (sortDictionary[item.MaterialCode][item.Length].Keys.Contains(item.Width))
                            sortDictionary[item.MaterialCode][item.Length][item.Width].Add(new ComponentInfo(item));
                        else
                        {
                            sortDictionary[item.MaterialCode][item.Length].Add(item.Width, new List<IElement>());
                            sortDictionary[item.MaterialCode][item.Length][item.Width]
                              .Add(new ComponentInfo(item));
                        }
                    else
                    {
                        sortDictionary[item.MaterialCode].Add(item.Length, new Dictionary<double, List<IElement>>());
                        sortDictionary[item.MaterialCode][item.Length].Add(item.Width, new List<IElement>());
                        sortDictionary[item.MaterialCode][item.Length][item.Width]
                          .Add(new ComponentInfo(item));
                    }
                else
                {
                    sortDictionary.Add(item.MaterialCode, new Dictionary<double, IDictionary<double, List<IElement>>>());
                    sortDictionary[item.MaterialCode].Add(item.Length, new Dictionary<double, List<IElement>>());
                    sortDictionary[item.MaterialCode][item.Length].Add(item.Width, new List<IElement>());
                    sortDictionary[item.MaterialCode][item.Length][item.Width]
                      .Add(new ComponentInfo(item));
                }
            }


            List<string> matCodeList = new List<string>(sortDictionary.Keys);
            matCodeList.Sort();

            ElementCollection col = new ElementCollection();
            foreach (var matCode in matCodeList)
            {
                List<double> lengthList = new List<double>(sortDictionary[matCode].Keys);
                lengthList.Sort();
                foreach (var length in lengthList)
                {
                    List<double> widthList = new List<double>(sortDictionary[matCode][length].Keys);
                    widthList.Sort();
                    foreach (var width in widthList)
                    {
                        foreach (var item in sortDictionary[matCode][length][width])
                        {
                            // Each result is a fresh copy with Count set to 0, so quantities from
                            // the source never carry over.
                            var info = new ComponentInfo(item) { Count = 0 };
                            col.Add(info);
                        }
                    }
                }
            }

            return col;
        }

        public void SetDefault()
        {
        }
    }
}
