/*
 * Creates FileStorage entities in the factory's Session and fills them from the DTO.
 * ConstructEntity ignores the DTO, and InternalUpdate copies name, hash, data and media type
 * unchanged.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class FileStorageFactory : EntityFactoryBase<FileStorage, Dto.FileStorage>
	{
		protected override FileStorage ConstructEntity(Dto.FileStorage dto)
		{
			return new FileStorage(Session);
		}

		protected override void InternalUpdate(FileStorage entity, Dto.FileStorage dto, bool isCreation)
		{
			entity.Name = dto.Name;
			// Hash is taken from the DTO as it is and is not computed from Data here.
			entity.Hash = dto.Hash;
			entity.Data = dto.Data;
			entity.MediaType = dto.MediaType;
		}

		public FileStorageFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
