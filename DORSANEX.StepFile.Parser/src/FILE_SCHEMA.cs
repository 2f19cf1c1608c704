/*
 * Lists the schema names from the header, casting each element of the object array to string.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "FILE_SCHEMA")]
    public class FILE_SCHEMA : Entity
    {
        public string[] Schemas { get; set; }

        public FILE_SCHEMA(object[] schemas)
        {
            Schemas = schemas.Select(x => (string)x).ToArray();
        }
    }
}
