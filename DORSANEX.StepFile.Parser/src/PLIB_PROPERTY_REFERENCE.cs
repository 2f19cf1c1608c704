/*
 * Holds a PLIB_PROPERTY_REFERENCE entity. It keeps a code, a version and the id of its name-scope
 * class reference.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PLIB_PROPERTY_REFERENCE")]
    public class PLIB_PROPERTY_REFERENCE : Entity
    {
        public string Code { get; protected set; }

        public int NameScopePlibClassId { get; protected set; }

        public string Version { get; protected set; }

        /// <summary>
        /// Null after construction; only NameScopePlibClassId is set.
        /// </summary>
        public PLIB_CLASS_REFERENCE NameScopePlibClass { get; protected set; }

        public PLIB_PROPERTY_REFERENCE(string code, int nameScopePlibClassId, string version)
        {
            this.Code = code;
            this.NameScopePlibClassId = nameScopePlibClassId;
            this.Version = version;
        }
    }
}
