/*
 * Wraps a program file's name, format and bytes with an optional modification time; no property
 * can be reassigned after initialization.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class FileModel
{

    public string FileName { get; }

    public FileFormat FileFormat { get; }
    public byte[] ProgramData { get; }

    public DateTimeOffset? LastModified { get; init; }

    /// <summary>
    /// Falls back to the default FileFormat value when no format is given.
    /// </summary>
    public FileModel(string fileName, byte[] programData) : this(fileName, default(FileFormat), programData)
    {
    }

    public FileModel(string fileName, FileFormat fileFormat, byte[] programData)
    {
        FileName = fileName;
        FileFormat = fileFormat;
        ProgramData = programData;
    }
}
