/*
 * Holds a value tagged with a time span, printed as a half-open range [Start End) where End may be
 * null; the static Interval.New lets the type argument be inferred from Value.
 */
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class Interval
    {
        public static Interval<T> New<T>(DateTimeOffset Start, DateTimeOffset? End, T Value) =>
            new Interval<T>(Start, End, Value);
    }

    [JsonExcludeTypeInfo]
    public class Interval<T>
    {
        public DateTimeOffset Start;

        public DateTimeOffset? End;

        public T Value;

        public Interval()
        {
        }

        public Interval(DateTimeOffset Start, DateTimeOffset? End, T Value)
        {
            this.Start = Start;
            this.End = End;
            this.Value = Value;
        }

        /// <summary>
        /// Copies the three fields into a new instance; a reference-type Value is shared, not
        /// duplicated.
        /// </summary>
        public Interval<T> Clone() => new Interval<T>(Start, End, Value);

        public override string ToString() => $"[{Start} {End}) = {Value}";

        public override bool Equals(object obj) =>
            obj is Interval<T> other && other.Start == Start 
                                     && other.End == End 
                                     && Value.Equals(other.Value);

        /// <summary>
        /// Hashes only Start, which stays consistent with Equals because equal intervals always
        /// share Start.
        /// </summary>
        public override int GetHashCode() => Start.GetHashCode();
    }
}
