/*
 * Manages control programs and their versions, working through the ambient Session.Current for
 * every query and removal rather than through an injected repository. Editing a version loads the
 * entity, copies scalar fields from an edit model, then reconciles its parameter-set and
 * subprogram links by splitting them into added, removed and updated items. Cloning reuses that
 * same load-then-save path to copy each version onto a new program. The bulk status methods share
 * ChangeVersionStatus, which sorts programs into handled and skipped lists through a per-program
 * callback. The other members link or unlink work centers and groups, build grid queries filtered
 * by equipment, and read, write or remove a version's program file, converting between text and
 * binary through DorsanexFileManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using File = Lanlafen.Aldelin.Host.DORSANEX.File;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class ControlProgramAndVersionService : IControlProgramService
{
    private readonly IEquipmentDataService equipmentDataService;
    private readonly IExtraFieldsService extraFieldService;
    /// <summary>
    /// Used to build the "no rights" placeholder names for equipment the caller cannot see, and to
    /// pick a copy name when cloning.
    /// </summary>
    private readonly ILocalizationService<LocalizationResources> localizer;
    /// <summary>
    /// Used only by CloneControlProgram, to turn the new program into the returned view model.
    /// </summary>
    private readonly IMapperBase<ReferenceBookOfControlPrograms, ControlProgramViewModel> controlProgramMapper;

    public ControlProgramAndVersionService(
        IEquipmentDataService equipmentDataService,
        IExtraFieldsService extraFieldService,
        ILocalizationService<LocalizationResources> localizer,
        IMapperBase<ReferenceBookOfControlPrograms, ControlProgramViewModel> controlProgramMapper)
    {
        this.equipmentDataService = equipmentDataService;
        this.extraFieldService = extraFieldService;
        this.localizer = localizer;
        this.controlProgramMapper = controlProgramMapper;
    }

    /// <summary>
    /// Turns a missing version into EntityNotFoundException, so the callers that edit, upload or
    /// remove never handle null. TryGetProgram looks the version up itself and reports absence as
    /// false instead.
    /// </summary>
    private VersionOfControlProgram GetVersionEntity(long versionId)
    {
        var version = Session.Current.Query.SingleOrDefault<VersionOfControlProgram>(versionId);
        if (version is null)
        {
            throw new EntityNotFoundException<VersionOfControlProgram>(versionId);
        }
        return version;
    }

    /// <summary>
    /// Builds the edit model from the entity, then has the extra-fields service copy custom field
    /// values into it. CloneControlProgram uses this to snapshot a source version.
    /// </summary>
    private VersionOfControlProgramEditModel GetVersionOfControlProgramEdit(long versionId)
    {
        var version = GetVersionEntity(versionId);
        var model = new VersionOfControlProgramEditModel(version);
        extraFieldService.FillDtoExtraFieldValues(model, version);
        return model;
    }

    /// <summary>
    /// Writes the model onto the existing version whose id is model.Id; no version is created here,
    /// so the target must already exist. Scalars are overwritten as given, except FileFormat, which
    /// keeps the stored value when the model's is null. The return value is the same id.
    /// </summary>
    private long SetVersionOfControlProgramEdit(VersionOfControlProgramEditModel model)
    {
        if (model is null)
        {
            throw new ArgumentNullException(nameof(model));
        }
        var version = GetVersionEntity(model.Id);
        version.VersionNumber = model.VersionNumber;
        version.VersionDescription = model.VersionDescription;
        version.NumberOfProducts = model.NumberOfProducts;
        version.FileName = model.FileName;
        version.FileFormat = model.FileFormat ?? version.FileFormat;
        SynchronizeParametersSets(model, version);
        SynchronizeSubprogramsLinks(model, version);

        // Extra fields are applied last, from model to entity, which mirrors
        // FillDtoExtraFieldValues on the read side.
        extraFieldService.FillDomainExtraFieldValues(version, model);
        return version.Id;
    }

    #region System methods

    public void SetDeploymentMark(long versionId, bool mark)
        => GetVersionEntity(versionId).SetDeploymentMark(mark);

    /// <summary>
    /// Ids that match no program are ignored, and an empty array removes nothing. All matches go to
    /// a single Session.Remove call.
    /// </summary>
    public void BulkDelete(long[] controlProgramIds)
    {
        var toDelete = Session.Current.Query.All<ReferenceBookOfControlPrograms>()
            .Where(controlProgram => controlProgramIds.Contains(controlProgram.Id));
        Session.Current.Remove(toDelete);
    }

    /// <summary>
    /// Makes the newest version of each control program the active one. A program that already has
    /// an active version, or has no version, is skipped.
    /// </summary>
    public VersionStatusChangeResult BulkActivate(long[] controlProgramIds)
    {
        // The callback's return value decides whether the program is reported as handled (true) or
        // skipped (false).
        return ChangeVersionStatus(controlProgramIds, controlProgram =>
        {
            var versions = controlProgram.Versions.ToArray();
            var newest = versions.OrderByDescending(version => version.VersionNumber).FirstOrDefault();
            // A program is skipped whenever any version is already active, even an older one.
            // Example: versions 1 (Active) and 2 (NotActive) are left as they are; versions 1 and
            // 2 that are both NotActive result in version 2 becoming Active.
            if (newest == null || versions.Any(version => version.VersionStatus == Status.Active))
                return false;

            newest.SetVersionStatus(Status.Active);
            return true;
        });
    }

    /// <summary>
    /// Deactivates the active version of each control program; a program with none active is skipped.
    /// </summary>
    public VersionStatusChangeResult BulkDeactivate(long[] controlProgramIds)
    {
        return ChangeVersionStatus(controlProgramIds, controlProgram =>
        {
            // The active versions are collected into an array before their status changes, and
            // every active version is deactivated, not just the first. The program counts as
            // handled if at least one was changed.
            var activeVersions = controlProgram.Versions.Where(version => version.VersionStatus == Status.Active).ToArray();
            foreach (var version in activeVersions)
                version.SetVersionStatus(Status.NotActive);
            return activeVersions.Length > 0;
        });
    }

    /// <summary>
    /// Sets the deployment mark on the active version of each control program; programs without an
    /// active version are skipped.
    /// </summary>
    public void SetDeploymentMarkBulk(long[] controlProgramIds, bool mark)
    {
        foreach (var controlProgram in Session.Current.Query.All<ReferenceBookOfControlPrograms>()
                     .Where(controlProgram => controlProgramIds.Contains(controlProgram.Id)).ToArray())
        {
            // Programs whose GetActiveVersion returns null are passed over without being reported;
            // unlike the bulk status methods, nothing is returned.
            controlProgram.GetActiveVersion()?.SetDeploymentMark(mark);
        }
    }

    /// <summary>
    /// Each matching program goes into exactly one of the two lists. Requested ids that have no
    /// program appear in neither list, so Handled and Skipped together can be shorter than the
    /// input.
    /// </summary>
    private static VersionStatusChangeResult ChangeVersionStatus(long[] controlProgramIds, Func<ReferenceBookOfControlPrograms, bool> change)
    {
        var handled = new List<IdNameModel>();
        var skipped = new List<IdNameModel>();
        // The query is materialized with ToArray before the callback runs, so status changes made
        // by the callback do not interfere with the enumeration that is still under way.
        foreach (var controlProgram in Session.Current.Query.All<ReferenceBookOfControlPrograms>()
                     .Where(controlProgram => controlProgramIds.Contains(controlProgram.Id)).ToArray())
        {
            (change(controlProgram) ? handled : skipped).Add(new IdNameModel(controlProgram.Id, controlProgram.Name));
        }

        return new VersionStatusChangeResult { Handled = handled.ToArray(), Skipped = skipped.ToArray() };
    }

    /// <summary>
    /// Existing links are keyed by their parameter set id and compared with the plain ids in the
    /// model. Removed yields link entities and Added yields ids. Example: existing {1, 2} and model
    /// {2, 3} remove the link to 1, create a link to 3 and leave 2 untouched.
    /// </summary>
    private static void SynchronizeParametersSets(VersionOfControlProgramEditModel model, VersionOfControlProgram version)
    {
        var result = CollectionHelpers.GetDifferenceWith(version.LinkedParameterSets, model.LinkedParameterSets,
            x => x.ParametersSet.Id, x => x);

        foreach (var item in result.Removed)
        {
            item.Remove();
        }

        foreach (var id in result.Added)
        {
            // The new link object is not kept; constructing it with the version is the only step
            // this code takes to add it. There is no null check on the Single lookup.
            new VersionOfControlProgramToParametersSetLink(version, Session.Current.Query.Single<ControlProgramParametersSet>(id));
        }
    }

    /// <summary>
    /// Reconciles on two levels. Subprogram links are matched by subprogram id. Added items are
    /// full models, so a new link receives its parameter sets right away. Updated pairs an existing
    /// link with its model so that the nested parameter-set diff below can run.
    /// </summary>
    private void SynchronizeSubprogramsLinks(VersionOfControlProgramEditModel model, VersionOfControlProgram version)
    {
        var result = CollectionHelpers.GetDifferenceWith(version.LinkedSubprograms, model.LinkedSubprograms,
            x => x.Subprogram.Id, x => x.SubprogramId);

        foreach (var item in result.Removed)
        {
            item.Remove();
        }

        foreach (var subprogram in result.Added)
        {
            var link = new SubprogramToControlProgramVersionLink(version, Session.Current.Query.Single<ReferenceBookOfSubprograms>(subprogram.SubprogramId));
            foreach (var parametersSetId in subprogram.LinkedParametersSets)
            {
                new SubprogramToParametersSetLink(link, Session.Current.Query.Single<ControlProgramParametersSet>(parametersSetId));
            }
        }

        // Sync each subprogram's parameters set links
        foreach (var (existingLink, correspondingModel) in result.Updated)
        {
            // The same diff as SynchronizeParametersSets, limited to the parameter sets of one
            // subprogram link.
            var setsToSync =
                CollectionHelpers.GetDifferenceWith(existingLink.ParametersSetLinks, correspondingModel.LinkedParametersSets,
                    x => x.ParametersSet.Id, x => x);

            foreach (var item in setsToSync.Removed)
            {
                item.Remove();
            }

            foreach (var parametersSetId in setsToSync.Added)
            {
                new SubprogramToParametersSetLink(existingLink, Session.Current.Query.Single<ControlProgramParametersSet>(parametersSetId));
            }
        }
    }

    #endregion

    #region Workcenters Linking

    /// <summary>
    /// Each link targets either a work center or a group, and the work center takes precedence when
    /// it is set. Items are sorted by the enum order of Type, then by Path, then by Name. Groups
    /// always get an empty Path, so they end up ordered by name alone.
    /// </summary>
    public WorkCenterGroupItemModel[] GetLinkedWorkCenters(long controlProgramId)
    {
        var program = Session.Current.Query.Single<ReferenceBookOfControlPrograms>(controlProgramId);
        var links = program.LinkedWorkcenters.ToArray();

        var orderedItems = links
            .Select(link => new WorkCenterGroupItemModel
                {
                    Id = link.Workcenter is not null
                            ? link.Workcenter.Id
                            : link.Group.Id,
                    Name = link.Workcenter is not null
                            ? link.Workcenter.Name
                            : link.Group.Name,
                    Type = link.Workcenter is not null
                            ? WorkCenterGroupItemType.WorkCenter
                            : WorkCenterGroupItemType.WorkCenterGroup,
                    Path = link.Workcenter is not null
                            ? link.Workcenter.Department.Path
                            : string.Empty
                }).OrderBy(item => item.Type)
                .ThenBy(item => item.Path)
                .ThenBy(item => item.Name);

        return orderedItems.ToArray();       
    }

    public ControlProgramWorkcenterDto MapWorkCenterLinkToWorkCenterDto(ControlProgramToWorkcenterLink link)
    {
        // The returned DTO carries the link's id, not the id of the equipment or group. Exactly
        // one of Workcenter and Group is filled.
        return link.Workcenter is not null
            ? GetWorkcenter(link)
            : GetWorkcenterGroup(link);

        ControlProgramWorkcenterDto GetWorkcenter(ControlProgramToWorkcenterLink link)
        {
            // If the caller cannot access the work center, a placeholder with a translated "no
            // rights" name and no groups takes its place, so the link is still listed.
            if (!equipmentDataService.TryGetAvailableEquipment<EquipmentShortModel>(link.Workcenter.Id, out var model))
            {
                model = new EquipmentShortModel
                {
                    Id = link.Workcenter.Id,
                    Name = localizer.Translate("hasNoRightsForEquipmentX", link.Workcenter.Id),
                    EquipmentGroups = Array.Empty<IdNameModel>()
                };
            };

            return new ControlProgramWorkcenterDto
            {
                Id = link.Id,
                Workcenter = model,
                Group = null
            };
        }

        ControlProgramWorkcenterDto GetWorkcenterGroup(ControlProgramToWorkcenterLink link)
        {
            // Every group member is looked up in one batch and then indexed by id. Members the
            // service does not return are shown as "no rights" placeholders, in the group's own
            // member order.
            var workCenterIds = link.Group.WorkCentres.Select(x => x.Id).ToArray();
            var visibleWorkCenters = equipmentDataService.GetAvailableEquipments<EquipmentShortModel>(workCenterIds)
                .ToDictionary(eq => eq.Id, eq => eq);

            return new ControlProgramWorkcenterDto
            {
                Id = link.Id,
                Workcenter = null,
                Group = new EquipmentGroupWithEquipmentsModel
                {
                    Id = link.Group.Id,
                    Name = link.Group.Name,
                    Equipments = link.Group.WorkCentres.Select(
                            eq => visibleWorkCenters.ContainsKey(eq.Id)
                            ? visibleWorkCenters[eq.Id]
                            : new EquipmentShortModel
                            {
                                Id = eq.Id,
                                Name = localizer.Translate("hasNoRightsForEquipmentX", eq.Id)
                            })
                        .ToArray()
                }
            };
        }
    }

    public void LinkToWorkCenters(long controlProgramId, long[] workcenterIdList)
    {
        // Requested ids are first reduced to equipment the caller can access, so unavailable ids
        // are dropped without an error.
        workcenterIdList = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(workcenterIdList).Select(x => x.Id).ToArray();

        var program = Session.Current.Query.Single<ReferenceBookOfControlPrograms>(controlProgramId);
        // Except removes work centers that are already linked, so repeating the call creates no
        // duplicate links. Group links contribute a null Workcenter to that list.
        var equipmentToAdd = Session.Current.Query.All<Equipment>()
            .Where(x => workcenterIdList.Contains(x.Id))
            .Except(program.LinkedWorkcenters.Select(x => x.Workcenter)).ToArray();

        foreach (var equipment in equipmentToAdd)
        {
            new ControlProgramToWorkcenterLink(program, equipment);
        }
    }

    /// <summary>
    /// The ids are not filtered by availability here. Except skips groups that are already linked,
    /// so repeating the call adds nothing new.
    /// </summary>
    public void LinkToWorkCenterGroups(long controlProgramId, long[] workcenterGroupIdList)
    {
        var program = Session.Current.Query.Single<ReferenceBookOfControlPrograms>(controlProgramId);
        var workcenterGroupToAdd = Session.Current.Query.All<ReferenceBookOfGroupOfWorkingCenters>()
            .Where(x => workcenterGroupIdList.Contains(x.Id))
            .Except(program.LinkedWorkcenters.Select(x => x.Group)).ToArray();

        foreach (var group in workcenterGroupToAdd)
        {
            new ControlProgramToWorkcenterLink(program, group);
        }
    }

    /// <summary>
    /// structureIds holds work center or group ids, not link ids. They are translated into link ids
    /// through a map keyed by each link's target, and the matching links are then removed.
    /// </summary>
    public void RemoveLinksToWorkCenters(long controlProgramId, long[] structureIds)
    {
        var program = Session.Current.Query.Single<ReferenceBookOfControlPrograms>(controlProgramId);
        var links = new Dictionary<long, ControlProgramToWorkcenterLink>();

        foreach (var link in program.LinkedWorkcenters)
        {
            if (link.Workcenter is not null)
            {
                links[link.Workcenter.Id] = link;
            }
            else
            {
                links[link.Group.Id] = link;
            }
        }

        var linkIds = links.Where(p => structureIds.Contains(p.Key)).Select(x => x.Value.Id).ToHashSet();

        Session.Current.Remove(program.LinkedWorkcenters
        .Where(x => linkIds.Contains(x.Id)));
        
    }


    #endregion

    /// <summary>
    /// Creates a new program with a unique copy name, copies its scalar fields, localized texts,
    /// work center links and versions with their links and files, and returns the mapped view
    /// model.
    /// </summary>
    public ControlProgramViewModel CloneControlProgram(long id)
    {
        var program = Session.Current.Query.Single<ReferenceBookOfControlPrograms>(id);
        var oldName = program.Name;
        // Only names that start with the original name, compared without case, are passed to
        // GetCopyName as candidates to avoid.
        var allNames = Session.Current.Query.All<ReferenceBookOfControlPrograms>()
            .Where(x => x.Name.ToLower().StartsWith(oldName.ToLower()))
            .Select(x => x.Name);
        var name = EntityHelper.GetCopyName(oldName, allNames, localizer);


        var newProgram = new ReferenceBookOfControlPrograms
        {
            Channel = program.Channel,
            Department = program.Department,
            Name = name,
            ProcessingType = program.ProcessingType,
            ProgramType = program.ProgramType
        };

        // Comment and Category are read and written inside a LocalizationScope for each culture
        // that the source has a localization record for. The using declaration ends the scope at
        // the end of each iteration.
        foreach (var programLocalization in program.Localizations.Cast<ReferenceBookOfControlProgramsLocalization>())
        {
            using var scope = new LocalizationScope(new CultureInfo(programLocalization.CultureName));

            newProgram.Comment = program.Comment;
            newProgram.Category = program.Category;
        }

        //copy workcenter links
        foreach (var workcenterLink in program.LinkedWorkcenters)
        {
            // A link that has neither a work center nor a group is not copied.
            if (workcenterLink.Workcenter is not null)
            {
                new ControlProgramToWorkcenterLink(newProgram, workcenterLink.Workcenter);
            } else
            {
                if (workcenterLink.Group is not null)
                {
                    new ControlProgramToWorkcenterLink(newProgram, workcenterLink.Group);
                }
            }
        }

        //copy versions with their links
        foreach (var version in program.Versions)
        {
            var versionModel = GetVersionOfControlProgramEdit(version.Id);
            var newVersion = new VersionOfControlProgram(newProgram);

            // This has to happen before SetVersionOfControlProgramEdit, which loads the version by
            // model.Id; with the old id it would rewrite the source version instead of the copy.
            versionModel.Id = newVersion.Id;
            versionModel.IsAccepted = false;
            versionModel.FileName = version.FileName;
            versionModel.FileFormat = version.FileFormat;

            if (version.File is not null)
            {
                // The file is copied into a new File object carrying the source's name and data,
                // and only when the source version has a file.
                newVersion.SetFile(new File(version.File.FileName, version.File.Data));
            }

            // Both link lists are turned into arrays before the save walks them.
            versionModel.LinkedParameterSets = versionModel.LinkedParameterSets.ToArray();

            foreach (var linkedSubprogram in versionModel.LinkedSubprograms)
            {
                linkedSubprogram.LinkedParametersSets = linkedSubprogram.LinkedParametersSets.ToArray();
            }

            // The links are recreated through the same diff as an ordinary edit.
            SetVersionOfControlProgramEdit(versionModel);
        }

        return controlProgramMapper.Map(newProgram);
    }

    /// <summary>
    /// With no ids given, every active version is returned. With ids, a program qualifies when its
    /// distinct (work center, program) pairs, from direct links or from groups the equipment
    /// belongs to, number at least as many as the distinct ids. Example: ids {5, 7}, with a direct
    /// link to 5 and a group containing 7, gives 2 pairs, which is ≥ 2, so the program is included.
    /// A link to 5 alone gives 1 pair, so it is excluded.
    /// </summary>
    public IQueryable<ControlProgramGridRootEntity> GetActiveControlProgramGridQuery(long[] equipmentIdList = null)
    {
        // Removing duplicate ids keeps the count comparison below in step with the number of
        // different work centers requested.
        equipmentIdList = (equipmentIdList ?? []).Distinct().ToArray();
        IQueryable<VersionOfControlProgram> controlProgramsQuery;
        if (equipmentIdList.Length == 0)
        {
            controlProgramsQuery = Session.Current.Query.All<VersionOfControlProgram>().Where(x => x.VersionStatus == Status.Active);
        }
        else
        {
            var workCenterLInkIds = Session.Current.Query.All<Equipment>()
                .Where(x => equipmentIdList.Contains(x.Id))
                .SelectMany(x => x.EquipmentGroups, (x, g) => new { GroupId = g.Id, WorkcenterId = x.Id });

            var links = Session.Current.Query.All<ControlProgramToWorkcenterLink>();

            var fromGroup = workCenterLInkIds
                .Join(links, x => x.GroupId, x => x.Group.Id, (l, g) => new { WorkcenterId = l.WorkcenterId, ControlProgram = g.ControlProgram });

            var fromWorkcenter = Session.Current.Query.All<ControlProgramToWorkcenterLink>()
                .Where(x => equipmentIdList.Contains(x.Workcenter.Id))
                .Select(x => new { WorkcenterId = x.Workcenter.Id, ControlProgram = x.ControlProgram });

            // Union drops a pair found both directly and through a group, so that work center is
            // not counted twice.
            var controlProgramWithWorkcenterLink =
                fromGroup
                .Union(fromWorkcenter)
                .GroupBy(x => x.ControlProgram).Where(x => x.Count() >= equipmentIdList.Length)
                .SelectMany(x => x.Key.Versions)
                .Where(x => x.VersionStatus == Status.Active).Distinct();
            controlProgramsQuery = controlProgramWithWorkcenterLink;
        }

        return controlProgramsQuery.Select(x => new ControlProgramGridRootEntity
        {
            ControlProgram = x.ControlProgram,
            ControlProgramVersion = x
        });
    }

    public IQueryable<ReferenceBookOfControlPrograms> GetControlProgramsByEquipmentsGridQuery(long?[] equipmentIds)
    {
        // Null entries are dropped. A null array, or one holding only nulls, returns every program
        // without filtering.
        var filterIds = equipmentIds != null ? equipmentIds.Where(x => x.HasValue).Select(x => x.Value).ToArray() : null;
        
        var query = Session.Current.Query.All<ReferenceBookOfControlPrograms>();
        if (filterIds != null && filterIds.Length != 0)
        {
            query = query.FilterByEquipmentIds(filterIds);
        }

        return query;
    }

    #region program management methods

    /// <summary>
    /// Returns an empty sequence when the version or its file is missing. Otherwise it decodes the
    /// stored bytes according to the version's file format and parses the text, passing
    /// skipValidation through.
    /// </summary>
    public IEnumerable<MetatagModel> GetMetatags(long versionId, bool skipValidation)
    {
        if (!TryGetProgram(versionId, out var file))
        {
            return Array.Empty<MetatagModel>();
        }

        var programText = DorsanexFileManager.GetHumanReadableText(file.ProgramData, file.FileFormat);
        var parser = new MetatagParser(Array.Empty<string>());
        return parser.ParseMetatags(programText, skipValidation);
    }

    /// <summary>
    /// On false, file is null. The name and format come from the version, and the bytes from its
    /// attached File.
    /// </summary>
    public bool TryGetProgram(long versionId, out FileModel file)
    {
        file = null;

        var version = Session.Current.Query.SingleOrDefault<VersionOfControlProgram>(versionId);
        if (version is null || version.File is null)
        {
            return false;
        }

        file = new FileModel(version.FileName, version.FileFormat, version.File.Data);
        return true;
    }

    /// <summary>
    /// Returns null, not an empty string, when there is no version or no file.
    /// </summary>
    public string GetProgramText(long versionId)
    {
        if (!TryGetProgram(versionId, out var file))
        {
            return null;
        }

        return DorsanexFileManager.GetHumanReadableText(file.ProgramData, file.FileFormat);
    }

    /// <summary>
    /// The text is encoded with the version's stored FileFormat and stamped with the current time,
    /// then handed to the FileModel overload.
    /// </summary>
    public void UploadProgram(long versionId, string programText)
    {
        var version = GetVersionEntity(versionId);
        var programData = DorsanexFileManager.GetBinaryData(programText, version.FileFormat);
        var file = new FileModel(version.FileName, programData)
        {
            LastModified = DateTimeOffset.Now
        };

        UploadProgram(versionId, file);
    }

    /// <summary>
    /// The version's FileName is filled only when it is empty; an existing name is kept even though
    /// the new File entity takes the uploaded file's name. The modification date is copied from the
    /// model.
    /// </summary>
    public void UploadProgram(long versionId, FileModel file)
    {
        var version = GetVersionEntity(versionId);
        if (string.IsNullOrEmpty(version.FileName))
        {
            version.FileName = file.FileName;
        }

        version.SetFile(new File(file.FileName, file.ProgramData));
        version.FileModificationDate = file.LastModified;
    }

    /// <summary>
    /// Removes the attached file if there is one and clears the modification date either way;
    /// FileName and FileFormat stay on the version.
    /// </summary>
    public void RemoveProgram(long versionId)
    {
        var version = GetVersionEntity(versionId);
        version.File?.Remove();
        version.FileModificationDate = null;
    }

    #endregion
}
