/*
 * License install outcomes; the numbering starts at one, so zero matches no member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum InstallResultStatus
{
	Success = 1,
	ServiceNotAttached = 2,
	ErrorInstallingLicense = 3
}
