/*
 * Generic base for the per-kind script CRUD services. Subclasses supply the DTO mapping and the
 * Add, Edit, Get and Remove rules, while the base gives script-text access and a name list, both
 * over All<TEntity>().
 */
using System.Linq;
using static Lanlafen.Orm.Query;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class Signals2CrudServiceBase<TEntity, TDto> : ICrudService<TDto>
where TEntity : Signals2ScriptBase
where TDto : Signals2DtoBase
{
    #region Methods

    public abstract IQueryable<TDto> Get();
    public abstract long Add(TDto dto);
    public abstract void Edit(TDto dto);
    public abstract TDto Get(long id);
    public abstract void Remove(long id);
    /// <summary>
    /// Goes through the subclass's Get(long), so the whole DTO is built only to read the text.
    /// </summary>
    public string GetScriptText(long id) => Get(id).Script.ScriptText;
    /// <summary>
    /// Writes to the entity's Script directly and skips Edit and its Id and source checks.
    /// </summary>
    public void UpdateScriptText(long id, string text) => Single<TEntity>(id).Script.UpdateText(text);

    /// <summary>
    /// Returns id and name pairs sorted by Name after projection.
    /// </summary>
    public IEnumerable<Signals2ScriptBaseDto> GetNames() =>
        GetQueryable()
        .Select(x => new Signals2ScriptBaseDto(x))
        .OrderBy(x => x.Name);

    protected IQueryable<TEntity> GetQueryable() => All<TEntity>();
    #endregion Methods

}
