// A plain stand-in for the two parts of UnityScript's runtime that MenuController calls, not the real thing.
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;
    }
}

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
