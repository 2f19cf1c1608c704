/*
 * CRUD service for trigger scripts that maps Signals2ScriptTrigger entities to and from
 * Signals2TriggerDto. Add checks the script source before it builds the entity. Edit requires an
 * Id and updates an existing entity. Get and Remove look the entity up by id.
 */
using DORSANEX.Core.DO.Exceptions;
using System.Linq;
using static Lanlafen.Orm.Query;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2TriggerCrudService : Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto>
{
    #region Methods
    public override IQueryable<Signals2TriggerDto> Get() => GetQueryable().Select(t => new Signals2TriggerDto(t));
    public override long Add(Signals2TriggerDto dto)
    {
        dto.Script.CheckEmptyScript();
        Signals2ScriptTrigger entity = new(dto);
        // The Id is read from the newly built entity, and this method makes no other save call.
        return entity.Id;
    }

    public override void Edit(Signals2TriggerDto dto)
    {
        dto.CheckHasId();
        // A missing id becomes EntityNotFoundException here, while Get and Remove rely on Single.
        var entity = SingleOrDefault<Signals2ScriptTrigger>(dto.Id.Value) ?? throw new EntityNotFoundException<Signals2ScriptTrigger>(dto.Id.Value);
        entity.Update(dto);
    }

    public override Signals2TriggerDto Get(long id)
    {
        var entity = Single<Signals2ScriptTrigger>(id);
        return new(entity);
    }

    public override void Remove(long id)
    {
        var script = Single<Signals2ScriptTrigger>(id);
        script.Remove();
    }
    #endregion Methods
}
