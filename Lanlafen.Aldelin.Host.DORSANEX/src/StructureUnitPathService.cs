/*
 * Builds id-and-path pairs for every enterprise, site and department, where each path joins the
 * names from the top of the tree down with backslashes. GetStructureUnitPathQuery turns each of
 * the three entity sets into TreePathUnit records that hold the parent id, merges them, and loads
 * them into one dictionary keyed by id. Each record then walks that dictionary upward through
 * BuildFullPath.
 */
using System.Text;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StructureUnitPathService
    {
        private readonly IDatabaseContext dbContext;

        public StructureUnitPathService(IDatabaseContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public IQueryable<IdNameModel> GetStructureUnitPathQuery()
        {
            // A department's parent is its owning department when it has one, otherwise its site.
            var departments = dbContext.Session.Query.All<DORSANEXDepartment>()
            .Select(department => new TreePathUnit(department.Id, department.Name, department.OwnerDepartment != null ? department.OwnerDepartment!.Id : department.Site!.Id));

            var sites = dbContext.Session.Query.All<Site>().Select(site => new TreePathUnit(site.Id, site.Name, site.Enterprise!.Id));

            var enterprises = dbContext.Session.Query.All<Enterprise>()
            .Select(enterprise => new TreePathUnit(enterprise.Id, enterprise.Name, null));

            var structureUnits = departments.Union(sites).Union(enterprises);

            // All units are loaded into memory here, and ToDictionary throws ArgumentException if
            // two units from the three sets carry the same id.
            var unitById = structureUnits.ToDictionary(unit => unit.Id, unit => unit);

            return Query.Store(
                unitById.Values.Select(unit => new IdNameModel
                {
                    Id = unit.Id,
                    Name = unit.BuildFullPath(unitById)
                })
            );
        }
    }

    internal record TreePathUnit(long Id, string Name, long? OwnerId)
    {
        /// <summary>
        /// Recurses up to the root before appending, so ancestors come out top first. The walk
        /// stops at a null owner or at an id missing from the dictionary, and anything above a
        /// missing id is left out of the path.
        /// </summary>
        private static void AppendParentName(long? id, Dictionary<long, TreePathUnit> unitById, StringBuilder path)
        {
            if (!id.HasValue || !unitById.TryGetValue(id.Value, out var unit)) return;

            AppendParentName(unit.OwnerId, unitById, path);
            path.Append(unit.Name);
            path.Append('\\');
        }

        /// <summary>
        /// Example: enterprise "E", a site "S" under it and a department "D" under that site give
        /// "E\S\D" for the department, while an enterprise alone gives just its name.
        /// </summary>
        internal string BuildFullPath(Dictionary<long, TreePathUnit> unitById)
        {
            var path = new StringBuilder();
            AppendParentName(OwnerId, unitById, path);
            path.Append(Name);
            return path.ToString();
        }
    }
}
