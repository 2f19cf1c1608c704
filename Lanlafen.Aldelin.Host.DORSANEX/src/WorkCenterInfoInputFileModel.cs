namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Данные файла рабочего центра
/// </summary>
public class WorkCenterInfoInputFileModel
{
	/// <summary>
	/// Identifies the work centre the uploaded file belongs to.
	/// </summary>
	public long WorkCenterId { get; set; }

	public string FileName { get; set; }

	public byte[] FileData { get; set; }
}
