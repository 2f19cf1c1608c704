/*
 * Two shapes of a stored file. FileStorage carries the raw bytes in Data, while
 * FileStorageWithoutData keeps the same id, name, 64-bit hash and media type without the content.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class FileStorage : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public ulong Hash { get; set; }

    public byte[]? Data { get; set; }
    
    public string? MediaType { get; set; }
}

public class FileStorageWithoutData : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public ulong Hash { get; set; }
    
    public string? MediaType { get; set; }
}
