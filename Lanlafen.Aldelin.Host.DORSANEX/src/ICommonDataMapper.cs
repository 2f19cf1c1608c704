using DORSANEX.Core.DO;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Общий сервис мапинга данных. </summary>
    public interface ICommonDataMapper
    {
        /// <summary>
        /// Maps a domain object to its generic model.
        /// </summary>
        DorsanexDomainObjectModel GetObjectModelSafely<T>(T entity) where T : IDPADomainObject;
    }
}
