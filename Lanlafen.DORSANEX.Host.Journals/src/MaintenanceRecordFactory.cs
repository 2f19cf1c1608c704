/*
 * Creates and fills maintenance records from input models. ConstructEntity returns a blank record,
 * and InternalUpdate copies the time stamp and resolves the referenced entities by id through the
 * session.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MaintenanceRecordFactory : EntityFactoryBase<MaintenanceRecord, MaintenanceRecordInputModel>
{
    protected override MaintenanceRecord ConstructEntity(MaintenanceRecordInputModel model)
    {
        return new MaintenanceRecord();
    }

    protected override void InternalUpdate(MaintenanceRecord entity, MaintenanceRecordInputModel dto, bool isCreation)
    {
        entity.Timestamp = dto.Timestamp;

        entity.WorkCenter = Session.Query.Single<Equipment>(dto.WorkCenterId);
        // Unlike the work center and the rule version, the job is looked up with SingleOrDefault,
        // so a record may be saved without one.
        entity.MaintenanceJob = Session.Query.SingleOrDefault<MaintenanceJob>(dto.MaintenanceJobId);
        entity.MaintenanceRuleVersion = Session.Query.Single<MaintenanceRuleVersion>(dto.RuleVersionId);
    }


    public MaintenanceRecordFactory(IDatabaseContext databaseContext)
        : base(databaseContext)
    {
    }
}
