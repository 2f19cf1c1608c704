/*
 * Parameter set entry in a version tree. The shown builder sets either ControlProgramVersionLinkId
 * or SubprogramLinkId, not both.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterSetTreeViewModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public long? ControlProgramVersionLinkId { get; set; }
    public long? SubprogramLinkId { get; set; }
}
