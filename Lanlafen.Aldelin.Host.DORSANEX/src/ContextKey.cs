/*
 * Immutable value key that pairs a driver Guid with a channel number, for use as a dictionary or
 * cache key. Two keys are equal only when both parts match, and the operators and the object
 * override all route to the typed Equals.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет ключ контекста.
    /// </summary>
    public struct ContextKey : IEquatable<ContextKey>
    {
        /// <summary>
        /// Представляет идентификатор драйвера DORSANEX.
        /// </summary>
        public Guid DriverIdentifier { get; private set; }
        /// <summary>
        /// Представляет идентификатор канала.
        /// </summary>
        public int Channel { get; private set; }
        /// <inheritdoc />
        public bool Equals(ContextKey other)
        {
            return DriverIdentifier.Equals(other.DriverIdentifier) && Channel == other.Channel;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A boxed ContextKey is unboxed and compared field by field; a value of any other type
            // is unequal.
            return obj is ContextKey && Equals((ContextKey) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Because the channel is XORed into a hash fixed by the Guid, keys with the same Guid
            // but different channels always get different hashes.
            return (DriverIdentifier.GetHashCode()*397) ^ Channel;
        }

        /// <inheritdoc />
        public static bool operator ==(ContextKey left, ContextKey right)
        {
            return left.Equals(right);
        }

        /// <inheritdoc />
        public static bool operator !=(ContextKey left, ContextKey right)
        {
            return !left.Equals(right);
        }

        public override string ToString() => $"{DriverIdentifier}{Channel}";

        /// <summary>
        /// Создает экземпляра <see cref="ContextKey" />
        /// </summary>
        public ContextKey(Guid driverIdentifier, int channel)
        {
            DriverIdentifier = driverIdentifier;
            Channel = channel;
        }
    }
}
