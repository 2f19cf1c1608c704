/*
 * Applies XML descriptions to control programs, their versions, linked subprograms, parameter
 * sets, parameters, thresholds and indicators. Public methods find their target by name through
 * XmlTaskHelper, which throws when an item is missing or a name is taken. They then hand the
 * entity to private Update methods that copy scalar fields and reconcile each child collection.
 * Each reconciliation copies the current children into a list, rejects duplicate XML names,
 * matches the rest by ordinal name, then creates or updates each one and drops it from the list.
 * When the collection's UpdateMethod is Put, the children left unmatched are removed. The only
 * instance state is the extra-field service, used for programs and versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.Contracts;
using Newtonsoft.Json;
using DORSANEX.Core.Settings;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Messenger.Client;
using Lanlafen.DORSANEX.Contracts;
using System.Text.RegularExpressions;
using DORSANEX.Audit.Common;
using DocumentFormat.OpenXml.Math;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Http;
using DORSANEX.Core.Microservice;
using System.Text.Json;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Localization;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.RealtimeContext;
using NJsonSchema;
using System.Linq.Expressions;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.Options;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramAndVersionTaskService : IControlProgramAndVersionTaskService
    {
        /// <summary>
        /// Injected once through the constructor and used only to fill extra fields on control
        /// programs and versions; the static parameter-set paths never touch it.
        /// </summary>
        private readonly IExtraFieldsService extraFieldService;

        #region REGION Control Programs

        /// <summary>
        /// Rejects a name already in use before building a new program from the XML.
        /// </summary>
        public ReferenceBookOfControlPrograms CreateControlProgram(ControlProgramXml controlProgramXml)
        {
            XmlTaskHelper.ThrowIfControlProgramExists(controlProgramXml.Name);

            var controlProgram = new ReferenceBookOfControlPrograms();
            UpdateControlProgram(controlProgram, controlProgramXml);
            return controlProgram;
        }

        /// <summary>
        /// Upsert: looks the program up by the XML name and falls back to a new instance, so no
        /// name check is needed.
        /// </summary>
        public ReferenceBookOfControlPrograms CreateOrUpdateControlProgram(ControlProgramXml controlProgramXml)
        {
            var controlProgram = XmlTaskHelper.GetControlProgram(controlProgramXml.Name) ?? new();
            UpdateControlProgram(controlProgram, controlProgramXml);
            return controlProgram;
        }

        /// <summary>
        /// The program is found by its current name, while the XML name may rename it.
        /// </summary>
        public ReferenceBookOfControlPrograms UpdateControlProgram(string name, ControlProgramXml controlProgramXml)
        {
            var controlProgram = XmlTaskHelper.GetControlProgramOrThrow(name);

            // The collision check runs only on a real rename: renaming "A" to "B" throws if "B"
            // exists, but "A" to "A" skips the check, which would otherwise find the program
            // itself.
            if (!string.Equals(name, controlProgramXml.Name, StringComparison.Ordinal))
                XmlTaskHelper.ThrowIfControlProgramExists(controlProgramXml.Name);

            UpdateControlProgram(controlProgram, controlProgramXml);
            return controlProgram;
        }

        public void RemoveControlProgram(string controlProgramName)
        {
            var controlProgram = XmlTaskHelper.GetControlProgramOrThrow(controlProgramName);

            // Every version is set NotActive before the program itself is removed.
            foreach (var version in controlProgram.Versions)
                version.SetVersionStatus(Status.NotActive);
            controlProgram.Remove();
        }

        private void UpdateControlProgram(
            ReferenceBookOfControlPrograms controlProgram,
            ControlProgramXml controlProgramXml)
        {
            controlProgram.Name = controlProgramXml.Name;
            controlProgram.ProcessingType = XmlTaskHelper.GetProgramProcessingTypeOdThrow(controlProgramXml.ProcessingType);
            controlProgram.ProgramType = XmlTaskHelper.GetProgramTypeOrThrow(controlProgramXml.ProgramType);

            // A missing Department element clears the link rather than keeping the old department.
            controlProgram.Department = controlProgramXml.Department is null
                ? null
                : DORSANEXDepartment.GetDorsanexDepartmentByPath(controlProgramXml.Department.Path);

            controlProgram.Category = controlProgramXml.Category;
            controlProgram.Comment = controlProgramXml.Comment;

            //Extra fields
            extraFieldService.FillExtraFields<ReferenceBookOfControlPrograms>(controlProgram,
                controlProgramXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));

            // Work-center links are reconciled after the extra fields. The ToDictionary call above
            // throws ArgumentException when two extra fields share a name, which happens before
            // any link is touched.
            UpdateLinkedWorkCenters(controlProgramXml, controlProgram);
        }

        private void UpdateLinkedWorkCenters(
            ControlProgramXml controlProgramXml,
            ReferenceBookOfControlPrograms controlProgram)
        {
            // The helper matches XML equipment against existing links by work-center name or group
            // name and calls one of the two factories for each new entry. The discarded link
            // objects keep only what their constructors do with the program.
            EquipmentBaseCollectionHelper.CreateOrUpdateLinkedEquipment(
                controlProgramXml.Equipments,
                controlProgram.LinkedWorkcenters,
                item => item.Workcenter?.Name,
                item => item.Group?.Name,
                equipment => _ = new ControlProgramToWorkcenterLink(controlProgram, equipment),
                group => _ = new ControlProgramToWorkcenterLink(controlProgram, group));
        }

        #endregion

        #region REGION Versions

        public VersionOfControlProgram CreateControlProgramVersion(
            ControlProgramVersionXml? controlProgramVersionXml,
            string controlProgramName)
        {
            // Throws when no program has this name, then defers to the overload that takes the
            // entity.
            var controlProgram = XmlTaskHelper.GetControlProgramOrThrow(controlProgramName);
            return CreateControlProgramVersion(controlProgramVersionXml, controlProgram);
        }

        public VersionOfControlProgram CreateControlProgramVersion(
            ControlProgramVersionXml? controlProgramVersionXml,
            ReferenceBookOfControlPrograms controlProgram)
        {
            // A null XML or a missing number gives 0. A positive number such as 3 must be unused,
            // or the helper throws. Zero or a negative number is replaced by the program's next
            // version number.
            var number = controlProgramVersionXml?.Number ?? 0;

            if (number > 0)
                XmlTaskHelper.ThrowIfControlProgramVersionExists(controlProgram, number);
            else
                number = controlProgram.GetNextVersionNumber();

            return CreateControlProgramVersion(controlProgramVersionXml, controlProgram, number);
        }

        public VersionOfControlProgram CreateOrUpdateControlProgramVersion(
            ControlProgramVersionXml? controlProgramVersionXml,
            string controlProgramName)
        {
            var controlProgram = XmlTaskHelper.GetControlProgramOrThrow(controlProgramName);
            return CreateOrUpdateControlProgramVersion(controlProgramVersionXml, controlProgram);
        }

        /// <summary>
        /// Upsert by number: a positive number updates that version, or creates it if missing; any
        /// other number creates a new version with the next number.
        /// </summary>
        public VersionOfControlProgram CreateOrUpdateControlProgramVersion(
            ControlProgramVersionXml? controlProgramVersionXml,
            ReferenceBookOfControlPrograms controlProgram)
        {
            var versionNumber = controlProgramVersionXml?.Number ?? 0;

            if (versionNumber > 0)
            {
                // A missing version is built here with the requested number. The XML is non-null
                // in this branch because its number was positive, which is why the null-forgiving
                // operator below holds.
                var controlProgramVersion = XmlTaskHelper.GetControlProgramVersion(controlProgram, versionNumber)
                    ?? new VersionOfControlProgram(controlProgram) { VersionNumber = versionNumber };
                // The status is reset to NotActive even when the version being updated was active.
                controlProgramVersion.SetVersionStatus(Status.NotActive);

                UpdateControlProgramVersion(controlProgramVersion, controlProgramVersionXml!);
                return controlProgramVersion;
            }

            // Covers a null XML too, in which case the private creator handles activation.
            return this.CreateControlProgramVersion(controlProgramVersionXml, controlProgram, controlProgram.GetNextVersionNumber());
        }

        public VersionOfControlProgram UpdateControlProgramVersion(
            ControlProgramVersionXml controlProgramVersionXml,
            string controlProgramName,
            int oldVersionNumber)
        {
            var controlProgram = XmlTaskHelper.GetControlProgramOrThrow(controlProgramName);
            return UpdateControlProgramVersion(controlProgramVersionXml, controlProgram, oldVersionNumber);
        }

        /// <summary>
        /// The version is found by its current number, and the XML number may move it to another
        /// one.
        /// </summary>
        public VersionOfControlProgram UpdateControlProgramVersion(
            ControlProgramVersionXml controlProgramVersionXml,
            ReferenceBookOfControlPrograms controlProgram,
            int versionNumber)
        {
            var controlProgramVersion = XmlTaskHelper.GetControlProgramVersionOrThrow(controlProgram, versionNumber);

            // For example, with versionNumber 2, an XML number of 5 must be free, or the helper
            // throws. An XML number of 0 or 2 is rewritten to 2. This changes the caller's XML
            // object.
            if (controlProgramVersionXml.Number > 0 && controlProgramVersionXml.Number != versionNumber)
                XmlTaskHelper.ThrowIfControlProgramVersionExists(controlProgram, controlProgramVersionXml.Number);
            else
                controlProgramVersionXml.Number = versionNumber;

            controlProgramVersion.SetVersionStatus(Status.NotActive);

            UpdateControlProgramVersion(controlProgramVersion, controlProgramVersionXml!);
            return controlProgramVersion;
        }

        public void RemoveControlProgramVersion(string controlProgramName, int versionNumber)
        {
            // The helper resolves the program and the version in one call and throws when either
            // is missing.
            var controlProgramVersion = XmlTaskHelper.GetControlProgramVersionOrThrow(controlProgramName, versionNumber);
            controlProgramVersion.SetVersionStatus(Status.NotActive);

            controlProgramVersion.Remove();
        }

        /// <summary>
        /// Shared by every creation path once the version number has been settled.
        /// </summary>
        private VersionOfControlProgram CreateControlProgramVersion(
            ControlProgramVersionXml? controlProgramVersionXml,
            ReferenceBookOfControlPrograms controlProgram,
            int versionNumber)
        {
            var controlProgramVersion = new VersionOfControlProgram(controlProgram) { VersionNumber = versionNumber };

            // With no XML, the new version becomes Active only if none of the program's versions
            // is already Active. With XML, this method sets no status.
            if (controlProgramVersionXml is null)
            {
                if (!controlProgram.Versions.Any(v => v.VersionStatus == Status.Active))
                    controlProgramVersion.SetVersionStatus(Status.Active);
            }
            else
            {
                // The XML number is set to the given one, so the update keeps it. This changes the
                // caller's XML object.
                controlProgramVersionXml.Number = versionNumber;
                UpdateControlProgramVersion(controlProgramVersion, controlProgramVersionXml);
            }

            return controlProgramVersion;
        }

        private void UpdateControlProgramVersion(
            VersionOfControlProgram controlProgramVersion,
            ControlProgramVersionXml controlProgramVersionXml)
        {
            // Scalar fields are applied first. Then come the version's parameter sets, the
            // subprograms and their parameter sets, and last the extra fields; the dictionary of
            // extra fields throws when names repeat.
            controlProgramVersion.Update(controlProgramVersionXml!);

            UpdateLinkedParameterSets(controlProgramVersionXml!, controlProgramVersion);
            UpdateLinkedSubprograms(controlProgramVersionXml!, controlProgramVersion);

            //Extra fields
            extraFieldService.FillExtraFields<VersionOfControlProgram>(controlProgramVersion,
                controlProgramVersionXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));
        }

        #endregion

        #region REGION Linked Subprograms

        /// <summary>
        /// For example, with links A and B and an XML list [A, C] under Put, A's parameter sets are
        /// updated, C is linked, and B is removed. Without Put, B stays.
        /// </summary>
        private void UpdateLinkedSubprograms(
            ControlProgramVersionXml controlProgramVersionXml,
            VersionOfControlProgram controlProgramVersion)
        {
            // A missing list is replaced on the XML object itself, so later reads of the same XML
            // see an empty collection.
            controlProgramVersionXml.Subprograms ??= new();
            var existingLinks = controlProgramVersion.LinkedSubprograms.ToList();
            // Loaded once and shared by the parameter-set update of every subprogram link in this
            // call.
            var availableParameterSets = XmlTaskHelper.GetAvailableParameterSets();
            var linkedSubprogramCollectionXml = controlProgramVersionXml.Subprograms;
            var collectionValues = new HashSet<string>();

            foreach (var linkedSubprogramXml in linkedSubprogramCollectionXml.InnerList)
            {
                // Duplicate names throw before the second occurrence changes anything. Links made
                // for earlier items in the same call are not undone.
                if (!collectionValues.Add(linkedSubprogramXml.Name))
                    throw new InvalidOperationException($"Linked subprogram '{linkedSubprogramXml.Name}' is duplicated.");

                var subprogram = XmlTaskHelper.GetSubprogramOrThrow(linkedSubprogramXml.Name);
                // The match uses the resolved subprogram's name with ordinal comparison, so the
                // case must agree exactly.
                var linkedSubprogram = GetEntityByValue(subprogram.Name, existingLinks,
                    item => item.Subprogram?.Name);

                if (linkedSubprogram is null)
                {
                    var link = new SubprogramToControlProgramVersionLink(controlProgramVersion, subprogram);
                    UpdateLinkedParameterSets(linkedSubprogramXml, link, availableParameterSets);
                }
                else
                {
                    UpdateLinkedParameterSets(linkedSubprogramXml, linkedSubprogram, availableParameterSets);
                    // Dropping the matched link from the copy keeps it out of the Put removal
                    // below.
                    existingLinks.Remove(linkedSubprogram);
                }
            }

            if (linkedSubprogramCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingLinks.ForEach(item => item.Remove());
        }

        /// <summary>
        /// Reconciles the parameter sets of one subprogram link. The candidates come from the list
        /// the caller loaded, not from a new query.
        /// </summary>
        private void UpdateLinkedParameterSets(
            LinkedSubprogramXml linkedSubprogramXml,
            SubprogramToControlProgramVersionLink linkedSubprogram,
            List<ControlProgramParametersSet> availableParameterSets)
        {
            linkedSubprogramXml.ParameterSets ??= new();
            var existingLinks = linkedSubprogram.ParametersSetLinks.ToList();
            var parameterSetCollectionXml = linkedSubprogramXml.ParameterSets;
            var collectionValues = new HashSet<string>();

            foreach (var parameterSetXml in parameterSetCollectionXml.InnerList)
            {
                if (!collectionValues.Add(parameterSetXml.Name))
                    throw new InvalidOperationException($"Parameter set '{parameterSetXml.Name}' is duplicated.");

                // An unknown name throws. So does an empty name, because GetEntityByValue returns
                // null for empty values.
                var parameterSet = GetEntityByValue(parameterSetXml.Name, availableParameterSets, item => item.Name)
                    ?? throw new ArgumentException($"Parameter set '{parameterSetXml.Name}' is not found.");

                var link = GetEntityByValue(parameterSetXml.Name, existingLinks, item => item.ParametersSet?.Name);

                // A link that already exists is left unchanged, because a link carries no data to
                // update.
                if (link is null)
                    _ = new SubprogramToParametersSetLink(linkedSubprogram, parameterSet);
                else
                    existingLinks.Remove(link);
            }

            if (parameterSetCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingLinks.ForEach(item => item.Remove());
        }

        /// <summary>
        /// Same reconciliation as for a subprogram link, but against the parameter sets linked
        /// directly to the version.
        /// </summary>
        private void UpdateLinkedParameterSets(
            ControlProgramVersionXml controlProgramVersionXml,
            VersionOfControlProgram controlProgramVersion)
        {
            // Like the subprogram list, a missing collection is replaced on the caller's XML
            // object.
            controlProgramVersionXml.ParameterSets ??= new();
            var existingLinks = controlProgramVersion.LinkedParameterSets.ToList();
            var availableParameterSets = XmlTaskHelper.GetAvailableParameterSets();
            var parameterSetCollectionXml = controlProgramVersionXml.ParameterSets;
            var collectionValues = new HashSet<string>();

            foreach (var parameterSetXml in parameterSetCollectionXml.InnerList)
            {
                if (!collectionValues.Add(parameterSetXml.Name))
                    throw new InvalidOperationException($"Parameter set '{parameterSetXml.Name}' is duplicated.");

                var parameterSet = GetEntityByValue(parameterSetXml.Name, availableParameterSets, item => item.Name)
                    ?? throw new ArgumentException($"Parameter set '{parameterSetXml.Name}' is not found.");

                var link = GetEntityByValue(parameterSetXml.Name, existingLinks, item => item.ParametersSet?.Name);

                if (link is null)
                    _ = new VersionOfControlProgramToParametersSetLink(controlProgramVersion, parameterSet);
                else
                    existingLinks.Remove(link);
            }

            if (parameterSetCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingLinks.ForEach(item => item.Remove());
        }

        #endregion

        #region REGION Parameters Sets

        public ControlProgramParametersSet CreateParameterSet(ParameterSetXml parameterSetXml)
        {
            // Creation refuses a name that is already in use, unlike the upsert below, which
            // updates that set instead.
            if (XmlTaskHelper.GetParameterSet(parameterSetXml.Name) is not null)
                throw new InvalidOperationException($"Parameter set '{parameterSetXml.Name}' already exists.");

            return CreateParameterSetInternal(parameterSetXml);
        }

        public ControlProgramParametersSet CreateOrUpdateParameterSet(ParameterSetXml parameterSetXml)
        {
            var parameterSet = XmlTaskHelper.GetParameterSet(parameterSetXml.Name);
            return parameterSet is null
                ? CreateParameterSetInternal(parameterSetXml)
                : UpdateParameterSetInternal(parameterSetXml, parameterSet);
        }

        /// <summary>
        /// The set is found by its current name and may be renamed through the XML name.
        /// </summary>
        public ControlProgramParametersSet UpdateParameterSet(ParameterSetXml parameterSetXml, string parameterSetName)
        {
            var parameterSet = XmlTaskHelper.GetParameterSetOrThrow(parameterSetName);

            return UpdateParameterSetInternal(parameterSetXml, parameterSet);
        }

        public void RemoveParameterSet(string parameterSetName)
        {
            // Throws when no set has this name.
            XmlTaskHelper.GetParameterSetOrThrow(parameterSetName).Remove();
        }

        private static ControlProgramParametersSet CreateParameterSetInternal(ParameterSetXml parameterSetXml)
        {
            var newParameterSet = new ControlProgramParametersSet();

            // Name and Description are assigned inside ExecuteForSupportedLanguages, so the same
            // XML text is written under each language that the action runs for.
            LocalizationManager.ExecuteForSupportedLanguages(() =>
            {
                newParameterSet.Name = parameterSetXml.Name;
                newParameterSet.Description = parameterSetXml.Description;
            });

            // Structures are linked before parameters. Indicator lookup during the parameter
            // update searches the set's LinkedStructures, so work centers named in the same XML
            // need to be linked first.
            UpdateLinkedWorkCenters(parameterSetXml, newParameterSet);
            CreateOrUpdateParameters(parameterSetXml.Parameters, newParameterSet);

            return newParameterSet;
        }

        private static ControlProgramParametersSet UpdateParameterSetInternal(
            ParameterSetXml parameterSetXml,
            ControlProgramParametersSet parameterSet)
        {
            // Same steps as creation, applied to the existing set.
            LocalizationManager.ExecuteForSupportedLanguages(() =>
            {
                parameterSet.Name = parameterSetXml.Name;
                parameterSet.Description = parameterSetXml.Description;
            });

            UpdateLinkedWorkCenters(parameterSetXml, parameterSet);
            CreateOrUpdateParameters(parameterSetXml.Parameters, parameterSet);

            return parameterSet;
        }

        #endregion

        #region REGION Linked Structures

        /// <summary>
        /// Same helper as for control programs, matching on the WorkCenter or Group name of each
        /// structure link.
        /// </summary>
        private static void UpdateLinkedWorkCenters(ParameterSetXml parameterSetXml, ControlProgramParametersSet parameterSet)
        {
            EquipmentBaseCollectionHelper.CreateOrUpdateLinkedEquipment(
                parameterSetXml.WorkCenters,
                parameterSet.LinkedStructures,
                item => item.WorkCenter?.Name,
                item => item.Group?.Name,
                equipment => _ = new ParameterSetToStructureLink(parameterSet, equipment),
                group => _ = new ParameterSetToStructureLink(parameterSet, group));
        }

        #endregion

        #region REGION Parameters

        private static void CreateOrUpdateParameters(ParameterCollectionXml? parameterCollectionXml,
            ControlProgramParametersSet parameterSet)
        {
            // A null collection becomes an empty one locally, unlike the version paths, which
            // write it back to the XML.
            parameterCollectionXml ??= new();
            var existingParameters = parameterSet.Parameters.ToList();
            var collectionValues = new HashSet<string>();

            foreach (var parameterXml in parameterCollectionXml.InnerList)
            {
                if (!collectionValues.Add(parameterXml.Name))
                    throw new InvalidOperationException($"Parameter '{parameterXml.Name}' is duplicated.");

                // The match uses the parameter's current name, so a parameter whose name changes
                // in the XML counts as new, and under Put the old one is removed.
                var parameter = GetEntityByValue(parameterXml.Name, existingParameters, item => item.Name);

                if (parameter is null)
                {
                    // A new parameter is tied to its set through the constructor before its fields
                    // are filled.
                    var newParameter = new ControlProgramParameter(parameterSet);
                    UpdateParameter(parameterXml, newParameter);
                }
                else
                {
                    UpdateParameter(parameterXml, parameter);
                    existingParameters.Remove(parameter);
                }
            }

            if (parameterCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingParameters.ForEach(item => item.Remove());
        }

        /// <summary>
        /// Type, CalculatedExpression and TextValue are overwritten as given, so values missing
        /// from the XML replace existing ones.
        /// </summary>
        private static void UpdateParameter(ParameterXml parameterXml, ControlProgramParameter parameter)
        {
            LocalizationManager.ExecuteForSupportedLanguages(() =>
            {
                parameter.Name = parameterXml.Name;
                parameter.Description = parameterXml.Description;
            });

            parameter.Type = parameterXml.Type;
            parameter.CalculatedExpression = parameterXml.CalculatedExpression;
            parameter.TextValue = parameterXml.TextValue;

            CreateOrUpdateThresholds(parameterXml, parameter);
            CreateOrUpdateLinkedIndicators(parameterXml, parameter);
        }

        private static void CreateOrUpdateThresholds(
            ParameterXml parameterXml,
            ControlProgramParameter parameter)
        {
            parameterXml.Thresholds ??= new();

            // Only thresholds with no Redefinition take part. Redefined ones are never matched,
            // updated or removed by Put. Each is paired with its descriptor name for matching.
            var existingThresholds = parameter.Thresholds.AsEnumerable()
                .Where(threshold => threshold.Redefinition is null)
                .Select(threshold => (Threshold: threshold, Name: threshold.ThresholdDescriptor.Name)).ToList();

            var thresholdCollectionXml = parameterXml.Thresholds;
            var collectionValues = new HashSet<string>();

            foreach (var thresholdXml in thresholdCollectionXml.InnerList)
            {
                // A repeated threshold name throws, with a message that names both the parameter
                // and the threshold.
                if (!collectionValues.Add(thresholdXml.Name))
                    throw new InvalidOperationException($"Found duplicate thresholds " +
                        $"(Parameter = '{parameterXml.Name}', Threshold = '{thresholdXml.Name}').");

                // On a tuple list, a failed lookup returns the default tuple, so a null Threshold
                // field means there is no match.
                var normalThreshold = GetEntityByValue(thresholdXml.Name, existingThresholds, item => item.Name);

                if (normalThreshold.Threshold is null)
                {
                    // The descriptor is resolved only when a threshold is new. An existing one
                    // keeps its descriptor and changes only its value.
                    var descriptor = XmlTaskHelper.GetThresholdDescriptorOrThrow(thresholdXml.Name);
                    _ = new ParameterThreshold
                    {
                        Parameter = parameter,
                        ThresholdDescriptor = descriptor,
                        Value = thresholdXml.Value
                    };
                }
                else
                {
                    normalThreshold.Threshold.Value = thresholdXml.Value;
                    existingThresholds.Remove(normalThreshold);
                }
            }

            // Under Put, remaining thresholds without a Redefinition are removed, while redefined
            // ones stay.
            if (thresholdCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingThresholds.ForEach(item => item.Threshold.Remove());
        }

        /// <summary>
        /// A parameter may link at most one indicator per equipment. Matching therefore uses the
        /// equipment name, not the indicator name.
        /// </summary>
        private static void CreateOrUpdateLinkedIndicators(
            ParameterXml parameterXml,
            ControlProgramParameter parameter)
        {
            parameterXml.Indicators ??= new();
            var existingIndicators = parameter.LinkedIndicators.ToList();
            var indicatorCollectionXml = parameterXml.Indicators;
            // Tracks equipment that has already been seen, so a second indicator on the same
            // equipment throws.
            var linkedEquipments = new HashSet<Equipment>();

            // Note: Related indicators and parameters must be linked to the same parameter set to be valid.

            foreach (var indicatorXml in indicatorCollectionXml.InnerList)
            {
                // The equipment must belong to a structure linked to the parameter's owning set,
                // or an ArgumentException is thrown.
                var equipment = GetLinkedWorkCenterOrThrow(indicatorXml.EquipmentName, parameter.Owner);
                if (!linkedEquipments.Add(equipment))
                    throw new InvalidOperationException($"It is not possible to link 2 or more indicators " +
                        $"of the same equipment '{equipment.Name}' to parameter '{parameterXml.Name}'.");

                var indicator = GetIndicatorOrThrow(indicatorXml.Name, equipment);

                // Matches the existing link by the owner name of its indicator, not by indicator
                // name.
                var linkedIndicator = GetEntityByValue(indicatorXml.EquipmentName, existingIndicators,
                    item => item.Owner.Name);

                if (linkedIndicator is null)
                    parameter.LinkedIndicators.Add(indicator);
                else
                {
                    // For example, if the parameter links indicator T1 of equipment E and the XML
                    // gives T2 on E, T1 is replaced by T2. If the XML gives T1 again, nothing
                    // changes.
                    if (linkedIndicator != indicator)
                    {
                        _ = parameter.LinkedIndicators.Remove(linkedIndicator);
                        parameter.LinkedIndicators.Add(indicator);
                    }

                    existingIndicators.Remove(linkedIndicator);
                }
            }

            // Under Put, indicators left unmatched are unlinked from the parameter.
            if (indicatorCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
                existingIndicators.ForEach(item => parameter.LinkedIndicators.Remove(item));
        }

        /// <summary>
        /// Structure links are scanned in order, and each link's direct work center is checked
        /// before its group's work centers, so the first ordinal match wins.
        /// </summary>
        private static Equipment GetLinkedWorkCenterOrThrow(string workCenterName,
            ControlProgramParametersSet parameterSet)
        {
            // A null name throws ArgumentNullException.
            ArgumentNullException.ThrowIfNull(workCenterName, nameof(workCenterName));

            foreach (var structureLink in parameterSet.LinkedStructures)
            {
                if (workCenterName.Equals(structureLink.WorkCenter?.Name, StringComparison.Ordinal))
                    return structureLink.WorkCenter;

                // A link with no group, or a group with no work centers, gives null here and the
                // scan moves to the next link.
                var nestedItem = structureLink.Group?.WorkCentres
                    ?.ToList()
                    .FirstOrDefault(x => workCenterName.Equals(x.Name, StringComparison.Ordinal));

                if (nestedItem is not null)
                    return nestedItem;
            }

            throw new ArgumentException($"Equipment '{workCenterName}' is not found in linked items.");
        }

        private static Indicator GetIndicatorOrThrow(string indicatorName, Equipment equipment)
        {
            ArgumentNullException.ThrowIfNull(indicatorName, nameof(indicatorName));

            // Null Indicators gives a null list, which GetEntityByValue treats as no match, so the
            // not-found exception follows.
            var indicators = equipment.Indicators
                ?.ToList();
            var item = GetEntityByValue(indicatorName, indicators, item => item.Name);

            return item ?? throw new ArgumentException($"Indicator '{indicatorName}' is not found.");
        }

        #endregion

        /// <summary>
        /// Returns the first entity whose extracted value equals value ordinally. A null or empty
        /// value, or a null list, returns default: null for references, a tuple of nulls for
        /// tuples.
        /// </summary>
        private static T? GetEntityByValue<T>(string value, List<T>? entities, Func<T, string?> extractor)
        {
            if (string.IsNullOrEmpty(value))
                return default;

            if (entities == null)
                return default;

            return entities.FirstOrDefault(x => value.Equals(extractor(x), StringComparison.Ordinal));
        }

        /// <summary>
        /// Stores the injected service used by the control-program and version update paths.
        /// </summary>
        public ControlProgramAndVersionTaskService(IExtraFieldsService extraFieldService)
        {
            this.extraFieldService = extraFieldService;
        }
    }
}
