/*
 * Builds MaintenanceRule entities from input. ConstructEntity attaches the new rule to the profile
 * named by ProfileId, and InternalUpdate copies the editable fields. On creation it also creates a
 * first rule version whose text fields are empty.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceRuleFactory : EntityFactoryBase<MaintenanceRule, MaintenanceRuleInputModel> {
    protected override MaintenanceRule ConstructEntity(MaintenanceRuleInputModel model) {
        // Single resolves ProfileId through the session before any field is copied.
        return new MaintenanceRule(Session.Query.Single<MaintenanceProfile>(model.ProfileId));
    }

    protected override void InternalUpdate(MaintenanceRule entity, MaintenanceRuleInputModel dto, bool isCreation) {
        entity.Name = dto.Name;
        entity.Type = dto.Type;
        entity.Frequency = dto.Frequency;
        entity.Description = dto.Description;
        if (isCreation) {
            // The reference is discarded; the constructor receives the rule and the session.
            // Edits, where isCreation is false, leave versions untouched.
            _ = new MaintenanceRuleVersion(entity, Session) {
                SpareParts = string.Empty,
                Materials = string.Empty,
                Personnel = string.Empty,
                TechnologicalCard = string.Empty
            };
        }
    }

    public MaintenanceRuleFactory(IDatabaseContext databaseContext) : base(databaseContext) {
    }
}
