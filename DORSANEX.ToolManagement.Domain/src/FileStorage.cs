using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// A stored file: its name, media type, content and the hash of the content.
    /// </summary>
    [HierarchyRoot]
    public class FileStorage : Entity, IIdContainer
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public string Name { get; set; }

        [Field]
        public ulong Hash { get; set; }

        [Field]
        public byte[] Data { get; set; }

        [Field]
        public string MediaType { get; set; }

        public FileStorage(Session session) : base(session) { }

        // Serialization
        protected FileStorage(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
