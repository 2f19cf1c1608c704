/*
 * Holds the header's description strings and implementation level.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "FILE_DESCRIPTION")]
    public class FILE_DESCRIPTION : Entity
    {
        public string[] Descriptions { get; set; }
        public string ImplementationLevel { get; set; }

        public FILE_DESCRIPTION(object[] descriptions, string implementationLevel)
        {
            // Each element must be a string or null, and any other type throws
            // InvalidCastException.
            Descriptions = descriptions.Select(x => (string)x).ToArray();
            ImplementationLevel = implementationLevel;
        }
    }
}
