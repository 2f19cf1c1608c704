/*
 * Persistent entity for one named parameter inside a ToolEdgeParametersPreset, optionally pointing
 * at a ToolSymbol. Owner is the paired end of that preset's Parameters set, so assigning it also
 * updates that set. Removing the preset removes its parameters.
 */
using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolEdgeParameter : Entity, IIdContainer
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }
        [Field]
        public ToolEdgeParametersPreset Owner { get; set; }
        [Field]
        public string Name { get; set; }

        [Field]
        public ToolSymbol Symbol { get; set; }

        public ToolEdgeParameter(Session session) : base(session) { }

        // Serialization
        protected ToolEdgeParameter(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
