/*
 * Persistent rule chosen by root item class type within a generator, listing constant parameters
 * that are removed with the rule.
 */
using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Owner and RootItemClassType are unique together, so each class type has at most one such
    /// rule per generator.
    /// </summary>
    [Index("Owner", "RootItemClassType", Unique = true)]
    public class ToolIdGeneratorRootItemRule : ToolIdGeneratorBaseRule
    {
        [Field]
        public IsoClassType RootItemClassType { get; set; }

        [Field]
        [Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorConstParameter> Parameters { get; private set; }

        public ToolIdGeneratorRootItemRule(Session session) : base(session)
        { }

    }
}
