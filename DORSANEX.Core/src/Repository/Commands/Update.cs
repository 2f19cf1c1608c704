using System;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Repository.Commands
{
	/// <summary>
	/// Command that changes an entity through a stored action, which is applied on construction and
	/// again to each entity it is executed against.
	/// </summary>
	public class Update<TDto> : RepositoryCommand<TDto>
		where TDto : class, IIdContainer
	{
		private readonly Action<TDto> updateAction;

		public TDto Dto { get; }
		public long Id => Dto.Id;

		public Update(TDto dto, Action<TDto> updateAction)
			: this(dto, updateAction, true)
		{
		}

		private Update(TDto dto, Action<TDto> updateAction, bool applyUpdate)
		{
			this.updateAction = updateAction ?? throw new ArgumentNullException(nameof(updateAction));

			if (dto == null)
				throw new ArgumentNullException(nameof(dto));

			Dto = dto;
			// The action runs on the supplied DTO at once, so the command's Dto already shows the
			// update; a clone's DTO already holds it.
			if (applyUpdate)
				ExecuteUpdate(dto);
		}

		public void ExecuteUpdate(TDto dto)
		{
			if (dto == null)
				throw new ArgumentNullException(nameof(dto));

			updateAction(dto);
		}

		/// <summary>
		/// Keeps the same action; the new DTO is taken as it is, without the action applied again.
		/// </summary>
		public virtual Update<TDto> CloneWithNewDto(TDto dto)
			=> new Update<TDto>(dto, updateAction, false);
	}
}
