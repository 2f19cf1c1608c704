using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Unique on Owner alone, so each generator has at most one composite rule.
    /// </summary>
    [Index("Owner", Unique = true)]
    public class ToolIdGeneratorCompositeRule : ToolIdGeneratorBaseRule
    {
        /// <summary>
        /// Removing the rule removes its parameters; removing a parameter only clears it here.
        /// </summary>
        [Field]
        [Association("Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorCompositeParameter> Parameters { get; private set; }

        public ToolIdGeneratorCompositeRule(Session session) : base(session)
        { }

    }
}
