/*
 * Base entity for a tool's location history. Each row ties a Tool to an address and a span from
 * Start to an optional End. All subtypes are stored in one table, and an index on Tool is
 * declared.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.ToolManagement.Dto;
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Model;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot(InheritanceSchema = InheritanceSchema.SingleTable)]
    [Index("Tool"), EntityType]
    public class ToolLocation : Entity, IIdContainer
    {
        #region stored properties

        [Field, Key]
        public long Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public Tool Tool { get; set; }

        [Field]
        public string Address { get; set; }

        [Field]
        public DateTimeOffset Start { get; set; }

        /// <summary>
        /// A null End leaves the span open, with no end time recorded.
        /// </summary>
        [Field]
        public DateTimeOffset? End { get; set; }

        /// <summary>
        /// Removing the location leaves its action.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Cascade)]
        public ToolAction Action { get; set; }

        #endregion

        #region .ctor's

        public ToolLocation(Session session) : base(session) { }

        #endregion
    }
}
