/*
 * CRUD service for handler scripts that maps Signals2ScriptHandler entities to and from
 * Signals2HandlerDto. Add checks the script source before it builds the entity. Edit requires an
 * Id and updates an existing entity. Get and Remove look the entity up by id.
 */
using DORSANEX.Core.DO.Exceptions;
using System.Linq;
using static Lanlafen.Orm.Query;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2HandlerCrudService : Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto> {
    #region Methods

    public override IQueryable<Signals2HandlerDto> Get() =>
        GetQueryable().Select(h => new Signals2HandlerDto(h));

    public override long Add(Signals2HandlerDto dto)
    {
        dto.Script.CheckEmptyScript();
        Signals2ScriptHandler entity = new(dto);
        // The Id is read from the newly built entity, and this method makes no other save call.
        return entity.Id;
    }

    public override void Edit(Signals2HandlerDto dto)
    {
        dto.CheckHasId();
        // A missing id becomes EntityNotFoundException here, while Get and Remove rely on Single.
        var entity = SingleOrDefault<Signals2ScriptHandler>(dto.Id.Value) ?? throw new EntityNotFoundException<Signals2ScriptHandler>(dto.Id.Value);
        entity.Update(dto);
    }

    public override Signals2HandlerDto Get(long id)
    {
        var entity = Single<Signals2ScriptHandler>(id);
        return new(entity);
    }

    public override void Remove(long id)
    {
        var script = Single<Signals2ScriptHandler>(id);
        script.Remove();
    }
    #endregion Methods
}
