// Stand-in for the UnityScript runtime (Boo.Lang.Runtime and UnityScript.Lang): only the members
// that the game's scripts, converted from UnityScript, call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>UnityScript's string + value: the value's text appended.</summary>
        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
        }
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable untyped array.</summary>
    public class Array
    {
        readonly List<object> items = new List<object>();

        public int length { get { return items.Count; } }

        public object this[int index] { get { return items[index]; } set { items[index] = value; } }

        public void Add(object value) { items.Add(value); }
    }
}
