/*
 * One uploaded file within a session: its Guid id, name, file name and format, the file model, and
 * a 64-bit hash.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public FileFormat FileFormat { get; set; }

        public FileModel InModel { get; set; }

        public ulong Hash { get; set; }
    }
}
