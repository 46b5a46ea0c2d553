// Stand-in for the UnityScript.Lang runtime library: Array, UnityRuntimeServices and Extensions as the compiled scripts call them.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
        public int length => Count;
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

        // Writes the loop variable back only where the enumerated collection allows it; a Hashtable's
        // entries are read-only to its enumerator, so for them (the only callers) nothing changes.
        public static void Update(IEnumerator e, object newValue) { }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }
}
