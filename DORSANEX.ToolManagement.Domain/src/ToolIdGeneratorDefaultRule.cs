/*
 * Persistent rule that the unique Owner index allows only once per generator, listing constant
 * parameters that are removed along with it.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;


namespace DORSANEX.ToolManagement.Domain
{
    [Index("Owner", Unique = true)]
    public class ToolIdGeneratorDefaultRule : ToolIdGeneratorBaseRule
    {
        [Field]
        [Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorConstParameter> Parameters { get; private set; }

        public ToolIdGeneratorDefaultRule(Session session) : base(session)
        { }

    }
}
