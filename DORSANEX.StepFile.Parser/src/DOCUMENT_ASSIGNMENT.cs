/*
 * Ties a document to the entity it is assigned to, with a role string. LinkReferences resolves
 * both links by id to entities of any kind.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_ASSIGNMENT")]
    public class DOCUMENT_ASSIGNMENT : Entity
    {
        #region Attributes

        public int AssignedDocumentId { get; protected set; }

        public int IsAssignedToId { get; protected set; }

        public string Role { get; protected set; }

        #endregion

        #region Linked Entities

        /// <summary>
        /// Neither id is nullable, so linking always searches for both and throws if no entity
        /// carries one of them.
        /// </summary>
        public Entity AssignedDocument { get; private set; }
        public Entity IsAssignedTo { get; private set; }

        #endregion

        public DOCUMENT_ASSIGNMENT(int assignedDocumentId, int isAssignedToId, string role)
        {
            AssignedDocumentId = assignedDocumentId;
            IsAssignedToId = isAssignedToId;
            Role = role;
        }
    }
}
