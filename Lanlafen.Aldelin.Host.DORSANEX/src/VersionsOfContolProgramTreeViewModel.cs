/*
 * Builds the control program version tree for a reference book, with one child per version in
 * ascending number order. Each child is labelled with the period in which it was active, read from
 * its VersionStatus history. Each child also carries the parameter sets linked to it directly or
 * through its subprograms. Non-active versions are drawn gray instead of the base OrangeRed.
 */
using System.Linq.Expressions;
using Lanlafen.Orm;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class VersionsOfContolProgramTreeViewModel : VersionsBaseTreeViewModel
{
    private readonly ILocalizationService<LocalizationResources> localizer;

    public VersionsOfContolProgramTreeViewModel(ReferenceBookOfControlPrograms referenceBookOfControlPrograms, ILocalizationService<LocalizationResources> localizer) : base(referenceBookOfControlPrograms.Id, referenceBookOfControlPrograms.Name, VersionsType.Main)
    {
        // Select is deferred, so CreateChild runs only when Items is enumerated, and again on
        // every enumeration. This is why localizer can be assigned after this line. Materialising
        // the children here would call CreateChild while localizer is still null.
        Items = referenceBookOfControlPrograms.Versions.OrderBy(v => v.VersionNumber)
            .ToList()
            .Select(CreateChild);
        this.localizer = localizer;
    }

    VersionsOfContolProgramTreeViewModel() { }

    private VersionsBaseTreeViewModel CreateChild(VersionOfControlProgram version)
    {
        // Loads this version's VersionStatus history entries, sorted newest first.
        var allHistory = Query.All<HistoryItem>().Where(rec => rec.Owner.Id == version.Id && rec.FieldName == "VersionStatus")
                    .OrderByDescending(x => x.TimeStamp)
                    .ToList();
        // Because the list is newest first, this finds the most recent switch to Active.
        var first = allHistory.FirstOrDefault(rec => (Status)rec.GetValue() == Status.Active)?.TimeStamp;
        var tokens = Enumerable.Empty<string>();
        if (first is not null)
        {
            // First NotActive entry found after that Active switch; since the list is newest first,
            // this is the most recent NotActive after it.
            var last = allHistory.FirstOrDefault(rec => (Status)rec.GetValue() == Status.NotActive && rec.TimeStamp > first)?.TimeStamp;
            // Repeat with count 1 makes a one-element token list. It holds a from–to period when a
            // later NotActive entry exists, otherwise an open period from the Active time.
            tokens = Enumerable.Repeat(
                last is not null ? localizer.Translate("periodFromToFormat", first, last) :
                                    localizer.Translate("openedPeriod", first),
                1);
        }
        var model = CreateChild(tokens, version);
        // Direct links give ControlProgramVersionLinkId and the set name. Subprogram links give
        // SubprogramLinkId and "set / subprogram", such as "Cut / Drill". The combined list is
        // sorted by DisplayName when it is enumerated.
        model.ParameterSets = version.LinkedParameterSets.Select(
            x => new ParameterSetTreeViewModel
            {
                Id = x.ParametersSet.Id,
                Name = x.ParametersSet.Name,
                DisplayName = x.ParametersSet.Name,
                ControlProgramVersionLinkId = x.Id
            })
            .ToArray()
            .Concat(version.LinkedSubprograms.ToArray()
                .SelectMany(x => x.ParametersSetLinks.Select(link => new ParameterSetTreeViewModel
                {
                    Id = link.ParametersSet.Id,
                    Name = link.ParametersSet.Name,
                    DisplayName = string.Format("{0} / {1}", link.ParametersSet.Name, x.Subprogram.Name),
                    SubprogramLinkId = link.Id
                })))
            .OrderBy(x => x.DisplayName);
        return model;
    }

    protected override string InactiveColor => "Gray";
}
