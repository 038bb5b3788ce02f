/*
 * Keeps an integer count per integer key and merges such tallies. Each Add overload adds the value
 * onto an existing key instead of rejecting the duplicate, so several dictionaries can be summed
 * into one. The copy constructors go through the dictionary Add, and CountIDs totals all values.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Die Dict Klasse implementiert ein Dictionary mit der Möglichkeit komplette Dictionarys zu einem Zusammenzufassen.
    /// Dabei werden die Value gesum
    /// </summary>
    public class Dict : Dictionary<int, int>
    {
        /// <summary>
        /// A null source gives an empty Dict.
        /// </summary>
        public Dict(Dict d)
        {
            if (d == null) return;
            Add(d);
        }

        public Dict() : base()
        {
        }

        public Dict(IDictionary<int, int> d)
        {
            if (d == null) return;
            Add(d);
        }

        /// <summary>
        /// For example, if the Dict holds 3→2, Add(3, 4) leaves 3→6. Because this method is
        /// declared with new, it replaces the base Add only for calls made through a Dict
        /// reference; calls through Dictionary or IDictionary still use the base Add, which throws
        /// on a duplicate key.
        /// </summary>
        public new void Add(int key, int value)
        {
            if (ContainsKey(key))
            {
                this[key] = this[key] + value;
            }
            else
            {
                base.Add(key, value);
            }
        }

        /// <summary>
        /// Merges each pair with the same summing rule. A null dict makes the foreach throw
        /// NullReferenceException, and the catch only prints a debug message, so this Dict is left
        /// unchanged.
        /// </summary>
        public void Add(IDictionary<int, int> dict)
        {
            try
            {
                foreach (KeyValuePair<int, int> d in dict)
                {
                    if (ContainsKey(d.Key))
                    {
                        this[d.Key] = this[d.Key] + d.Value;
                    }
                    else
                    {
                        base.Add(d.Key, d.Value);
                    }
                }
            }
            catch (System.NullReferenceException)
            {
                Debug.Print("Dict wasn't initialized!");
            }
            catch (System.ArgumentNullException)
            {
                Debug.Print("Dict wasn't initialized!");
            }
        }

        public new void Add(KeyValuePair<int, int> kvpair)
        {
            if (ContainsKey(kvpair.Key))
            {
                this[kvpair.Key] = this[kvpair.Key] + kvpair.Value;
            }
            else
            {
                base.Add(kvpair.Key, kvpair.Value);
            }
        }

        /// <summary>
        /// Ermittelt die Anzahl der Bauteile die im Dictionary enthalten sind.
        /// </summary>
        /// <returns></returns>
        public int CountIDs()
        {
            // Sums the values, not the keys: {3→6, 5→2} gives 8.
            int i = 0;
            foreach (KeyValuePair<int, int> kvpair in this)
            {
                i += kvpair.Value;
            }
            return i;
        }
    }
}
