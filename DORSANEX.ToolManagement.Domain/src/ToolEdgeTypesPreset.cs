/*
 * Persistent, uniquely named root of the edge preset tree. It refers to a symbols preset and owns
 * the parameter presets for each edge type.
 */
using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    [Index("Name", Unique = true)]
    public class ToolEdgeTypesPreset : Entity, IPreset, IIdContainer
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public string Name { get; set; }

        /// <summary>
        /// A plain reference with no removal actions declared, unlike the paired associations in
        /// these entities.
        /// </summary>
        [Field]
        public ToolSymbolsPreset SymbolPreset { get; set; }

        /// <summary>
        /// Paired with ToolEdgeParametersPreset.Owner; removing this one cascades to the listed
        /// presets.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolEdgeParametersPreset> EdgeParameters { get; set; }

        public ToolEdgeTypesPreset(Session session) : base(session) { }

        // Serialization
        protected ToolEdgeTypesPreset(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
