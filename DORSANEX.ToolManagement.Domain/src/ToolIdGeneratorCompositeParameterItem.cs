/*
 * Persistent entry of a composite parameter, naming a BSU class code with a property code; Owner
 * points back to the composite parameter, whose removal removes its items.
 */
using DORSANEX.Core.Contracts;
using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolIdGeneratorCompositeParameterItem : Entity, IIdContainer
    {
        /// <summary>
        /// Private setters keep Id and VersionId out of reach of callers outside the class.
        /// </summary>
        [Field]
        [Key]
        public Int64 Id { get; private set; }

        [Field]
        [Version]
        public Int32 VersionId { get; private set; }

        [Field]
        public ToolIdGeneratorCompositeParameter Owner { get; set; }

        [Field]
        public string BSUClassCode { get; set; }

        [Field]
        public string BSUPropertyCode { get; set; }

        public ToolIdGeneratorCompositeParameterItem(Session session) : base(session)
        { }

    }
}
