/*
 * Persistent parameter storing a ParameterType next to both a constant text and a BSU property
 * code, each kept as its own field.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    public class ToolIdGeneratorConstOrPropertyParameter : ToolIdGeneratorBaseParameter
    {
        [Field]
        public ConstOrPropertyParameterType ParameterType { get; set; }

        [Field]
        public string ConstValue { get; set; }

        [Field]
        public string BSUPropertyCode { get; set; }

        public ToolIdGeneratorConstOrPropertyParameter(Session session) : base(session)
        { }

    }
}
