/*
 * Maps a stored 3D model file to its view model, copying the id, file name and raw bytes, and maps
 * a null file to null.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Маппер сущности <see cref="ThreeDModelFile"/> к модели представления <see cref="ThreeDimensionalModelFile"/>.
    /// </summary>
    public class ThreeDimensionalModelFileMapper: MapperBase<ThreeDModelFile, ThreeDimensionalModelFile>
    {
        protected override Expression<Func<ThreeDModelFile, ThreeDimensionalModelFile>> MapExpression => 
            entity => entity != null ? new ThreeDimensionalModelFile {
                Id = entity.Id,
                FileName = entity.FileName,
                FileData = entity.Data
            } : null;
    }
}
