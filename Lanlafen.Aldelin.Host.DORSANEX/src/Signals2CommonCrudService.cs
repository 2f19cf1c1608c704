/*
 * CRUD service for common scripts that maps Signals2ScriptCommon entities to and from
 * Signals2CommonDto through the static Query helpers. Add checks the script source and builds a
 * new entity from the DTO. Edit requires an Id and updates an existing entity. Get and Remove look
 * the entity up by id.
 */
using DORSANEX.Core.DO.Exceptions;
using System.Linq;
using static Lanlafen.Orm.Query;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2CommonCrudService : Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto>
{
    #region Methods

    public override IQueryable<Signals2CommonDto> Get() => GetQueryable().Select(s=>new Signals2CommonDto(s));

    public override long Add(Signals2CommonDto dto)
    {
        dto.Script.CheckEmptyScript();
        Signals2ScriptCommon entity = new(dto);
        // The Id is read from the newly built entity, and this method makes no other save call.
        return entity.Id;
    }

    public override void Edit(Signals2CommonDto dto)
    {
        dto.CheckHasId();
        // SingleOrDefault plus an explicit throw turns a missing id into EntityNotFoundException,
        // while Get and Remove rely on Single.
        var entity = SingleOrDefault<Signals2ScriptCommon>(dto.Id.Value) ?? throw new EntityNotFoundException<Signals2ScriptCommon>(dto.Id.Value);
        entity.Update(dto);
    }

    public override Signals2CommonDto Get(long id)
    {
        Signals2ScriptCommon entity = Single<Signals2ScriptCommon>(id);
        return new (entity);
    }

    public override void Remove(long id)
    {
        Signals2ScriptCommon script = Single<Signals2ScriptCommon>(id);
        script.Remove();
    }
    #endregion Methods
}
