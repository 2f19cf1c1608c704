/*
 * Projects a FileStorage entity onto its DTO as an expression tree, field by field, including the
 * Data contents; it reverses FileStorageFactory.InternalUpdate and adds the Id.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class FileStorageMapper : MapperBase<FileStorage, Dto.FileStorage>
	{
		protected override Expression<Func<FileStorage, Dto.FileStorage>> MapExpression => entity => new Dto.FileStorage
		{
			Id = entity.Id,
			Name = entity.Name,
			Hash = entity.Hash,
			Data = entity.Data,
			MediaType = entity.MediaType
		};
	}
}
