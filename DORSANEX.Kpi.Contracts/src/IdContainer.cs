/*
 * Plain IIdContainer holding only an Id, built empty, from a raw id, or copied from another
 * container.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class IdContainer : IIdContainer
{
    public IdContainer()
    {
    }

    public IdContainer(long id)
        => Id = id;

    public IdContainer(IIdContainer id)
        => Id = id.Id;

    public long Id { get; set; }
}
