/*
 * Declares a callback that passes an equipment's processing program to a client id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardProcessingProgramInvoker
    {
        void OnProcessingProgramChanged(string clientId, long equipmentId, ProcessingProgramModel data);
    }
}
