/*
 * Extends ITEM_DEFINITION with an assembly type string, while the other four constructor arguments
 * go unchanged to the base constructor.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ASSEMBLY_DEFINITION")]
    public class ASSEMBLY_DEFINITION : ITEM_DEFINITION
    {
        public string AssemblyType { get; protected set; }

        public ASSEMBLY_DEFINITION(int itemVersionId, object[] additional_context, string identifier, string name, string assemblyType)
            : base(itemVersionId, additional_context, identifier, name)
        {
            AssemblyType = assemblyType;
        }
    }
}
