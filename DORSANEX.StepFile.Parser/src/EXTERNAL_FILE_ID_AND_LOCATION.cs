/*
 * Pairs an external id string with a location reference. LinkReferences sets DocumentLocation from
 * DocumentLocationId, and because that id is a plain int it always performs the lookup.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EXTERNAL_FILE_ID_AND_LOCATION")]
    public class EXTERNAL_FILE_ID_AND_LOCATION : Entity
    {
        public string ExternalId { get; protected set; }
        public int DocumentLocationId { get; protected set; }
        public DOCUMENT_LOCATION_PROPERTY DocumentLocation { get; private set; }

        public EXTERNAL_FILE_ID_AND_LOCATION(string externalId, int documentLocationId)
        {
            ExternalId = externalId;
            DocumentLocationId = documentLocationId;
        }
    }
}
