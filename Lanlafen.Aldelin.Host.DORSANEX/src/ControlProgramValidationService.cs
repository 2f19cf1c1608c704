/*
 * Validates a control program on a work center and produces one result per version. For each
 * version it finds the parameter sets through ORM queries and passes each set to
 * ParameterSetValidationService. When subprogram names are given, sets come from subprogram links
 * matched by the most specific path suffix; otherwise they come from links on the version itself.
 * Caller-supplied predefined sets are matched to the found sets by name, and their values are
 * passed along with each set. The per-set results are then folded into one verdict and message by
 * ValidationHelper.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис для валидации данных УП.
/// </summary>
/// <param name="parameterSetValidationService"></param>
/// <param name="localizer"></param>
public class ControlProgramValidationService(
    ParameterSetValidationService parameterSetValidationService,
    ILocalizationService<LocalizationResources> localizer)
{
    /// <summary>
    /// Проверить УП и ее подпрограммы на рабочем центре.
    /// </summary>
    /// <param name="workCenterId">Id рабочего центра.</param>
    /// <param name="programName">Название УП.</param>
    /// <param name="versions">Доступные версии УП. В общем случае - 1.</param>
    /// <param name="subprograms">Подпрограммы УП.</param>
    /// <param name="validationParameterSetModels">Заранее определенные наборы параметров.</param>
    /// <param name="cancellationToken">Токен отменя.</param>
    /// <returns>Результаты валидации по каждой версии УП и по каждому набору параметров.</returns>
    internal ControlProgramValidationResult[] Validate(
        long? workCenterId,
        string programName,
        IdNameModel[] versions,
        string[] subprograms,
        CancellationToken cancellationToken,
        ValidationParameterSetModel[] validationParameterSetModels = null)
    {
        // Each version maps to exactly one result. DefaultIfEmpty turns an empty versions array
        // into a single Unknown result with UnableToFindActiveControlProgram, so the returned
        // array is never empty.
        return versions.Select(
                version => ValidateVersion(
                    workCenterId,
                    programName,
                    version,
                    subprograms,
                    cancellationToken,
                    validationParameterSetModels))
            .DefaultIfEmpty(new ControlProgramValidationResult
            {
                ControlProgram = programName,
                Subprograms = subprograms,
                ParameterSetValidationResults = [],
                Result = ValidationResult.Unknown,
                ResultType = ValidationResultType.UnableToFindActiveControlProgram,
                Description = localizer.Translate("unableToFindCurrentControlProgramForWorkcenter")
            })
            .ToArray();
    }

    /// <summary>
    /// Валидация версии УП и ее подпрограмм.
    /// </summary>
    /// <param name="workCenterId">Id рабочего центра.</param>
    /// <param name="programName">Название УП.</param>
    /// <param name="version">Версия УП.</param>
    /// <param name="subprograms">Подпрограммы УП.</param>
    /// <param name="validationParameterSetModels">Заранее определенные наборы параметров.</param>
    /// <param name="cancellationToken">Токен отменя.</param>
    /// <returns>Результаты валидации данной версии УП.</returns>
    private ControlProgramValidationResult ValidateVersion(
        long? workCenterId,
        string programName,
        IdNameModel version,
        string[] subprograms,
        CancellationToken cancellationToken,
        ValidationParameterSetModel[] validationParameterSetModels = null)
    {
        // Joins program and version for display, e.g. "P1" and version "2" give "P1, version 2";
        // both result shapes below use it.
        var controlProgramName = $"{programName}, version {version.Name}";
        var parameterSets = GetParameterSets(workCenterId, version.Id, subprograms);
        // With no sets there is nothing to validate, so the result is Unknown with
        // ParameterSetNotConfigured rather than a combined verdict.
        if (parameterSets.Length == 0)
        {
            var subprogramsNames = string.Join(", ", subprograms);
            // Names the subprograms when any were requested, since sets were then searched only
            // through subprogram links; otherwise it names the version.
            var description = subprograms.Length != 0
                ? localizer.Translate("missingParametersSetsForSubprograms0", subprogramsNames)
                : localizer.Translate("missingParametersSetsForVersionOfControlProgram0", controlProgramName);

            return new ControlProgramValidationResult
            {
                ControlProgram = controlProgramName,
                Subprograms = subprograms,
                ParameterSetValidationResults = [],
                Result = ValidationResult.Unknown,
                ResultType = ValidationResultType.ParameterSetNotConfigured,
                Description = description
            };
        }

        var parameterSetValidationResults = parameterSets
            .Select(
                parameterSet =>
                {
                    // Predefined sets are matched to the found set by exact name, and the first
                    // match wins on duplicates. With no predefined list or no match, null
                    // parameter values are passed on.
                    var validationParameterSetModel = validationParameterSetModels
                        ?.FirstOrDefault(model => model.Name == parameterSet.Name);

                    var parameterValues = validationParameterSetModel
                        ?.Parameters
                        .Select(
                            model =>
                                new ParameterValue
                                {
                                    Name = model.Name,
                                    Value = model.Value
                                })
                        .ToArray();

                    return parameterSetValidationService.Validate(
                        parameterSet.Id,
                        parameterSet.Context,
                        cancellationToken,
                        parameterValues);
                })
            .ToArray();

        // The overall verdict and message depend only on the per-set results gathered above;
        // ResultType is Normal whenever at least one set was found.
        var resultingValidationResult = ValidationHelper.GetValidationResult(parameterSetValidationResults);
        var resultingValidationResultMessage = ValidationHelper.GetCommonValidationResultMessage(resultingValidationResult, localizer);

        return new ControlProgramValidationResult
        {
            ControlProgram = controlProgramName,
            Subprograms = subprograms,
            ParameterSetValidationResults = parameterSetValidationResults,
            Result = resultingValidationResult,
            ResultType = ValidationResultType.Normal,
            Description = resultingValidationResultMessage
        };
    }

    /// <summary>
    /// Finds the parameter sets to validate for one version, each paired with a context recording
    /// which link produced it and the work center.
    /// </summary>
    private static (long Id, string Name, ParameterSetContext Context)[] GetParameterSets(
        long? workCenterId,
        long versionId,
        string[] subprograms)
    {
        // Merges the results of all subprograms and removes duplicates by subprogram link id,
        // keeping the first. A link reached through two requested names is therefore validated
        // only once.
        if (subprograms.Length != 0)
        {
            return subprograms
                .SelectMany(subprogram =>
                    GetParameterSetsForSubprogram(workCenterId, versionId, subprogram))
                .GroupBy(parameterSet => parameterSet.Context.SubprogramLinkId)
                .Select(group => group.First())
                .ToArray();
        }

        // Without subprograms, every set linked directly to the version is used, and its context
        // carries the version link id instead; the tuples and contexts are built in memory after
        // AsEnumerable.
        return Query.All<VersionOfControlProgramToParametersSetLink>()
            .Where(link => link.VersionOfControlProgram.Id == versionId)
            .Select(link => new { ParameterSet = link.ParametersSet, LinkId = link.Id })
            .AsEnumerable()
            .Select(
                item =>
                    (
                        Id: item.ParameterSet.Id,
                        Name: item.ParameterSet.Name,
                        Context: new ParameterSetContext
                        {
                            ControlProgramVersionLinkId = item.LinkId,
                            WorkCenterId = workCenterId
                        }
                    ))
            .ToArray();
    }

    /// <summary>
    /// Returns the parameter sets linked, within this version, to the subprogram whose name is the
    /// most specific path match for the requested name.
    /// </summary>
    private static (long Id, string Name, ParameterSetContext Context)[] GetParameterSetsForSubprogram(
        long? workCenterId,
        long versionId,
        string subprogram)
    {
        // A null name becomes empty, which yields no search names and therefore no links.
        var searchNames = GetRankedSearchNames(subprogram ?? string.Empty);

        var links = Query.All<SubprogramToParametersSetLink>()
            .Where(
                link =>
                    link.SubprogramLink.VersionOfControlProgram.Id == versionId &&
                    searchNames.Contains(link.SubprogramLink.Subprogram.Name))
            .Select(
                link =>
                    new
                    {
                        ParameterSet = link.ParametersSet,
                        LinkId = link.Id,
                        SubprogramName = link.SubprogramLink.Subprogram.Name
                    })
            .ToArray();

        if (links.Length == 0)
        {
            return [];
        }

        // Rank is the position in the search names, which are ordered longest first, so the
        // lowest-ranked group holds the closest match. For example, with links on both "a/b/c" and
        // "b/c", only the "a/b/c" links are kept. Names with no exact entry get rank -1 and are
        // dropped.
        var rankGroup = links
            .Select(
                link =>
                    new
                    {
                        link.ParameterSet,
                        link.LinkId,
                        Rank = Array.IndexOf(searchNames, link.SubprogramName)
                    })
            .Where(link => link.Rank >= 0)
            .GroupBy(link => link.Rank)
            .OrderBy(group => group.Key)
            .FirstOrDefault();

        // Null here only when the rank filter has dropped every fetched link.
        if (rankGroup == null)
        {
            return [];
        }

        return rankGroup
            .Select(
                link =>
                    (
                        Id: link.ParameterSet.Id,
                        Name: link.ParameterSet.Name,
                        Context: new ParameterSetContext
                        {
                            SubprogramLinkId = link.LinkId,
                            WorkCenterId = workCenterId
                        }
                    ))
            .ToArray();
    }

    /// <summary>
    /// Builds candidate names from every path suffix, longest first; e.g. "/a/b/c" splits into a, b
    /// and c and gives "a/b/c", "b/c" and "c", then the original with its leading slash is put
    /// first. Empty segments are skipped, so "a//b" gives "a/b" and "b".
    /// </summary>
    private static string[] GetRankedSearchNames(string name)
    {
        var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
        var searchNames = parts
            .Select((_, index) => string.Join("/", parts.Skip(index)))
            .ToArray();

        return name.StartsWith("/")
            ? searchNames.Prepend(name).ToArray()
            : searchNames;
    }
}
