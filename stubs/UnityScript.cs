// A plain stand-in for the part of UnityScript's runtime that MenuController calls, not the real thing.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    // A list of objects: setting an index grows it with nulls; getting one it does not hold throws.
    public class Array
    {
        List<object> items = new List<object>();

        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index)
                    items.Add(null);
                items[index] = value;
            }
        }
    }
}
