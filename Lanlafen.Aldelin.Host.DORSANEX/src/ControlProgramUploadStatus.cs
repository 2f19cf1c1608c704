/*
 * What an upload did: it created a control program or a subprogram, or it updated one and added a
 * version. Undefined is 0.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ControlProgramUploadStatus
    {
        Undefined = 0,
        ControlProgramCreated = 1,
        ControlProgramUpdatedAndVersionAdded = 2,
        SubprogramCreated = 3,
        SubprogramUpdatedAndVersionAdded = 4
    }
}
