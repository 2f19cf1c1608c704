/*
 * Holds an uploaded file, which must be set, and its optional last-modified time.
 */
using Microsoft.AspNetCore.Http;
using System.Text.Json.Serialization;

namespace Lanlafen.Aldelin.Host.Base;

public class FileUploadRequest
{
   public required IFormFile File { get; set; }
   public DateTimeOffset? LastModified { get; set; }
}
