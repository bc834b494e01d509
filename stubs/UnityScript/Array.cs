// Stand-in for UnityScript.Lang.Array, the dynamic array of UnityScript.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
        public Array(params object[] values) : base(values) { }
        public int length => Count;
    }
}
