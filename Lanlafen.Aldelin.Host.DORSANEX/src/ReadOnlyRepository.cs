/*
 * Wraps DtoRepository so that reads come from the base class while every write fails. Each Add,
 * Delete and Update overload throws ReadonlyRepositoryException with the method's name. The
 * overrides are sealed, so derived repositories cannot turn writing back on.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReadOnlyRepository<TDto, TEntity> : DtoRepository<TDto, TEntity> where TDto: IIdContainer where TEntity: IIdContainer
{
    /// <summary>
    /// The mapper, entity repository and factory go straight to the base class, which does all
    /// reading.
    /// </summary>
    public ReadOnlyRepository(IEntityMapper<TDto, TEntity> mapper, IRepository<TEntity> entityRepository, IDataObjectsEntityFactory<TEntity, TDto> factory) : base(mapper, entityRepository, factory)
    {
    }

    public sealed override TDto Add(TDto entity)
    {
        throw new ReadonlyRepositoryException(nameof(Add));
    }

    public sealed override void Delete(long id)
    {
        throw new ReadonlyRepositoryException(nameof(Delete));
    }

    public sealed override void Delete(long[] idList)
    {
        throw new ReadonlyRepositoryException(nameof(Delete));
    }

    public sealed override void Delete(TDto[] entities)
    {
        throw new ReadonlyRepositoryException(nameof(Delete));
    }

    public sealed override TDto Update(TDto entity)
    {
        throw new ReadonlyRepositoryException(nameof(Update));
    }

    public sealed override TDto[] Update(TDto[] dtoArray)
    {
        throw new ReadonlyRepositoryException(nameof(Update));
    }
}

/// <summary>
/// The message carries the blocked method's name, for example "Unable to execute method 'Delete'
/// from readonly repository".
/// </summary>
public class ReadonlyRepositoryException : Exception
{
    public ReadonlyRepositoryException(string methodName) : base($"Unable to execute method '{methodName}' from readonly repository")
    {
    }
}
