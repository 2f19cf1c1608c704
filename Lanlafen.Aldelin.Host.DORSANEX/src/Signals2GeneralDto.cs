/*
 * Kind-neutral DTO that folds trigger, handler and common DTOs into one shape: each kind's own
 * flag becomes IsAutoStartup, and its linked ids become RelatedScripts.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2GeneralDto : Signals2DtoBase
{
    #region Properties

    public bool IsAutoStartup { get; set; }

    public IList<long> RelatedScripts { get; set; }

    /// <summary>
    /// None of these constructors sets State, so it stays null until assigned.
    /// </summary>
    public Signals2StateDto State { get; set; }
    #endregion Properties

    #region .ctor

    public Signals2GeneralDto() { }

    public Signals2GeneralDto(Signals2TriggerDto dto) : base(dto)
    {
        IsAutoStartup = dto.IsAutoStartup;
        // The handler id list is shared by reference, not copied.
        RelatedScripts = dto.Handlers;
    }

    public Signals2GeneralDto(Signals2HandlerDto dto) : base(dto)
    {
        IsAutoStartup = dto.IsSwitch;
        RelatedScripts = dto.Triggers;
    }

    public Signals2GeneralDto(Signals2CommonDto dto):base(dto)
    {
        IsAutoStartup = dto.IsUsing;
        // Common scripts have no linked scripts, so RelatedScripts is null rather than empty.
        RelatedScripts = null;
    }

    #endregion .ctor
}
