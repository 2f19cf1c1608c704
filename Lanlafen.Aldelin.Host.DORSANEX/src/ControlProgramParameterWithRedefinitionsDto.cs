/*
 * Parameter DTO plus the Redefined and RedefinedOnWorkCenter flags.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramParameterWithRedefinitionsDto : ControlProgramParameterDto
{
    public bool Redefined { get; set; }
    public bool RedefinedOnWorkCenter { get; set; }
}
