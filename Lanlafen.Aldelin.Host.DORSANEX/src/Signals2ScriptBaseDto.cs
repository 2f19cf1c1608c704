/*
 * Minimal DTO with an id and a name, used alone for name lists and as the root of the other script
 * DTOs.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class Signals2ScriptBaseDto
{
    #region Properties
    /// <summary>
    /// Nullable, so a new, unsaved item has no Id.
    /// </summary>
    public long? Id { get; set; }
    public string Name { get; set; }
    #endregion Properties
    #region .ctor
    public Signals2ScriptBaseDto() { }

    public Signals2ScriptBaseDto(Signals2ScriptBase entity)
    {
        Id = entity.Id;
        Name = entity.Name;
    }
    #endregion .ctor
}
