using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using DORSANEX.ToolManagement.Dto;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Tool settings of a piece of equipment: its edge types preset and how tool identifiers read
    /// from it are formed.
    /// </summary>
    [HierarchyRoot]
    [Index("EquipmentId")]
    public class EquipmentToolData : Entity, IIdContainer, IEquipmentId
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public long EquipmentId { get; set; }

        [Field]
        public ToolEdgeTypesPreset ToolEdgeTypesPreset { get; set; }

        [Field]
        public ToolIdStrategyType ToolIdStrategy { get; set; }

        [Field]
        public string ToolIdPrefix { get; set; }

        public EquipmentToolData(Session session) : base(session) { }

        // Serialization
        protected EquipmentToolData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
