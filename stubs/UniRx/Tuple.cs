// Stands in for UniRx.Tuple (net35's System has no Tuple): immutable pairs and triples with value equality.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Tuple
    {
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
        {
            return new Tuple<T1, T2>(item1, item2);
        }

        public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3)
        {
            return new Tuple<T1, T2, T3>(item1, item2, item3);
        }

        public static Tuple<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            return new Tuple<T1, T2, T3, T4>(item1, item2, item3, item4);
        }
    }

    /// <summary>
    /// UniRx declares its Tuple types as structs, but these three are classes. A tuple here can
    /// therefore be null, and default(Tuple&lt;T1, T2&gt;) is null rather than a pair of default
    /// items.
    /// </summary>
    [Serializable]
    public class Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        private readonly T1 item1;
        private readonly T2 item2;

        public Tuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }

        public T1 Item1
        {
            get { return item1; }
        }

        public T2 Item2
        {
            get { return item2; }
        }

        public bool Equals(Tuple<T1, T2> other)
        {
            return other != null
                   && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                   && EqualityComparer<T2>.Default.Equals(item2, other.item2);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Tuple<T1, T2>);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T1>.Default.GetHashCode(item1) * 31
                   + EqualityComparer<T2>.Default.GetHashCode(item2);
        }

        public override string ToString()
        {
            return "(" + item1 + ", " + item2 + ")";
        }
    }

    [Serializable]
    public class Tuple<T1, T2, T3> : IEquatable<Tuple<T1, T2, T3>>
    {
        private readonly T1 item1;
        private readonly T2 item2;
        private readonly T3 item3;

        public Tuple(T1 item1, T2 item2, T3 item3)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }

        public T1 Item1
        {
            get { return item1; }
        }

        public T2 Item2
        {
            get { return item2; }
        }

        public T3 Item3
        {
            get { return item3; }
        }

        public bool Equals(Tuple<T1, T2, T3> other)
        {
            return other != null
                   && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                   && EqualityComparer<T2>.Default.Equals(item2, other.item2)
                   && EqualityComparer<T3>.Default.Equals(item3, other.item3);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Tuple<T1, T2, T3>);
        }

        public override int GetHashCode()
        {
            return (EqualityComparer<T1>.Default.GetHashCode(item1) * 31
                    + EqualityComparer<T2>.Default.GetHashCode(item2)) * 31
                   + EqualityComparer<T3>.Default.GetHashCode(item3);
        }

        public override string ToString()
        {
            return "(" + item1 + ", " + item2 + ", " + item3 + ")";
        }
    }

    [Serializable]
    public class Tuple<T1, T2, T3, T4> : IEquatable<Tuple<T1, T2, T3, T4>>
    {
        private readonly T1 item1;
        private readonly T2 item2;
        private readonly T3 item3;
        private readonly T4 item4;

        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
            this.item4 = item4;
        }

        public T1 Item1
        {
            get { return item1; }
        }

        public T2 Item2
        {
            get { return item2; }
        }

        public T3 Item3
        {
            get { return item3; }
        }

        public T4 Item4
        {
            get { return item4; }
        }

        public bool Equals(Tuple<T1, T2, T3, T4> other)
        {
            return other != null
                   && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                   && EqualityComparer<T2>.Default.Equals(item2, other.item2)
                   && EqualityComparer<T3>.Default.Equals(item3, other.item3)
                   && EqualityComparer<T4>.Default.Equals(item4, other.item4);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Tuple<T1, T2, T3, T4>);
        }

        public override int GetHashCode()
        {
            return ((EqualityComparer<T1>.Default.GetHashCode(item1) * 31
                     + EqualityComparer<T2>.Default.GetHashCode(item2)) * 31
                    + EqualityComparer<T3>.Default.GetHashCode(item3)) * 31
                   + EqualityComparer<T4>.Default.GetHashCode(item4);
        }

        public override string ToString()
        {
            return "(" + item1 + ", " + item2 + ", " + item3 + ", " + item4 + ")";
        }
    }
}
