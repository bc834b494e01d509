// Stand-in for UnityScript.Lang.UnityRuntimeServices, the for-in helpers compiled UnityScript calls.
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return new object[0].GetEnumerator();
            if (obj is IEnumerator e) return e;
            return ((IEnumerable)obj).GetEnumerator();
        }

        // The game only writes back reference types or unchanged values, so there is nothing to store.
        public static void Update(IEnumerator e, object value) { }
    }
}
