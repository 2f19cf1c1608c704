/*
 * Persistent parameter holding one fixed string, ConstValue, and used by default and root-item
 * rules.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolIdGeneratorConstParameter : ToolIdGeneratorBaseParameter
    {
        [Field]
        public string ConstValue { get; set; }

        public ToolIdGeneratorConstParameter(Session session) : base(session)
        { }

    }
}
