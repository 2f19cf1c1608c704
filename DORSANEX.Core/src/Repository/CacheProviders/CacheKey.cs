/*
 * Identifies a cached object by a non-negative id and an owner type. Two keys are equal when both
 * Id and CacheOwnerType match. The hash is computed once in the constructor from that same pair,
 * so keys work in dictionaries and groupings. ToString gives, for example, "Order:42".
 */
using System;

namespace DORSANEX.Core.Repository.CacheProviders
{
	public class CacheKey : IEquatable<CacheKey>
	{
		private readonly int hash;

		public long Id { get; }
		public Type CacheOwnerType { get; }

		public CacheKey(long id, Type type)
		{
			if (id < 0) {
				throw new ArgumentOutOfRangeException(nameof(id), id, $"Parameter should be >= 0");
			}

			CacheOwnerType = type ?? throw new ArgumentNullException(nameof(type));
			Id = id;

			hash = (id, type).GetHashCode();
		}

		public static bool operator ==(CacheKey left, CacheKey right)
		{
			if (ReferenceEquals(left, right))
				return true;

			if (left is null || right is null)
				return false;

			return left?.Id == right?.Id && left?.CacheOwnerType == right?.CacheOwnerType;
		}

		public static bool operator !=(CacheKey left, CacheKey right) 
			=> !(left == right);

		public override bool Equals(object obj)
			=> Equals(obj as CacheKey);

		public bool Equals(CacheKey other)
			=> this == other;

		public override int GetHashCode()
			=> hash;

		public override string ToString()
			=> $"{CacheOwnerType.Name}:{Id}";
	}
}
