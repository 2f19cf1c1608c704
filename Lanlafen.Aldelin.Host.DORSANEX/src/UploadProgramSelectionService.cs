/*
 * Builds the grid of program versions a user can pick for upload, as ProgramSelectionModel rows
 * queried through the ORM session. GetGrid drops null equipment ids and then picks one of two
 * queries. With no ids left, it queries active control program versions and active subprogram
 * versions together. Otherwise it queries only active control program versions linked to one of
 * the given work centres. Both queries left-join the structure unit path query to put a department
 * path on each row, then pass the projection and the caller's options to ToGridRequestResult.
 */
using System;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Services;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Audit.Common;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Defines method to compute download program selection.
  /// </summary>
  public class UploadProgramSelectionService
  {
    /// <summary>
    /// Supplies the session whose Query.All starts every version query in both paths.
    /// </summary>
    private readonly IDatabaseContext dbContext;
    /// <summary>
    /// Its path query is joined by Id to a program's department, and the matched unit's Name
    /// becomes the row's Department.
    /// </summary>
    private readonly StructureUnitPathService structureUnitPathService;

    public UploadProgramSelectionService(IDatabaseContext dbContext, StructureUnitPathService structureUnitPathService)
    {
      this.dbContext = dbContext;
      this.structureUnitPathService = structureUnitPathService;
    }

    /// <summary>
    /// Gets filtered and sorted programs.
    /// </summary>
    /// <param name="options">Options.</param>
    public GridRequestResult<ProgramSelectionModel> GetGrid(GridRequestOptionsWithEquipmentIds options)
    {
      // Nulls are removed before the path is chosen: [null, 5, null, 7] gives [5, 7] and the
      // filtered query, while [null] alone gives an empty array and the unfiltered query.
      var workCenterIds = options.EquipmentIds.Where(workCenterId => workCenterId != null).Select(workCenterId => workCenterId.Value).ToArray();

      if (workCenterIds.Length == 0)
      {
        return this.GetGridInternal(options);
      }

      return this.GetGridInternalWithWorkCentersFilter(options, workCenterIds);
    }

    private GridRequestResult<ProgramSelectionModel> GetGridInternal(GridRequestOptionsWithEquipmentIds options)
    {
      var structureUnitQuery = structureUnitPathService.GetStructureUnitPathQuery();
      var controlProgramVersionsQuery = dbContext.Session.Query.All<VersionOfControlProgram>().Where(version => version.VersionStatus == Status.Active);
      var subProgramProgramVersionsQuery =
        dbContext.Session.Query.All<SubprogramVersion>().Where(version => version.VersionStatus == Status.Active);
      // The union holds versions of both kinds whatever their status; the Active filter is applied
      // only through the two left joins below.
      var versionQuery = dbContext.Session.Query.All<VersionOfControlProgram>().Union<IVersion>(dbContext.Session.Query.All<SubprogramVersion>());

      // Each union row is matched by identity against the active control program versions, then
      // against the active subprogram versions. The final Where drops rows that matched neither,
      // which is how inactive versions leave the result. The department join key is read from the
      // control program version.
      var query = versionQuery
                 .LeftJoin(controlProgramVersionsQuery, left => left, right => right,
                   (left, right) => new { Version = left, ControlProgramVersion = right })
                 .LeftJoin(subProgramProgramVersionsQuery, left => left.Version, right => right, (left, right) => new { ControlProgramVersion = left.ControlProgramVersion, SubprogramVersion = right })
                 .LeftJoin(structureUnitQuery, left => left.ControlProgramVersion.ControlProgram.Department.Id, right => right.Id
                 , (left, right) => new { left.ControlProgramVersion, left.SubprogramVersion, DepartmentPath = right.Name }).Where(item => item.ControlProgramVersion != null || item.SubprogramVersion != null);

      // Each field prefers the control program version and falls back to the subprogram version or
      // its Subprogram. Deployed, FileModificationDate and Channel have no subprogram counterpart
      // and are null for those rows.
      return query.Select(item => new ProgramSelectionModel
      {
        Id = item.ControlProgramVersion != null ? item.ControlProgramVersion.Id : item.SubprogramVersion.Id,
        Source = item.ControlProgramVersion != null ? ControlProgramSource.ProgramVersion :
          ControlProgramSource.SubprogramVersion,
        Name = item.ControlProgramVersion != null ? item.ControlProgramVersion.Name : item.SubprogramVersion.Name,
        FileName = item.ControlProgramVersion != null ? item.ControlProgramVersion.FileName : item.SubprogramVersion.FileName,
        Deployed = item.ControlProgramVersion != null ? item.ControlProgramVersion.IsAccepted : null,
        FileModificationDate = item.ControlProgramVersion != null ? item.ControlProgramVersion.FileModificationDate : null,
        Department = item.DepartmentPath,
        Category = item.ControlProgramVersion != null ?
          item.ControlProgramVersion.ControlProgram.Category : item.SubprogramVersion.Subprogram.Category,
        Comment = item.ControlProgramVersion != null ?
          item.ControlProgramVersion.ControlProgram.Comment : item.SubprogramVersion.Subprogram.Comment,
        Channel = item.ControlProgramVersion != null ? item.ControlProgramVersion.ControlProgram.Channel : null
      }).ToGridRequestResult(options);
    }

    private GridRequestResult<ProgramSelectionModel> GetGridInternalWithWorkCentersFilter(GridRequestOptionsWithEquipmentIds options, long[] workCenterIds)
    {
      var structureUnitQuery = structureUnitPathService.GetStructureUnitPathQuery();
      // A version passes when its program has a link whose Workcenter has one of the ids, or a
      // link whose Group contains a work centre with one of the ids. For example, ids [5] keep a
      // program linked only to a group that holds work centre 5. Subprogram versions are not
      // queried on this path.
      var controlProgramVersionsQuery = dbContext.Session.Query.All<VersionOfControlProgram>().Where(version => version.VersionStatus == Status.Active)
        .Where(version => workCenterIds.Any(workCenterId =>
          version.ControlProgram.LinkedWorkcenters.Any(link => link.Workcenter.Id == workCenterId)
          || version.ControlProgram.LinkedWorkcenters.Any(link => link.Group.WorkCentres.Any(workCenter => workCenter.Id == workCenterId))));

      // Left join, so a version is kept even when no structure unit path row matches its
      // department.
      var query = controlProgramVersionsQuery
                 .LeftJoin(structureUnitQuery,
                   x => x.ControlProgram.Department.Id, u => u.Id,
                   (left, right) => new
                   {
                    ControlProgramVersion = left, DepartmentPath = right.Name
                   });

      // Unlike the unfiltered projection, Name, FileName, Category and Comment are read from the
      // control program version with no fallback, because every row here comes from the control
      // program version query.
      return query.Select(item => new ProgramSelectionModel
      {
        Id = item.ControlProgramVersion != null ? item.ControlProgramVersion.Id : 0,
        Source = item.ControlProgramVersion != null ? ControlProgramSource.ProgramVersion :
           ControlProgramSource.SubprogramVersion,
        Name = item.ControlProgramVersion.Name,
        FileName = item.ControlProgramVersion.FileName,
        Deployed = item.ControlProgramVersion != null ? item.ControlProgramVersion.IsAccepted : null,
        FileModificationDate = item.ControlProgramVersion != null ? item.ControlProgramVersion.FileModificationDate : null,
        Department = item.DepartmentPath,
        Category = item.ControlProgramVersion.ControlProgram.Category,
        Comment = item.ControlProgramVersion.ControlProgram.Comment,
        Channel = item.ControlProgramVersion != null ? item.ControlProgramVersion.ControlProgram.Channel : null
      }).ToGridRequestResult(options);
    }
  }
}
