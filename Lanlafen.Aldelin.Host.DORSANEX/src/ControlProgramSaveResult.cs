/*
 * Carries the outcome of saving a control program: an optional version id and number, plus a
 * status.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramSaveResult
    {
        public long? VersionId { get; set; }
        public int?  VersionNumber { get; set; }
        public ControlProgramUploadStatus Status { get; set; }
    }
}
