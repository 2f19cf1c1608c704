/*
 * Creates and updates maintenance rule versions from input models. Construction attaches the new
 * version to its parent rule, and the update step copies the editable content fields.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleVersionFactory : EntityFactoryBase<MaintenanceRuleVersion, MaintenanceRuleVersionInputModel>
    {
        public MaintenanceRuleVersionFactory(IDatabaseContext databaseContext) : base(databaseContext) { }

        protected override MaintenanceRuleVersion ConstructEntity(MaintenanceRuleVersionInputModel model)
        {
            // The parent rule is loaded by the id in the input. Its GetNextVersionNumber supplies
            // the number when the version is constructed.
            var entity = Session.Query.Single<MaintenanceRule>(model.MaintenanceRuleId);
            return new MaintenanceRuleVersion(entity, Session)
            {
                VersionNumber = entity.GetNextVersionNumber(),
            };
        }

        protected override void InternalUpdate(MaintenanceRuleVersion entity, MaintenanceRuleVersionInputModel dto, bool isCreation)
        {
            // isCreation is not consulted, so these four fields are copied the same way on
            // creation and on later updates.
            entity.SpareParts = dto.SpareParts;
            entity.Materials = dto.Materials;
            entity.Personnel = dto.Personnel;
            entity.TechnologicalCard = dto.TechnologicalCard;
        }
    }
}
