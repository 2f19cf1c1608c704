/*
 * Shared DTO shape that adds Description and Script to Id and Name; it is filled either from an
 * entity or from another DTO.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public abstract class Signals2DtoBase : Signals2ScriptBaseDto
{
    #region Properties

    public string Description { get; set; }

    /// <summary>
    /// два способа задания скрипта - вывод из БД или собирать из url
    /// </summary>
    public Signals2ScriptDto Script { get; set; }
    #endregion Properties

    #region .ctor
    public Signals2DtoBase() { }
    public Signals2DtoBase(Signals2ScriptBase entity)    : base( entity) 
    {
        Description = entity.Description;
        // Wraps entity.Script in a new Signals2ScriptDto with its four fields copied.
        Script = new(entity.Script);
    }

    public Signals2DtoBase(Signals2DtoBase dto)
    {
        Id=dto.Id;
        Name = dto.Name;
        Description = dto.Description;
        // The Script reference is shared, not cloned, so changes to the source DTO's script also
        // show up here.
        Script = dto.Script;
    }
    #endregion .ctor
}
