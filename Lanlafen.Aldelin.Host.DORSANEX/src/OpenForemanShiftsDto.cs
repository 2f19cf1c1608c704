/*
 * Carries the work center ids and closeExisting flag that OpenShifts takes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OpenForemanShiftsDto
{
    public long[] WorkCenterIds { get; set; }

    public bool CloseExisting { get; set; }
}
