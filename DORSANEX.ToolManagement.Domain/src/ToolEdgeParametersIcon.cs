/*
 * Persistent entity that links one stored file to a ToolEdgeParametersPreset. Its Owner is the
 * paired end of that preset's Icon property.
 */
using System;
using System.Runtime.Serialization;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolEdgeParametersIcon : Entity, IIdContainer
    {
        [Field, Key]
        public Int64 Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public ToolEdgeParametersPreset Owner { get; set; }

        /// <summary>
        /// Removing the icon only clears this reference and leaves the file in place, while
        /// removing the FileStorage removes the icon too.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public FileStorage FileStorage { get; set; }

        public ToolEdgeParametersIcon(Session session) : base(session) { }

        // Serialization
        protected ToolEdgeParametersIcon(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
