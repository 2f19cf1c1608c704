/*
 * Projects a TooTypeComponentFile entity into its DTO, reducing each reference to an id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class TooTypeComponentFileMapper : MapperBase<TooTypeComponentFile, Dto.ToolTypeComponentFile>
    {
        /// <summary>
        /// This is the inverse of the factory: Owner becomes ToolTypeComponentId and FileStorage
        /// becomes FileStorageId.
        /// </summary>
        protected override Expression<Func<TooTypeComponentFile, Dto.ToolTypeComponentFile>> MapExpression => entity =>
            new Dto.ToolTypeComponentFile()
            {
                Id = entity.Id,
                Order = entity.Order,
                FileStorageId = entity.FileStorage.Id,
                ToolTypeComponentId = entity.Owner.Id
            };
    }
}
