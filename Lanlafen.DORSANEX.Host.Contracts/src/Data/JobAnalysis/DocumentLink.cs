/*
 * Pairs a document id and its link type with an optional link string.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class DocumentLink
{
	public long Id { get; set; }

	public DocumentLinkType DocumentType { get; set; }

	public string? Link { get; set; }
}
