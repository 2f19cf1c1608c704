/*
 * DTO for trigger scripts that adds an auto-start flag and the ids of linked handlers, and
 * converts to and from Signals2GeneralDto.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2TriggerDto : Signals2DtoBase
{
    #region Properties

    public bool IsAutoStartup { get; set; }

    public IList<long> Handlers { get; set; }
    #endregion Properties

    #region .ctor
    public Signals2TriggerDto() { }
    public Signals2TriggerDto(Signals2ScriptTrigger entity) : base(entity)
    {
        IsAutoStartup = entity.IsAutoStartup;
        // Reduces the linked handler entities to their ids, and ToList runs the projection at
        // construction.
        Handlers = entity.Handlers.Select(x => x.Id).ToList();
    }

    public Signals2TriggerDto(Signals2GeneralDto generalDto):base(generalDto)
    {
        IsAutoStartup = generalDto.IsAutoStartup;
        // Shares the general DTO's list instance, which may be null.
        Handlers = generalDto.RelatedScripts;
    }
    #endregion .ctor
}
