/*
 * Holds a normalized duration and a full duration, both fixed at construction, and compares
 * results by value. Equals matches both durations, and GetHashCode folds both into one hash, so
 * equal results hash alike.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class NormalizationResult : IEquatable<NormalizationResult>
{
    public NormalizationResult(TimeSpan normalizedDuration, TimeSpan fullDuration)
    {
        NormalizedDuration = normalizedDuration;
        FullDuration = fullDuration;
    }

    public TimeSpan NormalizedDuration { get; }

    public TimeSpan FullDuration { get; }

    public override bool Equals(object obj) => Equals(obj as NormalizationResult);

    public bool Equals(NormalizationResult other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return NormalizedDuration == other.NormalizedDuration
               && FullDuration == other.FullDuration;
    }

    public override int GetHashCode()
    {
        // Seed-and-multiply hash. The running value is multiplied before each duration's hash is
        // added, so swapping the two durations usually changes the result; overflow wraps under
        // default unchecked arithmetic.
        var hashCode = -2139681444;
        hashCode = (hashCode * -1521134295) + NormalizedDuration.GetHashCode();
        hashCode = (hashCode * -1521134295) + FullDuration.GetHashCode();
        return hashCode;
    }

    public override string ToString() => $"Full: {FullDuration}, Normalized: {NormalizedDuration}";
}
