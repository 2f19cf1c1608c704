using DORSANEX.Core.Contracts;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Base of the reference book DTOs. The value paths of [ReadOnlyWhen] start at <see cref="Self"/>.
	/// </summary>
	public abstract class ReferenceBookDtoBase : IIdContainer
	{
		public long Id { get; set; }

		/// <summary>
		/// The DTO itself, the root of a value path.
		/// </summary>
		[JsonIgnore]
		public ReferenceBookDtoBase Self => this;

		/// <summary>
		/// The flag the read-only rules of the derived DTOs test.
		/// </summary>
		public bool IsBack { get; set; }
	}
}
