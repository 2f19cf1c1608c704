/*
 * Abstract persistent base shared by all generator rules, giving each an Id key, a VersionId
 * version field and the Owner generator it belongs to.
 */
using DORSANEX.Core.Contracts;
using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public abstract class ToolIdGeneratorBaseRule : Entity, IIdContainer
    {
        [Field]
        [Key]
        public Int64 Id { get; private set; }

        [Field]
        [Version]
        public Int32 VersionId { get; private set; }

        [Field]
        public ToolIdGenerator Owner { get; set; }

        /// <summary>
        /// Being protected, this constructor is reached only through derived rule types, and each
        /// of them must pass a Session.
        /// </summary>
        protected ToolIdGeneratorBaseRule(Session session) : base(session)
        { }

    }
}
