/*
 * Unit of work that TaskRunService resolves from a scope and runs once per scheduled firing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IScheduledTask
{
    void Perform();
}
