/*
 * Creates and edits structure profiles, the templates that group work centres and departments. A
 * new template is constructed with the current user, looked up by SID, as its author. Validation
 * only requires a name. The update copies the name and system flag and rebuilds both link lists
 * from the DTO's IDs.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Security;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructureProfileFactory<TDto> : ReferenceBookEntityFactory<StructureSelectorTemplate, TDto>
    where TDto : IIdContainer, IStructureProfileInputModel, IExtraFieldsModel
{
    private readonly IUserStore userStore;
    private readonly ICurrentUserProvider userProvider;

    public StructureProfileFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService,
        IRepositoryExceptionBuilder exceptionBuilder, IUserStore userStore, ICurrentUserProvider userProvider) : base(
        databaseContext, extraFieldsService, exceptionBuilder)
    {
        this.userStore = userStore;
        this.userProvider = userProvider;
    }

    protected override StructureSelectorTemplate ConstructEntity(TDto dto)
    {
        // The author is fixed at construction from whoever is signed in, so it is never taken from
        // the DTO and InternalUpdate never changes it.
        return new StructureSelectorTemplate(userStore.GetUserBySid<DorsanexUser>(userProvider.GetCurrentUserSid(), false));
    }

    protected override void Validate(TDto dto)
    {
        ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(IStructureProfileModel.Name));
    }

    protected override void InternalUpdate(StructureSelectorTemplate entity, TDto dto, bool isCreation)
    {
        SetLocalizableFields(() =>
        {
            entity.Name = dto.Name;
        }, isCreation);
        entity.IsSystem = dto.IsSystem;

        // The lists replace the template's work centres and departments.
        entity.Equipments.Clear();
        foreach (var workCenterId in dto.WorkCenters)
        {
            // Each ID is resolved with its own Session.Query.Single call; an empty list leaves the
            // template with no work centres.
            entity.Equipments.Add(Session.Query.Single<Equipment>(workCenterId));
        }

        entity.Departments.Clear();
        foreach (var departmentId in dto.Departments)
        {
            entity.Departments.Add(Session.Query.Single<DORSANEXDepartment>(departmentId));
        }
    }
}
