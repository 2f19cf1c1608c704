/*
 * Describes an effectivity: organization ids, an optional description, start and end date-time ids
 * and a period duration id, plus identifier, context and version strings. The class declares no
 * linked properties, so after LinkReferences every reference is still an id that callers must look
 * up themselves.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "EFFECTIVITY")]
    public class EFFECTIVITY : Entity
    {
        #region Attributes

        public int[] OrganizationIds { get; protected set; }

        public int? DescriptionStringId { get; protected set; }

        public string EffectivityContext { get; protected set; }

        public int? EndDefinitionDateTimeId { get; protected set; }

        public string Identifier { get; protected set; }

        public int? PeriodDurationId { get; protected set; }

        public int? StartDefinitionDateTimeId { get; protected set; }

        public string VersionIdentifier { get; protected set; }

        #endregion

        public EFFECTIVITY(object[] organizationIds, int? descriptionStringId, string effectivityContext, int? endDefinitionDateTimeId, string identifier, int? periodDurationId, int? startDefinitionDateTimeId, string versionIdentifier)
        {
            // Each element must be a boxed int. An empty array gives no organizations, and a null
            // one throws.
            OrganizationIds = organizationIds.Select(x => (int)x).ToArray();
            DescriptionStringId = descriptionStringId;
            EffectivityContext = effectivityContext;
            EndDefinitionDateTimeId = endDefinitionDateTimeId;
            Identifier = identifier;
            PeriodDurationId = periodDurationId;
            StartDefinitionDateTimeId = startDefinitionDateTimeId;
            VersionIdentifier = versionIdentifier;
        }
    }
}
