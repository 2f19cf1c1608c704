using DORSANEX.Core.Contracts;
using DORSANEX.Core.Services;

namespace DORSANEX.Audit.Services;

/// <summary>
/// An entity service whose writes to records that belong together run one at a time.
/// </summary>
public interface IThreadSafeEntityService<T> : IEntityService<T>
    where T : IIdContainer
{
}
