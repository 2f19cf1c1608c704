/*
 * DTO for handler scripts that adds a switch flag and the ids of linked triggers; it converts to
 * and from Signals2GeneralDto, where IsSwitch maps to IsAutoStartup.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2HandlerDto : Signals2DtoBase
{
    #region Properties

    public bool IsSwitch { get; set; }

    public IList<long> Triggers { get; set; }
    #endregion Properties

    #region .ctor

    public Signals2HandlerDto() { }
    public Signals2HandlerDto(Signals2ScriptHandler entity) : base(entity)
    {
        IsSwitch = entity.IsSwitch;
        // Reduces the linked trigger entities to their ids, and ToList runs the projection at
        // construction.
        Triggers = entity.Triggers.Select(x => x.Id).ToList();
    }

    public Signals2HandlerDto(Signals2GeneralDto generalDto):base(generalDto)
    {
        IsSwitch = generalDto.IsAutoStartup;
        // Shares the general DTO's list instance, which may be null.
        Triggers = generalDto.RelatedScripts;
    }
    #endregion .ctor
}
