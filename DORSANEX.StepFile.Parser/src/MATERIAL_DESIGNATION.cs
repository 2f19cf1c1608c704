/*
 * Holds a MATERIAL_DESIGNATION entity, which is just a material name string.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "MATERIAL_DESIGNATION")]
    public class MATERIAL_DESIGNATION : Entity
    {
        public string MaterialName { get; protected set; }

        public MATERIAL_DESIGNATION(string materialName)
        {
            this.MaterialName = materialName;
        }
    }
}
