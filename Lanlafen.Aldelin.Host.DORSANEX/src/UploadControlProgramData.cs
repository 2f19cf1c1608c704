/*
 * Data naming a work center, a control program and one of its versions, with an optional channel
 * that is null when not given.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UploadControlProgramData
    {
        public long WorkCenterId { get; set; }

        public long ControlProgramId { get; set; }

        public long VersionOfControlProgramId { get; set; }

        public int? Channel { get; set; }
    }
}
