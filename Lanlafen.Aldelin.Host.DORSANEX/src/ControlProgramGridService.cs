/*
 * Produces grid rows of control programs for the requested equipment, each marked with whether it
 * has an active version and whether that version is accepted. The program query is left-joined to
 * active versions, then paged and shaped by GridRequestProcessor. Each row is turned into a model
 * that also carries linked work centers and extra-field values. A rename function maps grid field
 * names onto the property paths of the joined row.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramGridService: IControlProgramGridService
{
    private const string DotSeparator = ".";
    private const string CpPrefix = "ControlProgram";
    
    private readonly IControlProgramService programService;
    private readonly IExtraFieldsService extraFieldsService;

    public ControlProgramGridService(IControlProgramService programService, IExtraFieldsService extraFieldsService)
    {
        this.programService = programService;
        this.extraFieldsService = extraFieldsService;
    }

    public GridRequestResult<ControlProgramsGridModel> GetControlProgramData(GridRequestOptionsWithEquipmentIds gridOptions)
    {
        // A null gridOptions passes null equipment ids on to the program service.
        var controlPrograms = programService.GetControlProgramsByEquipmentsGridQuery(gridOptions?.EquipmentIds);
        var activeVersions = Query.All<VersionOfControlProgram>().Where(version => version.VersionStatus == Status.Active);

        // Because this is a left join, programs without an active version still appear: Deployed
        // and Active are false, and the file name and date are null. Active also requires the
        // active version to be accepted.
        var query = controlPrograms.LeftJoin(
            activeVersions,
            controlProgram => controlProgram,
            version => version.ControlProgram,
            (controlProgram, version) =>
                new
                {
                    ControlProgram = controlProgram,
                    Active = version != null && version.IsAccepted,
                    Deployed = version != null,
                    ProgramFileName = version != null ? version.FileName : null,
                    FileModificationDate = version != null ? version.FileModificationDate : null,
                });

// Extra-field definitions are read once here and reused for every row in the projection below.
var extraFields = extraFieldsService
    .GetByOwnerFromDomain(ExtraFieldOwnerType.ControlProgram)
    .ToArray();

return GridRequestProcessor.ToGridRequestResult(
    query,
    gridOptions,
    controlProgramInfo =>
    {
        var controlProgram = controlProgramInfo.ControlProgram;
        var controlProgramModel = new ControlProgramsGridModel(controlProgram)
        {
            Active = controlProgramInfo.Active,
            Deployed = controlProgramInfo.Deployed,
            ProgramFileName = controlProgramInfo.ProgramFileName,
            WorkCenters = [.. controlProgram
                .LinkedWorkcenters
                .Select(programService.MapWorkCenterLinkToWorkCenterDto)],
            FileModificationDate = controlProgramInfo.FileModificationDate,
        };

        // Each extra field's value is stored on the model under the field's name through the
        // model's indexer.
        foreach (var extraField in extraFields)
            controlProgramModel[extraField.Item1.Name] = extraFieldsService
                .GetExtraFieldValue(controlProgram, extraField.Item1);

        return controlProgramModel;
    },
    ControlProgramAndVersionRename);
    }

    /// <summary>
    /// Joined-row columns only need their first letter raised, for example "active" becomes
    /// "Active". Any other name is a path on the program: each dot-separated segment is capitalised
    /// and ControlProgram is put in front, so "workCenter.name" becomes
    /// "ControlProgram.WorkCenter.Name".
    /// </summary>
    private static string ControlProgramAndVersionRename(string fieldName)
    {
        switch (fieldName)
        {
            case "active":
            case "deployed":
            case "programFileName":
            case "fileModificationDate":
                return char.ToUpperInvariant(fieldName[0]) + fieldName[1..];
        }

        var nodes = fieldName.Split(DotSeparator);
        var nodesWithUcFirst = string.Join(
            DotSeparator,
            nodes.Select(node => char.ToUpperInvariant(node[0]) + node[1..]));

        var fullPath = $"{CpPrefix}{DotSeparator}{nodesWithUcFirst}";
        return fullPath;
    }
}
