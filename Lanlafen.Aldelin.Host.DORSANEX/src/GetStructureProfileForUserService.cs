/*
 * Lists the structure profiles a user may pick from: those the given user authored plus every
 * system profile. The templates are loaded from the database in one query, then projected in
 * memory into selector view models that carry each linked work centre and department with its
 * short path.
 */
using DORSANEX.Core.DO.Context;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GetStructureProfileForUserService : IGetStructureProfileForUserService
{
    private readonly IDatabaseContext dbContext;

    public async Task<IEnumerable<StructureProfileSelectorViewModel>> GetAsync(string userSid,
        CancellationToken cancellationToken)
    {
        // Only the filter runs in the database; ToArrayAsync materializes the matching templates
        // before the projection below.
        var structureProfileEntities = await dbContext.Session.Query.All<StructureSelectorTemplate>()
            .Where(x => x.Author.SID == userSid || x.IsSystem)
            .ToArrayAsync(cancellationToken);

        // Select is deferred, so the view models and their nested lists are built only when the
        // caller enumerates the result.
        return structureProfileEntities.Select(entity => new StructureProfileSelectorViewModel
        {
            Id = entity.Id,
            Name = entity.Name,
            IsSystem = entity.IsSystem,
            WorkCenters = entity.Equipments
                .ToArray()
                .Select(workCenter => new EquipmentWithPath
                {
                    Id = workCenter.Id,
                    Name = workCenter.Name,
                    DriverIdentifier = workCenter.DriverIdentifier,
                    EnterprisePath = workCenter.Department.ShortPath
                }),
            Departments = entity.Departments.ToArray().Select(department => new DepartmentWithPath
            {
                Id = department.Id,
                Name = department.Name,
                Path = department.ShortPath
            })
        });
    }

    public GetStructureProfileForUserService(IDatabaseContext dbContext)
    {
        this.dbContext = dbContext;
    }
}
