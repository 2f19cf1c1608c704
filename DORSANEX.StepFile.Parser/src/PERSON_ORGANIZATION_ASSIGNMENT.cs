/*
 * Holds a PERSON_ORGANIZATION_ASSIGNMENT entity: an organization id, a description, a role, and
 * the entities it applies to.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PERSON_ORGANIZATION_ASSIGNMENT")]
    public class PERSON_ORGANIZATION_ASSIGNMENT : Entity
    {
        public int OrganizationId { get; protected set; }

        public string Description { get; protected set; }

        /// <summary>
        /// Kept as untyped objects, not cast to ids.
        /// </summary>
        public object[] IsAppliedTo { get; protected set; }

        public string Role { get; protected set; }

        public PERSON_ORGANIZATION_ASSIGNMENT(int organizationId, string description, object[] isAppliedTo, string role)
        {
            this.OrganizationId = organizationId;
            this.Description = description;
            this.IsAppliedTo = isAppliedTo;
            this.Role = role;
        }
    }
}
