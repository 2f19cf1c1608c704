/*
 * Decides, for each technology read from XML, whether its stored version differs enough to need
 * updating, returning a flag per (name, external identifier) key. One joined database query loads
 * each listed version together with its stages, equipment, operations, media files and components
 * as flat rows. The XML data is then compared with those rows in stages: version fields and counts
 * first, then version media, stage fields, stage equipment, stage media, operations, operation
 * media and operation components. Each stage only re-examines keys whose flag is still false, so
 * once a key is marked true it stays true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host;
using DORSANEX.Core.Security;
using DORSANEX.Core;
using System.Collections.Concurrent;
using DORSANEX.Core.ImportExport;
using System.Net.Http;
using Microsoft.Extensions.Http;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class TechnologyPackTasksHandler : XmlTaskHandlerBase
  {
    /// <summary>
    /// Result keys are the same as the keys of xmlTechnologies; the value is true when the stored
    /// version differs from the XML. A key with no matching stored version gets false.
    /// </summary>
    private Dictionary<(string, string), bool> DetectUpdatedVersions(long[] versionList, Dictionary<(string, string), XmlTechnology> xmlTechnologies)
    {
      // Every left join multiplies rows: a version with 2 stages of 3 operations each yields at
      // least 6 rows, and media and components multiply further. The later code therefore compares
      // sets, through Contains, Distinct and GroupBy, rather than raw counts of rows. A missing
      // optional part appears as a null in its slot.
      var result = Query.All<Technology>()
        .Join(Query.All<TechnologyVersion>(), t => t, tv => tv.Technology, (t, tv) => new { t, tv })
        .LeftJoin(Query.All<TechnologyStage>(), x => x.tv, ts => ts.TechnologyVersion,
          (x, ts) => new { x.t, x.tv, ts })
        .LeftJoin(Query.All<TechnologyStageEquipment>(), x => x.ts, te => te.Stage,
          (x, te) => new { x.t, x.tv, x.ts, te })
        .LeftJoin(Query.All<TechnologyOperation>(), x => x.ts, op => op.Stage,
          (x, op) => new { x.t, x.tv, x.ts, x.te, op })
        .LeftJoin(Query.All<MediaFile>(), x => x.tv, m => m.Owner,
          (x, m) => new { x.t, x.tv, x.ts, x.te, x.op, tvMedia = m })
        .LeftJoin(Query.All<MediaFile>(), x => x.ts, m => m.Owner,
          (x, m) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, tsMedia = m })
        .LeftJoin(Query.All<MediaFile>(), x => x.op, m => m.Owner,
          (x, m) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, x.tsMedia, opMedia = m })
        .LeftJoin(Query.All<Equipment>(), x => x.te.Equipment, eq => eq,
          (x, eq) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, x.tsMedia, x.opMedia, te_eq = eq.Name })
        .LeftJoin(Query.All<ReferenceBookOfGroupOfWorkingCenters>(), x => x.te.Group, gr => gr,
          (x, gr) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, x.tsMedia, x.opMedia, x.te_eq, te_gr = gr.Name })
        .LeftJoin(Query.All<TechnologyComponent>(), x => x.op, cc => cc.Operation,
          (x, cc) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, x.tsMedia, x.opMedia, x.te_eq, x.te_gr, op_cc = cc })
        .LeftJoin(Query.All<ReferenceBookOfProducts>(), x => x.op_cc.Component, pr => pr,
          (x, pr) => new { x.t, x.tv, x.ts, x.te, x.op, x.tvMedia, x.tsMedia, x.opMedia, x.te_eq, x.te_gr, x.op_cc, c_pr = pr.Id, c_prCode = pr.Code })
        .Where(x => versionList.Contains(x.tv.Id))
        .ToArray();

      // One entry per technology key and version, taken from the flat rows. This query is not
      // materialized, so the grouping over result runs again on each FirstOrDefault below.
      var versionInfo = result
                        .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), vi.tv })
                        .Select(group => new
                        {
                          TechnologyName = group.Key.TechnologyKey.Item1,
                          TechnologyExternalIdentifier = group.Key.TechnologyKey.Item2,
                          TechnologyVersion = group.Key.tv
                        });

      // First pass: compares the scalar fields and the stage and media counts of each XML
      // technology with its stored version.
      var nuResult = xmlTechnologies.ToDictionary(pair => pair.Key, pair =>
      {
        // A non-empty external identifier in the XML key is matched against the stored external
        // identifier; otherwise the technology name is matched. In both cases the first matching
        // entry wins.
        var versionItem = !string.IsNullOrEmpty(pair.Key.Item2)
          ? versionInfo.FirstOrDefault(item => item.TechnologyExternalIdentifier == pair.Key.Item2)
          : versionInfo.FirstOrDefault(item => item.TechnologyName == pair.Key.Item1);
        var version = versionItem?.TechnologyVersion;
        // With no matching version the result is false, and every later pass then also leaves this
        // key false, because its lookups find nothing.
        return version != null &&
          (
            pair.Value.ActiveFrom != version.ActiveFrom ||
            pair.Value.ActiveTo != version.ActiveTo ||
            pair.Value.State != version.LifeCycleState ||
            pair.Value.Stages.Length != version.Stages.Count ||
            pair.Value.MediaFiles.Length != version.MediaFiles.Count
          );
      });

      //Обновленные версии
      var clearVersions = nuResult
                          .Where(v => !v.Value)
                          .ToDictionary(v => v.Key, v => v.Value);
      {
        // Maps each technology key to the upper-cased file names of its version media. Rows
        // without version media add a null entry.
        var mIdentInfo = result
                          .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), vi.tv })
                          .ToDictionary(gr => gr.Key.TechnologyKey, gr => gr.Select(r => r.tvMedia?.Storage.FileName.ToUpperInvariant()).ToArray());
        
        // Compares version media names without regard to case, for keys still false. For example,
        // XML {"A.PDF","B.PDF"} against stored {"a.pdf"} gives true, because B.PDF is missing. XML
        // technologies with no media files form no group here and keep their previous value.
        xmlTechnologies
        .Where(xt => clearVersions.ContainsKey(xt.Key))
        .SelectMany(xt => xt.Value.MediaFiles.Select(m => new { TechnologyKey = xt.Key, m }))
        .GroupBy(item => item.TechnologyKey, item => item.m.ToUpperInvariant())
        .ToDictionary(group => group.Key, group => group.ToArray())
        .ToDictionary(pair => pair.Key, pair =>
        {
          // On a miss, FirstOrDefault on a dictionary returns a default pair whose Value is null;
          // the null check below turns that into false.
          var mIdentInfoItem = !String.IsNullOrEmpty(pair.Key.Item2) ? mIdentInfo.FirstOrDefault(a => a.Key.Item2 == pair.Key.Item2) : mIdentInfo.FirstOrDefault(b => b.Key.Item1 == pair.Key.Item1);
          // The check runs in both directions, so duplicate names caused by row multiplication do
          // not count as a difference, while an added or removed name does.
          return mIdentInfoItem.Value != null &&
            (
              pair.Value.Any(m => !mIdentInfoItem.Value.Contains(m)) ||
              mIdentInfoItem.Value.Any(m => !pair.Value.Contains(m))
            );
        })
        .ForEach(st => nuResult[st.Key] = st.Value);
      }
      // Recomputed so that only keys that survived the media comparison are checked at the stage
      // level.
      clearVersions = nuResult
                          .Where(v => !v.Value)
                          .ToDictionary(v => v.Key, v => v.Value);

      // Stage-level checks. Their results are collected in nuStages and merged into nuResult at
      // the end of this block.
      if (clearVersions.Any())
      {
        // For each technology, the distinct stored stages ordered and keyed by Order. Rows without
        // a stage are dropped, so a technology with no stored stages has no entry at all.
        var stageIdentInfo = result
          .Where(vi => vi.ts != null)
          .GroupBy(vi => (vi.t.Name, vi.t.ExternalIdentifier))
          .ToDictionary(gr => gr.Key, gr => gr
                                              .GroupBy(t => t.ts)
                                              .Select(gi => gi.Key)
                                              .OrderBy(s => s.Order)
                                              .ToDictionary(s => s.Order, s => s));

        // A key is true when the stage count differs, when an XML stage's Order has no stored
        // stage, or when name, external identifier, description or the counts of operations, media
        // or equipment differ for the same Order.
        var nuStages = xmlTechnologies
          .Where(xt => clearVersions.ContainsKey(xt.Key))
          .ToDictionary(xt => xt.Key, xt =>
          {
            // Same lookup rule as the version pass: external identifier when present, otherwise
            // name. A miss yields a null Value.
            var stageIdentInfoItem = (!String.IsNullOrEmpty(xt.Key.Item2) ? stageIdentInfo.FirstOrDefault(item => item.Key.Item2 == xt.Key.Item2) : stageIdentInfo.FirstOrDefault(item => item.Key.Item1 == xt.Key.Item1)).Value;
            return
              stageIdentInfoItem != null &&
                (
                  xt.Value.Stages.Length != stageIdentInfoItem.Count ||
                  xt.Value.Stages.Any(s =>
                    !stageIdentInfoItem.ContainsKey(s.Order) ||
                    stageIdentInfoItem[s.Order].Name != s.Name ||
                    stageIdentInfoItem[s.Order].ExternalIdentifier != s.ExternalIdentifier ||
                    stageIdentInfoItem[s.Order].Description != s.Description ||
                    stageIdentInfoItem[s.Order].Operations.Count != s.Operations.Length ||
                    stageIdentInfoItem[s.Order].MediaFiles.Count != s.MediaFiles.Length ||
                    stageIdentInfoItem[s.Order].StageEquipments.Count != s.Equipments.Length
                  )
               );
          });

        // Keys whose stages matched field by field; only these go on to the equipment comparison.
        var clearStages = new HashSet<(string, string)>(nuStages
                                                      .Where(op => !op.Value)
                                                      .Select(op => op.Key));

        if (clearStages.Count > 0)
        {
          // Per technology and stage Order, the trimmed names of the assigned equipment, falling
          // back to the group name when the row has no equipment.
          var eqIdentInfo = result
            .Where(vi => vi.ts != null && vi.te != null)
            .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
            .ToDictionary(gr => gr.Key, gr => gr.Select(r => (r.te_eq ?? r.te_gr).Trim()).ToArray());
          
          // XML equipment names are trimmed and grouped by technology and stage Order, then
          // compared in both directions with the stored names. Comparison is case-sensitive here.
          xmlTechnologies
          .Where(xt => clearStages.Contains(xt.Key))
          .SelectMany(xt => xt.Value.Stages.SelectMany(ss => ss.Equipments.Select(eq => new { TechnologyKey = xt.Key, Stage = ss.Order, eqName = eq.Name })))
          .GroupBy(ss => new { ss.TechnologyKey, ss.Stage }, ss => ss.eqName.Trim())
          .ToDictionary(gr => gr.Key, ss => ss.ToArray())
          .ToDictionary(gr => gr.Key, gr =>
          {
            var eqIdentInfoItem = (!string.IsNullOrEmpty(gr.Key.TechnologyKey.Item2)
              ? eqIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item2 == gr.Key.TechnologyKey.Item2)
              : eqIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item1 == gr.Key.TechnologyKey.Item1)).Value;
            // Each per-stage flag is then grouped by technology key, and any true stage marks the
            // whole technology true in nuStages.
            return eqIdentInfoItem != null &&
            (
              gr.Value.Any(eq => !eqIdentInfoItem.Contains(eq)) ||
              eqIdentInfoItem.Any(eq => !gr.Value.Contains(eq))
            );
          })
          .GroupBy(gr => gr.Key.TechnologyKey)
          .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value))
          .ForEach(st => nuStages[st.Key] = st.Value);
        }

        // Rebuilt after the equipment pass, so the stage media comparison skips keys already found
        // to differ.
        clearStages = new HashSet<(string, string)>(nuStages
                                                      .Where(op => !op.Value)
                                                      .Select(op => op.Key));

        if (clearStages.Count > 0)
        {
          // Per technology and stage Order, upper-cased file names of the stage media; rows
          // without stage media are skipped.
          var mIdentInfo = result
                          .Where(vi => vi.ts != null && vi.tsMedia != null)
                          .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
                          .ToDictionary(gr => gr.Key, gr => gr.Select(r => r.tsMedia.Storage.FileName.ToUpperInvariant()).ToArray());
          
          // Same two-way, case-insensitive name comparison as for version media, now per stage.
          // Stages with no XML media form no group and are not compared.
          xmlTechnologies
          .Where(xt => clearStages.Contains(xt.Key))
          .SelectMany(xt => xt.Value.Stages.SelectMany(ss => ss.MediaFiles.Select(m => new { TechnologyKey = xt.Key, Stage = ss.Order, m })))
          .GroupBy(ss => new { ss.TechnologyKey, ss.Stage }, ss => ss.m.ToUpperInvariant())
          .ToDictionary(gr => gr.Key, ss => ss.ToArray())
          .ToDictionary(gr => gr.Key, gr =>
          {
            var mIdentInfoItem = (!string.IsNullOrEmpty(gr.Key.TechnologyKey.Item2)
              ? mIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item2 == gr.Key.TechnologyKey.Item2)
              : mIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item1 == gr.Key.TechnologyKey.Item1)).Value;
            return mIdentInfoItem != null &&
            (
              gr.Value.Any(m => !mIdentInfoItem.Contains(m)) ||
              mIdentInfoItem.Any(m => !gr.Value.Contains(m))
            );
          })
          .GroupBy(gr => gr.Key.TechnologyKey)
          .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value))
          .ForEach(st => nuStages[st.Key] = st.Value);
        }

        // Only keys that were false when this block began appear in nuStages, so this merge can
        // set flags to true but never clears an earlier true.
        nuStages.ForEach(st => nuResult[st.Key] = st.Value);
      }

      // Keys still false after the stage checks go on to the operation checks.
      clearVersions = nuResult
                          .Where(v => !v.Value)
                          .ToDictionary(v => v.Key, v => v.Value);

      if (clearVersions.Any())
      {
        // Per technology and stage Order, the distinct stored operations keyed by their Order.
        // Distinct removes the copies produced by the joined rows.
        var opIdentInfo = result
          .Where(vi => vi.ts != null && vi.op != null)
          .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order })
          .ToDictionary(gr => gr.Key, gr => gr.Select(gi => gi.op).Distinct().ToDictionary(op => op.Order, op => op));

        // Builds, per technology and stage Order, the XML operations keyed by Order, and compares
        // them with the stored ones for the same stage.
        var nuOperations = xmlTechnologies
          .Where(xt => clearVersions.ContainsKey(xt.Key))
          .SelectMany(xt => xt.Value.Stages
                                .Select(st => new { TechnologyKey = xt.Key, st }))
          .ToDictionary(ss => new { ss.TechnologyKey, Stage = ss.st.Order }, ss => ss.st.Operations.ToDictionary(op => op.Order, op => op))
          .ToDictionary(gr => gr.Key, gr =>
          {
            var opIdentInfoItem = (!string.IsNullOrEmpty(gr.Key.TechnologyKey.Item2)
              ? opIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item2 == gr.Key.TechnologyKey.Item2)
              : opIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage && item.Key.TechnologyKey.Item1 == gr.Key.TechnologyKey.Item1)).Value;
            // Differs when the operation counts differ, when an XML Order has no stored operation,
            // or when XmlTechnologyHelper.CheckTechnologyOperationNeedUpdate reports a change for
            // the pair. Results are then grouped per technology with Any.
            return opIdentInfoItem != null &&
            (
              gr.Value.Count != opIdentInfoItem.Count ||
              gr.Value.Any(op =>
                !opIdentInfoItem.ContainsKey(op.Key) ||
                XmlTechnologyHelper.CheckTechnologyOperationNeedUpdate(opIdentInfoItem[op.Key], op.Value))
            );
          })
          .GroupBy(gr => gr.Key.TechnologyKey)
          .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value));
        
        {
          // Technologies whose operations all matched; only these reach the operation media and
          // component checks.
          var clearOperations = new HashSet<(string, string)>(nuOperations
                                                    .Where(op => !op.Value)
                                                    .Select(op => op.Key));
          {
            if (clearOperations.Count > 0)
            {
              // Operation media names per technology, stage and operation Order. Unlike the
              // version and stage media passes, these names are not upper-cased, so this
              // comparison is case-sensitive.
              var mIdentInfo = result
              .Where(vi => vi.ts != null && vi.op != null && vi.opMedia != null)
              .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order, Operation = vi.op.Order })
              .ToDictionary(gr => gr.Key, gr => gr.Select(r => r.opMedia.Storage.FileName).ToArray());

              // Flattens the XML media files of every operation and compares each operation's set
              // of names with the stored set, in both directions.
              xmlTechnologies
              .Where(xt => clearOperations.Contains(xt.Key))
              .SelectMany(xt => xt.Value.Stages
                                .SelectMany(st => st.Operations.Select(op => new { st.Order, Operation = op }))
                                .SelectMany(ss => ss.Operation
                                                  .MediaFiles
                                                  .Select(m => new { TechnologyKey = xt.Key, Stage = ss.Order, Operation = ss.Operation.Order, m })))
              .GroupBy(ss => new { ss.TechnologyKey, ss.Stage, ss.Operation }, ss => ss.m)
              .ToDictionary(gr => gr.Key, ss => ss.ToArray())
              .ToDictionary(gr => gr.Key, gr =>
              {
                var mIdentInfoItem = (!string.IsNullOrEmpty(gr.Key.TechnologyKey.Item2)
                  ? mIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage &&
                                                      item.Key.Operation == gr.Key.Operation &&
                                                      item.Key.TechnologyKey.Item2 == gr.Key.TechnologyKey.Item2)
                  : mIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage &&
                                                      item.Key.Operation == gr.Key.Operation &&
                                                      item.Key.TechnologyKey.Item1 == gr.Key.TechnologyKey.Item1)).Value;
                return mIdentInfoItem != null &&
                (
                  gr.Value.Any(m => !mIdentInfoItem.Contains(m)) ||
                  mIdentInfoItem.Any(m => !gr.Value.Contains(m))
                );
              })
              .GroupBy(gr => gr.Key.TechnologyKey)
              .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value))
              .ForEach(st => nuOperations[st.Key] = st.Value);
            }

            clearOperations = new HashSet<(string, string)>(nuOperations
                                                    .Where(op => !op.Value)
                                                    .Select(op => op.Key));
            if (clearOperations.Count > 0)
            {
              // Per operation, the distinct (product code, quantity) pairs of its stored
              // components, so that row multiplication does not inflate the count compared below.
              var cIdentInfo = result
              .Where(vi => vi.ts != null && vi.op != null && vi.op_cc != null)
              .GroupBy(vi => new { TechnologyKey = (vi.t.Name, vi.t.ExternalIdentifier), Stage = vi.ts.Order, Operation = vi.op.Order })
              .ToDictionary(gr => gr.Key, gr => gr.Select(r => new { productCode = r.c_prCode, quantity = r.op_cc.Quantity }).Distinct().ToArray());

              xmlTechnologies
              .Where(xt => clearOperations.Contains(xt.Key))
              .SelectMany(xt => xt.Value.Stages
                                .SelectMany(st => st.Operations.Select(op => new { st.Order, Operation = op }))
                                .SelectMany(ss => ss
                                                  .Operation
                                                  .Components
                                                  .Select(c => new { 
                                                                     TechnologyKey = xt.Key,
                                                                     Stage = ss.Order,
                                                                     Operation = ss.Operation.Order,
                                                                     c })))
              .GroupBy(ss => new { ss.TechnologyKey, ss.Stage, ss.Operation }, ss => ss.c)
              .ToDictionary(gr => gr.Key, gr => gr.ToArray())
              .ToDictionary(gr => gr.Key, gr =>
              {
                var cIdentInfoItem = (!string.IsNullOrEmpty(gr.Key.TechnologyKey.Item2)
                  ? cIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage &&
                                                      item.Key.Operation == gr.Key.Operation &&
                                                      item.Key.TechnologyKey.Item2 == gr.Key.TechnologyKey.Item2)
                  : cIdentInfo.FirstOrDefault(item => item.Key.Stage == gr.Key.Stage &&
                                                      item.Key.Operation == gr.Key.Operation &&
                                                      item.Key.TechnologyKey.Item1 == gr.Key.TechnologyKey.Item1)).Value;
                // True when the number of stored distinct pairs differs from the number of XML
                // components, or when a pair on either side has no counterpart with the same
                // product code and quantity. For example, XML {(P1, 2)} against stored {(P1, 3)}
                // gives true.
                return cIdentInfoItem != null &&
                (
                  cIdentInfoItem.Length != gr.Value.Length ||
                  !gr.Value.All(m => cIdentInfoItem.Any(cc => cc.productCode == m.Component.ProductCode && cc.quantity == m.Quantity)) ||
                  !cIdentInfoItem.All(m => gr.Value.Any(m2 => m2.Component.ProductCode == m.productCode && m2.Quantity == m.quantity))
                );
              })
              .GroupBy(gr => gr.Key.TechnologyKey)
              .ToDictionary(gr => gr.Key, gr => gr.Any(ss => ss.Value))
              .ForEach(st => nuOperations[st.Key] = st.Value);
            }
          }

          // Merges the operation results, which cover only keys that were still false, into the
          // final flags.
          nuOperations.ForEach(st => nuResult[st.Key] = st.Value);
        }
      }
      // Keys never matched to a stored version, or passing every comparison, remain false.
      return nuResult;
    }
  }
}
