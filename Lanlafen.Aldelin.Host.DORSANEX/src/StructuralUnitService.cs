/*
 * Looks up an enterprise structure element by id and throws InvalidOperationException when no
 * element of that type exists.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructuralUnitService : IStructuralUnitService
{
    public IStructuralUnit GetStructuralUnit(long structuralUnitId)
    {
        var result = Query.SingleOrDefault<IStructuralUnit>(structuralUnitId);

        return result ?? throw new InvalidOperationException("Element type of enterprise structure not found");
    }
}
