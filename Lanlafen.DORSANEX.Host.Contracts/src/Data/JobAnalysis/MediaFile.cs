/*
 * Describes a media file by id, description, file name and a separate override name.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class MediaFile
{
	public long Id { get; set; }

	public string Description { get; set; }

	public string FileNameOverride { get; set; }

	public string FileName { get; set; }
}
