/*
 * Names the processing program and equipment involved in an equipment upload.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramUploadToEquipmentResult
    {
        public string ProcessingProgramName { get; set; }
        public string EquipmentName         { get; set; }
    }
}
