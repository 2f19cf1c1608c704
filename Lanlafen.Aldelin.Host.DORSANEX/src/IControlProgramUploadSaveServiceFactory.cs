/*
 * Supplies the save service for control program uploads through a single Get call.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadSaveServiceFactory
    {
        IControlProgramUploadSaveService Get();
    }
}
