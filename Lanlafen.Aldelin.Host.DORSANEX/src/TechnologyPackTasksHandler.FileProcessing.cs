/*
 * Imports technologies from an XML pack file. It parses each Technology element, with its stages,
 * operations, equipments, media files and components, into XmlTechnology objects keyed by name and
 * external identifier. It loads the matching database rows in one joined query and works out, per
 * technology, which parts differ from the file, and logs these results. It then hands each
 * technology to ProcessCollection, which converts and imports it inside a technologyService
 * transaction. It also passes a callback that attaches the default cost calculations.
 */
using System.Collections.Concurrent;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System.Xml;
using DORSANEX.Core;
using System.Xml.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class TechnologyPackTasksHandler
    (ILoggerFactory loggerFactory,
    ITechnologyService technologyService,
    IStringLocalizer<DORSANEXResource> localizer) : XmlTaskHandlerBase(loggerFactory, localizer) {

    /// <summary>
    /// Runs as the whole pipeline in one call: parse, then compare, then import. Parsing is
    /// finished before any database work starts, so a malformed file stops the run before anything
    /// is read or written. outFileName is not read here.
    /// </summary>
    protected override void ProcessFile(TaskProgress? progress, string inFileName, string? outFileName) {
        // The logger category is the runtime type, so a subclass logs under its own name.
        var logger = loggerFactory.CreateLogger(this.GetType());
        logger.LogInformation($"Starting processing technologies from file `{inFileName}`");

        // The using declaration keeps the stream open until the method returns, not just until
        // Load finishes.
        using var fs = System.IO.File.OpenRead(inFileName);

        var xml = new XmlDocument();
        // XmlDocument.Load reads the whole file into memory, so every later SelectNodes call works
        // on the in-memory tree.
        xml.Load(fs);

        logger.LogDebug($"File successfully loaded");

        // An empty document has a null DocumentElement, so it goes through NotNull first. The root
        // is then validated to require at least a Technology child, reported under the
        // PackRootElementMissing key.
        XmlElement technologyPackRoot = NotNull(xml.DocumentElement, nameof(xml.DocumentElement))
                                        .ValidateRequiredElements(localizer, DORSANEXResourceKeysEnum.PackRootElementMissing,
                                            nameof(Technology));

        logger.LogInformation("Parsing file data from xml");

        // Each direct Technology child becomes one XmlTechnology. WithProgressEnumerable wraps the
        // node list so progress can follow the outer loop. The final ToDictionary runs the whole
        // lazy chain, so every validation below runs here.
        var technologyList = technologyPackRoot.SelectNodes(nameof(Technology))
            .WithProgressEnumerable(progress)
            .Cast<XmlElement>()
            .Select(technologyElement => {
                // Name and Stages are the required children of a Technology. The second call lists
                // the attribute names a Technology may carry, and the validated element is kept
                // for the attribute reads when the result is built.
                var technology = technologyElement.ValidateRequiredElements(localizer,
                        key: DORSANEXResourceKeysEnum.ElementIsMissingInElement, nameof(Technology),
                        nameof(TechnologyImportData.Name), nameof(TechnologyImportData.Stages))
                    .ValidateElements(
                        name: nameof(TechnologyImportData), localizer,
                        new[] {
                            nameof(TechnologyImportData.Name),
                            nameof(TechnologyImportData.Description),
                            nameof(TechnologyImportData.EnableFlow),
                            nameof(TechnologyImportData.CloningType),
                            nameof(TechnologyImportData.ExternalIdentifier)
                        });
                // Enumerable.Single throws when a Technology has no Stages element or more than
                // one, so exactly one is allowed. The chain is lazy and is only run by the Stages
                // ToList when the XmlTechnology is built.
                var technologyStages = technologyElement
                    .SelectNodes(nameof(TechnologyImportData.Stages)).Cast<XmlElement>().Single()
                    .SelectNodes(nameof(Stage)).WithProgress(progress).Cast<XmlElement>()
                    .Select(stageElement =>
                        stageElement.ValidateRequiredElements(localizer,
                                DORSANEXResourceKeysEnum.ElementIsMissingInElement, nameof(Stage),
                                nameof(TechnologyStageImportData.Order))
                            .ValidateElements(
                                name: nameof(TechnologyStageImportData), localizer,
                                nameof(TechnologyStageImportData.Order),
                                nameof(TechnologyStageImportData.Name),
                                nameof(TechnologyStageImportData.Description),
                                nameof(TechnologyStageImportData.DurationHoursPart),
                                nameof(TechnologyStageImportData.DurationMinutesPart),
                                nameof(TechnologyStageImportData.Mode),
                                nameof(TechnologyStageImportData.IsSplitAllowed))
                    ).Select(stageElement => new XmlTechnologyStage {
                        Data = new TechnologyStageImportData(
                            Order: stageElement.FindAttribute(localizer, nameof(TechnologyStageImportData.Order),
                                Array.Empty<string>()) ?? "",
                            Name: stageElement.FindAttribute(localizer, nameof(TechnologyStageImportData.Name),
                                Array.Empty<string>()) ?? "",
                            Description: stageElement.FindAttribute(localizer,
                                nameof(TechnologyStageImportData.Description), Array.Empty<string>()),
                            MediaFiles: default(TechnologyStageImportData.MediaFilesDto),
                            DurationHoursPart: stageElement.FindAttribute(localizer,
                                nameof(TechnologyStageImportData.DurationHoursPart), Array.Empty<string>())!,
                            DurationMinutesPart: stageElement.FindAttribute(localizer,
                                nameof(TechnologyStageImportData.DurationMinutesPart), Array.Empty<string>())!,
                            Mode: stageElement.FindAttribute(localizer, nameof(TechnologyStageImportData.Mode),
                                Array.Empty<string>()) ?? "",
                            Operations: default(TechnologyStageImportData.OperationDto[]),
                            Components: default(string[]),
                            IsSplitAllowed: stageElement.FindAttribute(localizer,
                                nameof(TechnologyStageImportData.IsSplitAllowed),
                                Array.Empty<string>())),
                        MediaFiles = stageElement
                            .SelectNodes(nameof(TechnologyStageImportData.MediaFiles))
                            .Cast<XmlElement>()
                            .SelectMany(imgsElement =>
                                imgsElement.RequireElements(localizer,
                                    DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                    nameof(TechnologyStageImportData.MediaFiles), nameof(String))
                                    .SelectNodes(nameof(String)).Cast<XmlElement>()
                                    .Select(img => img.NormalizeWithoutValue())
                            )
                            .ToList(),
                        Operations = stageElement.SelectNodes(nameof(TechnologyStageImportData.Operations))
                            .WithProgress(progress)
                            .Cast<XmlElement>()
                            .SelectMany(operationsElement =>
                                operationsElement.RequireElements(localizer, DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                    nameof(TechnologyStageImportData.Operations), nameof(Operation))
                                    .SelectNodes(nameof(Operation))
                                    .Cast<XmlElement>()
                                    .Select(operationElement =>
                                        operationElement.ValidateRequiredElements(localizer,
                                            DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                            nameof(Operation), nameof(TechnologyOperationImportData.Order))
                                            .ValidateElements(name: nameof(TechnologyOperationImportData), localizer,
                                                nameof(TechnologyOperationImportData.MediaFiles),
                                                nameof(TechnologyOperationImportData.Order),
                                                nameof(TechnologyOperationImportData.Name),
                                                nameof(TechnologyOperationImportData.Description),
                                                nameof(TechnologyOperationImportData.DurationHoursPart),
                                                nameof(TechnologyOperationImportData.DurationMinutesPart),
                                                nameof(TechnologyOperationImportData.Mode),
                                                nameof(TechnologyOperationImportData.IsSplitAllowed),
                                                nameof(TechnologyOperationImportData.Equipments))
                                            .SelectNodes(nameof(TechnologyOperationImportData.Equipments))
                                            .Cast<XmlElement>()
                                            .SelectMany(eqsElement =>
                                                eqsElement.RequireElements(localizer,
                                                        DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                                        nameof(TechnologyOperationImportData.Equipments),
                                                        nameof(Equipment))
                                                    .SelectNodes(nameof(Equipment))
                                                    .Cast<XmlElement>()
                                                    .Select(equipmentElement =>
                                                        equipmentElement.ValidateRequiredElements(localizer,
                                                            DORSANEXResourceKeysEnum.ElementIsMissingInElement, nameof(Equipment), Equipment.NameElement)
                                                            .ValidateElements(name: nameof(TechnologyOperationImportData), localizer,
                                                                Equipment.NameElement,
                                                                Equipment.GroupNameElement))
                                            )
                                            .ToList()
                                            .Map(equipments => operationElement
                                                .To(img => new XmlTechnologyOperation {
                                                    Data = new TechnologyOperationImportData(
                                                        Order: img.FindAttribute(localizer,
                                                            nameof(TechnologyOperationImportData.Order),
                                                            Array.Empty<string>()) ?? "",
                                                        Name: img.FindAttribute(localizer,
                                                            nameof(TechnologyOperationImportData.Name),
                                                            Array.Empty<string>()) ?? "",
                                                        Description: img.FindAttribute(localizer,
                                                            nameof(TechnologyOperationImportData.Description),
                                                            Array.Empty<string>()),
                                                        MediaFiles: default(TechnologyOperationImportData.MediaFilesDto),
                                                        DurationHoursPart: img.FindAttribute(localizer,
                                                                nameof(TechnologyOperationImportData.DurationHoursPart),
                                                                Array.Empty<string>()) ??
                                                            img.ValidationError(localizer,
                                                                nameof(TechnologyOperationImportData.DurationHoursPart),
                                                                nameof(TechnologyOperationImportData), nameof(Stage)),
                                                        DurationMinutesPart: img.FindAttribute(localizer,
                                                                nameof(TechnologyOperationImportData.DurationMinutesPart),
                                                                Array.Empty<string>()) ??
                                                            img.ValidationError(localizer,
                                                                nameof(TechnologyOperationImportData.DurationMinutesPart),
                                                                nameof(TechnologyOperationImportData), nameof(Stage)),
                                                        Mode: img.FindAttribute(localizer,
                                                            nameof(TechnologyOperationImportData.Mode),
                                                            Array.Empty<string>()) ?? "",
                                                        IsSplitAllowed: img.FindAttribute(localizer,
                                                            nameof(TechnologyOperationImportData.IsSplitAllowed),
                                                            Array.Empty<string>()),
                                                        Equipments: default(TechnologyOperationImportData.EquipmentDto[])),
                                                    Equipments = equipments,
                                                    MediaFiles = operationElement
                                                        .SelectNodes(nameof(TechnologyOperationImportData.MediaFiles))
                                                        .Cast<XmlElement>()
                                                        .SelectMany(imgsElement =>
                                                            imgsElement.RequireElements(localizer,
                                                                DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                                                nameof(TechnologyOperationImportData.MediaFiles),
                                                                nameof(TechnologyOperationImportData.MediaFilesDto.File))
                                                                .SelectNodes(nameof(TechnologyOperationImportData.MediaFilesDto.File)).Cast<XmlElement>()
                                                                .Select(img => img.NormalizeWithoutValue())
                                                        )
                                                        .ToList(),
                                                    Components = operationElement
                                                        .SelectNodes(nameof(TechnologyOperationImportData.Components))
                                                        .Cast<XmlElement>()
                                                        .SelectMany(imgsElement =>
                                                            imgsElement.RequireElements(localizer,
                                                                DORSANEXResourceKeysEnum.ElementIsMissingInElement,
                                                                nameof(TechnologyOperationImportData.Components),
                                                                nameof(TechnologyOperationImportData.ComponentDto))
                                                                .SelectNodes(nameof(TechnologyOperationImportData.ComponentDto))
                                                                .Cast<XmlElement>()
                                                                .Select(img => img.NormalizeWithoutValue())
                                                        )
                                                        .ToList()
                                                }))))
                        }
                    );
                // Data.Stages is given a one-slot array here. The processing lambda later replaces
                // it with the converted stages. The null-forgiving operators on Name and
                // CloningType do not check anything at runtime, so a missing attribute leaves a
                // null in the record.
                return new XmlTechnology {
                    Data = new TechnologyImportData(
                        Name: technology.FindAttribute(localizer, nameof(TechnologyImportData.Name),
                            Array.Empty<string>())!,
                        Description: technology.FindAttribute(localizer, nameof(TechnologyImportData.Description),
                            Array.Empty<string>()),
                        EnableFlow: technology.FindAttribute(localizer, nameof(TechnologyImportData.EnableFlow),
                            Array.Empty<string>()),
                        CloningType: technology.FindAttribute(localizer, nameof(TechnologyImportData.CloningType),
                            Array.Empty<string>())!,
                        Stages: new TechnologyImportData.StageDto[1],
                        ExternalIdentifier: technology.FindAttribute(localizer,
                            nameof(TechnologyImportData.ExternalIdentifier),
                            Array.Empty<string>())
                    ),
                    Stages = technologyStages.ToList()
                };
            }).ToDictionary(xt => (xt.Data!.Name, xt.Data.ExternalIdentifier));

        logger.LogInformation("Comparing file data with existing technologies");

        // Only names are used in the database filter. Rows with a matching name but a different
        // ExternalIdentifier are still loaded, and are dropped later when keys are matched against
        // the file's (Name, ExternalIdentifier) tuples. Distinct stops a name shared by several
        // keys from being sent twice.
        var technologyNames = technologyList.Keys.Select(k => k.Name).Distinct().ToArray();
        // Every from clause ending in DefaultIfEmpty is a left join. A technology with no
        // versions, stages or operations still yields a row, with nulls in the missing columns.
        // The joins multiply, so one stage with 2 equipments, 3 operations and 2 media files gives
        // 12 or more rows. That is why every section below groups and de-duplicates. ToArray runs
        // the query while the service context is still active.
        var existingRows = technologyService.Execute(context => (
            from t in Query.All<Technology>()
            where technologyNames.Contains(t.Name)
            from tv in Query.All<TechnologyVersion>().Where(v => v.Technology == t).DefaultIfEmpty()
            from ts in Query.All<TechnologyStage>().Where(s => s.TechnologyVersion == tv).DefaultIfEmpty()
            from te in Query.All<TechnologyStageEquipment>().Where(e => e.TechnologyStage == ts).DefaultIfEmpty()
            from op in Query.All<TechnologyOperation>().Where(o => o.TechnologyStage == ts).DefaultIfEmpty()
            from tsMedia in Query.All<MediaFile>().Where(m => m.Storage == ts.Storage).DefaultIfEmpty()
            from opMedia in Query.All<MediaFile>().Where(m => m.Storage == op.Storage).DefaultIfEmpty()
            from op_cc in Query.All<TechnologyComponent>().Where(c => c.TechnologyOperation == op).DefaultIfEmpty()
            select new {
                // te_eq and te_gr hold the equipment name and the equipment group name. The
                // stage-equipment comparison uses the group name when the equipment name is null.
                t,
                tv,
                ts,
                te,
                op,
                tsMedia,
                opMedia,
                te_eq = te.Equipment.Name,
                te_gr = te.EquipmentGroup.Name,
                op_cc,
                op_cc_name = op_cc.Component.Name
            }).ToArray());

        // Technologies
        var technologyChanges = existingRows
            .GroupBy(vi => (vi.t.Name, vi.t.ExternalIdentifier), vi => vi.t.Description ?? "")
            .ToDictionary(group => group.Key, group => group.ToArray())
            .Where(pair => technologyList.ContainsKey(pair.Key))
            .ToDictionary(pair => pair.Key,
                pair => pair.Value.Any(description => description != (technologyList[pair.Key].Data!.Description ?? "")));
        // A technology counts as having a changed description when any loaded row's description
        // differs from the file's. Null on either side is treated as "", so a null in the database
        // and a missing attribute in the file match. Keys not present in the file are dropped
        // before the flag is computed.
        logger.LogInformation($"Existing technologies found: {technologyChanges.Count}, with changed description: {technologyChanges.Count(v => v.Value)}");
        // The key tuples are printed through their ToString form, for example (Drilling, EXT1),
        // and joined with "; ".
        logger.LogDebug($"Technologies with unchanged description [{String.Join("; ", technologyChanges.Where(v => !v.Value).Select(v => v.Key))}]");

        // Stages
        var existingStages = existingRows
            .Where(vi => vi.ts != null)
            .GroupBy(vi => (vi.t.Name, vi.t.ExternalIdentifier))
            .ToDictionary(gr => gr.Key,
                gr => gr.GroupBy(t => t.ts).Select(gi => gi.Key).OrderBy(s => s.Order).ToDictionary(s => s.Order, s => s));
        // A technology's stages count as changed in three cases: it has no stored stages, the
        // stage count differs, or any file stage Order is absent from the stored orders. For
        // example, stored orders {1, 2} against file orders {1, 3} give equal counts, but 3 is
        // missing, so the flag is true. Unlike the description check, this covers every technology
        // in the file, including new ones.
        var stageChanges = technologyList
            .ToDictionary(xt => xt.Key, xt => !existingStages.TryGetValue(xt.Key, out var stages)
                || stages.Count != xt.Value.Stages.Count()
                || xt.Value.Stages.Any(st => !stages.ContainsKey(st.Order)));
        logger.LogDebug($"Technologies with unchanged stages [{String.Join("; ", stageChanges.Where(op => !op.Value).Select(op => op.Key))}]");

        // Stage equipments
        var existingEquipments = existingRows
            .Where(vi => vi.ts != null && vi.te != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(r => (r.te_eq ?? r.te_gr).Trim()).ToArray());
        // File equipment names are grouped per (technology, stage Order) and trimmed. Each group
        // is compared as a set against the trimmed stored names, so order and duplicates are
        // ignored: stored {A, B} against file {B, A, A} is unchanged. The per-stage flags are then
        // ORed into one flag per technology. Stages with no equipments in the file produce no
        // entry and so never count as changed.
        var equipmentChanges = technologyList
            .SelectMany(xt => xt.Value.Stages.SelectMany(ss => ss.Equipments.Select(eq => new {
                TechnologyKey = xt.Key, Stage = ss.Order, eqName = eq.Name
            })))
            .GroupBy(ss => new { ss.TechnologyKey, ss.Stage }, ss => ss.eqName.Trim())
            .ToDictionary(gr => gr.Key, ss => ss.ToArray())
            .ToDictionary(gr => gr.Key, gr => !existingEquipments.TryGetValue(gr.Key, out var names)
                || !names.ToHashSet().SetEquals(gr.Value))
            .GroupBy(gr => gr.Key.TechnologyKey)
            .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        logger.LogDebug($"Technologies with unchanged equipments [{String.Join("; ", equipmentChanges.Where(op => !op.Value).Select(op => op.Key))}]");

        // Stage media files
        var existingStageMedia = existingRows
            .Where(vi => vi.ts != null && vi.tsMedia != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(r => r.tsMedia.Storage.FileName.ToUpperInvariant()).ToArray());
        // Stage media names are upper-cased on both sides, so file names differing only by case
        // count as equal. The set comparison and the OR into a per-technology flag work as for
        // equipments. A technology whose stages list no media in the file gets no entry at all.
        var stageMediaChanges = technologyList
            .SelectMany(xt => xt.Value.Stages.SelectMany(ss => ss.MediaFiles.Select(m => new {
                TechnologyKey = xt.Key, Stage = ss.Order, m
            })))
            .GroupBy(ss => new { ss.TechnologyKey, ss.Stage }, ss => ss.m.ToUpperInvariant())
            .ToDictionary(gr => gr.Key, ss => ss.ToArray())
            .ToDictionary(gr => gr.Key, gr => !existingStageMedia.TryGetValue(gr.Key, out var files)
                || !files.ToHashSet().SetEquals(gr.Value))
            .GroupBy(gr => gr.Key.TechnologyKey)
            .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        // The last figure counts the technologies whose stage media differ in at least one stage.
        logger.LogDebug($"Technologies with unchanged stage media files [{String.Join("; ", stageMediaChanges.Where(v => !v.Value).Select(v => v.Key))}], changed: {stageMediaChanges.Count(v => v.Value)}");

        // Operations
        var existingOperations = existingRows
            .Where(vi => vi.ts != null && vi.op != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(gi => gi.op).Distinct().ToDictionary(op => op.Order, op => op));
        // File operations are keyed by (technology, stage Order) and then by operation Order.
        // ToDictionary throws ArgumentException when one stage repeats an operation Order. A
        // stage's operations count as changed when the stage has none stored, the counts differ,
        // or any file Order is missing from the stored ones. The stored side applies Distinct to
        // the operation entities because the joins repeat them.
        var operationChanges = technologyList
            .SelectMany(xt => xt.Value.Stages.Select(st => new { TechnologyKey = xt.Key, st }))
            .ToDictionary(ss => new { ss.TechnologyKey, Stage = ss.st.Order },
                ss => ss.st.Operations.ToDictionary(op => op.Order, op => op))
            .ToDictionary(gr => gr.Key, gr => !existingOperations.TryGetValue(gr.Key, out var operations)
                || operations.Count != gr.Value.Count
                || gr.Value.Keys.Any(order => !operations.ContainsKey(order)))
            .GroupBy(gr => gr.Key.TechnologyKey)
            .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        logger.LogDebug($"Technologies with unchanged operations [{String.Join("; ", operationChanges.Where(op => !op.Value).Select(op => op.Key))}]");

        // Operation media files
        var existingOperationMedia = existingRows
            .Where(vi => vi.ts != null && vi.op != null && vi.opMedia != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order, Operation = vi.op.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(r => r.opMedia.Storage.FileName).ToArray());
        // Operation media are grouped per (technology, stage, operation) Order triple. Unlike
        // stage media, names are compared as they are, so a case difference counts as a change.
        // Operations listing no media files produce no entry.
        var operationMediaChanges = technologyList
            .SelectMany(xt => xt.Value.Stages
                .SelectMany(st => st.Operations.Select(op => new { Stage = st.Order, op }))
                .SelectMany(so => so.op.MediaFiles.Select(m => new {
                    TechnologyKey = xt.Key, so.Stage, Operation = so.op.Order, m
                })))
            .GroupBy(ss => new { ss.TechnologyKey, ss.Stage, ss.Operation }, ss => ss.m)
            .ToDictionary(gr => gr.Key, ss => ss.ToArray())
            .ToDictionary(gr => gr.Key, gr => !existingOperationMedia.TryGetValue(gr.Key, out var files)
                || !files.ToHashSet().SetEquals(gr.Value))
            .GroupBy(gr => gr.Key.TechnologyKey)
            .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        logger.LogDebug($"Technologies with unchanged operation media files [{String.Join("; ", operationMediaChanges.Where(op => !op.Value).Select(op => op.Key))}]");

        // Operation components
        var existingComponents = existingRows
            .Where(vi => vi.ts != null && vi.op != null && vi.op_cc != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order, Operation = vi.op.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(r => r.op_cc_name).ToArray());
        // Component names from the file are compared as sets against the stored component names
        // for the same (technology, stage, operation) triple. Operations without components in the
        // file are not checked.
        var componentChanges = technologyList
            .SelectMany(xt => xt.Value.Stages
                .SelectMany(st => st.Operations.Select(op => new { Stage = st.Order, op }))
                .SelectMany(so => so.op.Components.Select(cc => new {
                    TechnologyKey = xt.Key, so.Stage, Operation = so.op.Order, cc
                })))
            .GroupBy(ss => new { ss.TechnologyKey, ss.Stage, ss.Operation }, ss => ss.cc)
            .ToDictionary(gr => gr.Key, ss => ss.ToArray())
            .ToDictionary(gr => gr.Key, gr => !existingComponents.TryGetValue(gr.Key, out var names)
                || !names.ToHashSet().SetEquals(gr.Value))
            .GroupBy(gr => gr.Key.TechnologyKey)
            .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        logger.LogDebug($"Technologies with unchanged components [{String.Join("; ", componentChanges.Where(op => !op.Value).Select(op => op.Key))}]");

        // ProcessCollection receives every parsed technology, a key selector matching the
        // dictionary key, the per-item import lambda and the cost-calculation callback. Its own
        // behaviour is defined elsewhere.
        ProcessCollection(progress, technologyList.Values, item => (item.Data!.Name, item.Data.ExternalIdentifier), technology => {
            logger.LogInformation($"Entry parsed for technology [{technology.Data!.Name}]. Executing");
            // The conversion, the media import and ImportTechnology all run inside one
            // technologyService.Execute call, so they share the context t.
            return technologyService.Execute(t => {
                logger.LogInformation($"Processing technology [{technology.Data!.Name}]");

                // The progress total for the stage loop is the largest operation count across the
                // stages. With no stages, Max over an empty sequence of long? returns null, so the
                // ?? 0L gives a total of 0 instead of throwing. For example, stages with 4 and 7
                // operations give a total of 7.
                technology.Data.Stages = technology.Stages
                    .WithProgress(progress, technology.Stages.Max(c => (long?)c.Operations.Count) ?? 0L)
                    .Select(stage => {
                        // Each stage record is built from the technology record and the parsed
                        // stage data. The media file names are then copied from the XML side,
                        // because the parsed Data left MediaFiles at default.
                        var stageOut = t.ToTechnologyStageImportData(technology.Data, stage.Data, progress);
                        stageOut.MediaFiles = stage.MediaFiles.ToArray();
                        // Operations are converted against stageOut, the converted stage, not the
                        // raw XML stage. Their media files and components are filled from the
                        // parsed lists for the same reason as the stage media.
                        stageOut.Operations =
                            stage.Operations.WithProgress(progress)
                                .Select(op => {
                                    var opdata = t.ToTechnologyOperationImportData(stageOut, op.Data, progress);
                                    opdata.MediaFiles = op.MediaFiles.ToArray();
                                    opdata.Components = op.Components.ToArray();

                                    return opdata;
                                }).ToArray();
                        return stageOut;
                    })
                    // Create stage part
                    .Select(stageData => {
                        // The ToArray after this step makes each stage's tsData be created once.
                        // Both PassThrough steps below then work on the same objects, instead of
                        // rerunning ToTechnologyStageData on each enumeration.
                        var tsData = t.ToTechnologyStageData(stageData);
                        return new { tsData, stageData };
                    }).ToArray()

                    // Create operation part
                    .PassThrough(obj => {
                        // The operation records are attached to the stage record made in the step
                        // above, so this step must come after the stage part and before the image
                        // update, which reads tsData.Operations.
                        var tsData = obj.tsData;
                        var stageData = obj.stageData;
                        var operations = stageData.Operations;

                        // Works by side effect on tsData and the operations array. The return
                        // value of ToTechnologyOperationData is not used.
                        t.ToTechnologyOperationData(tsData, operations);
                    })

                    // Update images
                    .PassThrough(obj => {
                        // Stage media are imported into the storage of the stage record. Each
                        // operation's media then go into that operation's own storage, taken from
                        // tsData.Operations as filled by the previous step.
                        var tsData = obj.tsData;
                        var stageData = obj.stageData;
                        var stageMedia = stageData.MediaFiles.Select(media => t.ToTechnologyMediaFileImportData(media));
                        var storage = t.ToStorageData(tsData.Storage);
                        storage.ImportMediaFiles(t, stageMedia);
                        // Reads op.Data.MediaFiles, the names copied into the operation records
                        // when the operations were converted.
                        tsData.Operations.ForEach(op => {
                            var opMedia = op.Data.MediaFiles.Select(media => t.ToTechnologyMediaFileImportData(media));
                            var opStorage = t.ToStorageData(op.Data.Storage);
                            opStorage.ImportMediaFiles(t, opMedia);
                        });
                    })
                    .Select(obj => obj.stageData)
                    .ToArray();

                logger.LogInformation($"Try to find existing Technology [{technology.Data!.Name}]");
                // The lookup uses the name only, although the file keys technologies by name and
                // external identifier.
                var existingTechnology = t.FindTechnology(technology.Data!.Name);
                // The stored technology's data is read into the same import-data form, so
                // ImportTechnology can take the new and the existing version side by side.
                var existingTechnologyData = t.GetTechnologyImportData(existingTechnology);

                logger.LogInformation($"Try to import Technology [{technology.Data!.Name}]");
                // Runs after every stage, operation and media record for this technology has been
                // built, so it sees the complete Stages array.
                t.ImportTechnology(technology.Data, existingTechnologyData);

                logger.LogInformation($"Technology imported [{technology.Data!.Name}]");

                // The technology's import data, now with its converted stages, is returned as the
                // lambda's result from Execute and from the per-item function.
                return technology.Data;
            });
        }, setCostCalculation: t => {
            // Defaults are applied before the three calculation objects are set, so these three
            // assignments override whatever the defaults put in those properties.
            t.SetCalculationDefaults();
            // Every calculation object points back to t through Technology, and t points to it
            // through the matching property, so both sides of the link are set here. The enum
            // values are cast to int because the properties are integers.
            var equipmentCalculation = new EquipmentCostCalculation {
                Technology = t,
                IsTechnologyHourlyCost = true,
                GroupCalculationType = (int)DORSANEXCostCalculationType.ByComponentPercent
            };
            t.EquipmentCostCalculation = equipmentCalculation;

            // Labor costs use the same hourly flag as equipment, but group by equipment and turn
            // off raw cost calculation.
            var laborCalculation = new LaborCostCalculation {
                Technology = t,
                RawCostCalculationType = (int)DORSANEXCostCalculationType.None,
                RawIsTechnologyHourlyCost = false,
                IsTechnologyHourlyCost = true,
                GroupCalculationType = (int)DORSANEXCostCalculationType.ByEquipment
            };
            t.LaborCostCalculation = laborCalculation;

            // Overhead differs from labor only by having the technology hourly cost switched off
            // and grouping by component percent.
            var oohCalculation = new OverheadCostCalculation {
                Technology = t,
                RawCostCalculationType = (int)DORSANEXCostCalculationType.None,
                RawIsTechnologyHourlyCost = false,
                IsTechnologyHourlyCost = false,
                GroupCalculationType = (int)DORSANEXCostCalculationType.ByComponentPercent
            };
            t.OverheadCostCalculation = oohCalculation;
        });

        // Logged after ProcessCollection returns, whatever it did with each technology.
        logger.LogInformation($"File successfully imported");
    }
}
