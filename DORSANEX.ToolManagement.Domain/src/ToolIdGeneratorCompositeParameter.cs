using Lanlafen.Orm;
using Lanlafen.Orm.Model;


using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolIdGeneratorCompositeParameter : ToolIdGeneratorBaseParameter
    {
        /// <summary>
        /// Removing this parameter removes its items; removing an item only clears it from this set.
        /// </summary>
        [Field]
        [Association(PairTo = "Owner", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<ToolIdGeneratorCompositeParameterItem> Items { get; private set; }

        public ToolIdGeneratorCompositeParameter(Session session) : base(session)
        { }

    }
}
