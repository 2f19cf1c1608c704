/*
 * Persistent entity for one edge type's parameter set: an EdgeType number and name, an optional
 * icon and the parameters, all owned by a ToolEdgeTypesPreset. Deletion cascades downward, from
 * the types preset to this preset, and from this preset to its icon and parameters.
 */
using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolEdgeParametersPreset : Entity, IIdContainer
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public int EdgeType { get; set; }
        [Field]
        public string EdgeName { get; set; }
        /// <summary>
        /// PairTo makes this the same link as ToolEdgeParametersIcon.Owner, so setting either side
        /// updates the other; removing this preset cascades to the icon.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public ToolEdgeParametersIcon Icon { get; set; }
        /// <summary>
        /// Paired with ToolEdgeParameter.Owner, so removing a single parameter only drops it from
        /// this set.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolEdgeParameter> Parameters { get; set; }

        /// <summary>
        /// The other end of ToolEdgeTypesPreset.EdgeParameters, so changing either side keeps the
        /// two in step.
        /// </summary>
        [Field]
        public ToolEdgeTypesPreset Owner { get; set; }


        public ToolEdgeParametersPreset(Session session) : base(session) { }

        // Serialization
        protected ToolEdgeParametersPreset(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
