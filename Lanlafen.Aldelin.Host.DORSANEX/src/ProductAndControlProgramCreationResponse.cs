/*
 * Holds nullable product, control program and version ids, plus a flag for activating the control
 * program version.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public sealed class ProductAndControlProgramCreationResponse
	{
		public long? ProductId { get; set; }
		public long? ProductVersionId { get; set; }
		public long? ControlProgramId { get; set; }
		public long? ControlProgramVersionId { get; set; }
		public bool NeedActivateControlProgramVersion { get; set; }
	}
}
