// Stand-in for UnityScript.Lang.Array, the dynamic array of UnityScript.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : IList
    {
        readonly ArrayList items;

        public Array() { items = new ArrayList(); }
        public Array(params object[] values) { items = new ArrayList(values ?? new object[0]); }

        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public void Push(object value) => items.Add(value);

        public int Count => items.Count;
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        public bool IsSynchronized => false;
        public object SyncRoot => items.SyncRoot;
        int IList.Add(object value) => items.Add(value);
        public void Clear() => items.Clear();
        public bool Contains(object value) => items.Contains(value);
        public int IndexOf(object value) => items.IndexOf(value);
        public void Insert(int index, object value) => items.Insert(index, value);
        public void Remove(object value) => items.Remove(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void CopyTo(System.Array array, int index) => items.CopyTo(array, index);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
