/*
 * DTO for common scripts that adds IsUsing to the base fields; when it is built from a
 * Signals2GeneralDto, IsAutoStartup fills IsUsing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2CommonDto : Signals2DtoBase
{
    #region Properties

    public bool IsUsing { get; set; }
    #endregion Properties

    #region .ctor

    public Signals2CommonDto() { }
    public Signals2CommonDto(Signals2ScriptCommon entity) : base(entity) =>
        IsUsing = entity.IsUsing;
    public Signals2CommonDto(Signals2GeneralDto generalDto) : base(generalDto) =>
        IsUsing = generalDto.IsAutoStartup;
    #endregion .ctor
}
