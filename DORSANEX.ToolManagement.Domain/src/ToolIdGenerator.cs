/*
 * Persisted settings of a tool-id generator: a name, a description, default and system flags, a
 * format string and an integer Ident. It also owns a default rule, a composite rule and sets of
 * root-item and class-item rules, each paired to the rule's Owner property. Each of the four
 * associations cascades on owner removal, so removing the generator removes every rule it owns.
 */
using DORSANEX.Core.Contracts;
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using DORSANEX.Core.DO;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot, EntityType]
    public class ToolIdGenerator : Entity, IIdContainer
    {
        #region stored properties
        [Field, Key]
        public long Id { get; private set; }

        [Field, Version]
        public int VersionId { get; private set; }

        [Field]
        public string Name { get; set; }

        [Field]
        public string Description { get; set; }

        [Field]
        public bool IsDefault { get; set; }

        [Field]
        public bool IsSystem { get; set; }

        [Field]
        public string Format { get; set; }

        /// <summary>
        /// A new generator starts with Ident at 1, set in the constructor. Nothing in this class
        /// changes it after that.
        /// </summary>
        [Field]
        public int Ident { get; set; }

        /// <summary>
        /// Deleting the generator removes the rule with it; deleting the rule only clears this
        /// reference.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
        public ToolIdGeneratorDefaultRule DefaultRule { get; set; }

        /// <summary>
        /// As with the default rule, deleting the composite rule only clears this reference.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public ToolIdGeneratorCompositeRule CompositeRule { get; set; }

        /// <summary>
        /// Because OnTargetRemove is Clear, removing a root-item rule only drops it from this set.
        /// The class-item set below works the same way.
        /// </summary>
        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorRootItemRule> RootItemRules { get; set; }

        [Field, Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorClassItemRule> ClassItemRules { get; set; }

        #endregion

        #region .ctor's
        public ToolIdGenerator(Session session)
            : base(session)
        {
            Ident = 1;
        }
        #endregion
    }
}
