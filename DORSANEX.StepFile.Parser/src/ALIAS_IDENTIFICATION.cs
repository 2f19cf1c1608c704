/*
 * Holds an ALIAS_IDENTIFICATION record: an alias string and version, plus numeric references to an
 * organization, a description string and the entity the alias applies to. The constructor stores
 * only the Id properties, and Entity.LinkReferences later fills each linked property from the id
 * property of the same name plus "Id", such as AliasScopeOrganizationId to AliasScopeOrganization.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "ALIAS_IDENTIFICATION")]
    public class ALIAS_IDENTIFICATION : Entity
    {
        #region Attributes

        public string AliasIdentifier { get; protected set; }

        public int? AliasScopeOrganizationId { get; protected set; }

        public string AliasVersionIdentifier { get; protected set; }

        public int? AliasDescriptionStringId { get; protected set; }

        public int IsAppliedToId { get; protected set; }

        #endregion

        #region Linked Entities

        public ORGANIZATION AliasScopeOrganization { get; private set; }
        public MULTI_LANGUAGE_STRING AliasDescriptionString { get; private set; }
        /// <summary>
        /// Typed as Entity, so the entity found for IsAppliedToId may be of any kind.
        /// </summary>
        public Entity IsAppliedTo { get; private set; }

        #endregion

        public ALIAS_IDENTIFICATION(string aliasIdentifier, int? aliasScopeOrganizationId, string aliasVersionIdentifier, int? aliasDescriptionStringId, int isAppliedToAliasId)
        {
            AliasIdentifier = aliasIdentifier;
            AliasScopeOrganizationId = aliasScopeOrganizationId;
            AliasVersionIdentifier = aliasVersionIdentifier;
            AliasDescriptionStringId = aliasDescriptionStringId;
            IsAppliedToId = isAppliedToAliasId;
        }
    }
}
