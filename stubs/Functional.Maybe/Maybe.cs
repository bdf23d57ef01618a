// Stands in for Functional.Maybe's Maybe<T>: an optional value, either Nothing or something.
using System;
using System.Collections.Generic;

namespace Functional.Maybe
{
    public struct Maybe<T> : IEquatable<Maybe<T>>
    {
        public static readonly Maybe<T> Nothing = new Maybe<T>();

        private readonly T value;
        private readonly bool hasValue;

        internal Maybe(T value)
        {
            this.value = value;
            hasValue = true;
        }

        public bool HasValue
        {
            get { return hasValue; }
        }

        public T Value
        {
            get
            {
                if (!hasValue)
                {
                    throw new InvalidOperationException("Maybe<" + typeof(T).Name + "> is Nothing");
                }
                return value;
            }
        }

        public bool Equals(Maybe<T> other)
        {
            if (!hasValue || !other.hasValue)
            {
                return hasValue == other.hasValue;
            }
            return EqualityComparer<T>.Default.Equals(value, other.value);
        }

        public override bool Equals(object obj)
        {
            return obj is Maybe<T> && Equals((Maybe<T>)obj);
        }

        public override int GetHashCode()
        {
            return hasValue ? EqualityComparer<T>.Default.GetHashCode(value) : 0;
        }

        public override string ToString()
        {
            return hasValue ? "<" + value + ">" : "<Nothing>";
        }

        public static bool operator ==(Maybe<T> left, Maybe<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Maybe<T> left, Maybe<T> right)
        {
            return !left.Equals(right);
        }
    }

    // Named by `using static Functional.Maybe.Maybe;` callers.
    public static class Maybe
    {
    }
}
