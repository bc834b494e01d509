// Stand-in for the Boo.Lang runtime used by compiled UnityScript generators.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
    public abstract class GenericGenerator<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>, IEnumerator
    {
        protected int _state;
        protected T _current;

        public T Current => _current;
        object IEnumerator.Current => _current;

        public abstract bool MoveNext();
        public virtual void Reset() => throw new NotSupportedException();
        public virtual void Dispose() { }

        protected bool Yield(int state, T value) { _state = state; _current = value; return true; }
        protected bool YieldDefault(int state) { _state = state; _current = default; return true; }
    }
}
