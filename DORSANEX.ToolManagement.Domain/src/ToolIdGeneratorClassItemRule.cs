/*
 * Persistent rule bound to one BSU class code inside a generator, carrying const-or-property
 * parameters that belong to it.
 */
using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Owner and BSUClassCode form a unique pair, so one generator cannot hold two class-item rules
    /// with the same class code.
    /// </summary>
    [Index("Owner", "BSUClassCode", Unique = true)]
    public class ToolIdGeneratorClassItemRule : ToolIdGeneratorBaseRule
    {
        [Field]
        public string BSUClassCode { get; set; }

        /// <summary>
        /// Removing the rule removes these parameters; removing a parameter only clears it from
        /// this set.
        /// </summary>
        [Field]
        [Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorConstOrPropertyParameter> Parameters { get; set; }

        public ToolIdGeneratorClassItemRule(Session session) : base(session)
        { }

    }
}
