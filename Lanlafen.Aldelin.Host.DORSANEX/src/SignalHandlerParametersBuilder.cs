/*
 * Turns a fired signal's context into a flat dictionary of named text values. BuildParameters
 * always records the fire source and the local fire time. For timer fires it adds work-center
 * lists. For event fires with a work center it adds that work center's details,
 * indicator-validation names, a device name and every related event parameter under a tag-prefixed
 * key. FillIndicatorValidationParameters gets its input from
 * TryExtractIndicatorValidationParameters and turns each parseable id into display names through a
 * separate read on the injected executor. The executor is the only shared state, and each call
 * builds a fresh dictionary.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalHandlerParametersBuilder
    {
        /// <summary>
        /// Runs each lookup query inside its own scope via ExecuteRead, so the name lookups below
        /// do not share one database context.
        /// </summary>
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        /// <summary>
        /// Looks first at the event that fired the signal and only then at the related events, so a
        /// validation event that fired the signal wins over one that merely accompanies it. On
        /// false, the out value is null.
        /// </summary>
        private static bool TryExtractIndicatorValidationParameters(SignalFireContext signalContext, [NotNullWhen(true)] out Dictionary<string, string>? indicatorValidationParameters)
        {
            var eventInfo = signalContext.FiredEventInfo;
            // The null-conditional check lets a context without a fired event fall through to the
            // related items instead of throwing.
            if (eventInfo?.EventType == typeof(IndicatorValidationEventInfo))
            {
                indicatorValidationParameters = eventInfo.Parameters;
                return true;
            }

            // Takes the first match in enumeration order. Any later validation events are ignored.
            var indicatorValidationEventInfo = signalContext.RelatedEventInfoItems.FirstOrDefault(x => x.EventType == typeof(IndicatorValidationEventInfo));
            if (indicatorValidationEventInfo != null)
            {
                indicatorValidationParameters = indicatorValidationEventInfo.Parameters;
                return true;
            }

            indicatorValidationParameters = null;
            return false;
        }

        private void FillIndicatorValidationParameters(SignalFireContext signalContext, Dictionary<string, string> parameters)
        {
            // When no validation event exists, the dictionary is left exactly as BuildParameters
            // filled it.
            if (!TryExtractIndicatorValidationParameters(signalContext, out Dictionary<string, string>? indicatorValidationParameters))
                return;

            // Each key is optional and is skipped when it is absent or not parseable.
            // decimal.TryParse uses the current culture, so a value such as "1,5" parses
            // differently depending on the host locale.
            if (indicatorValidationParameters.TryGetValue("ThresholdValue", out var thresholdValueStr) && decimal.TryParse(thresholdValueStr, out var thresholdValue))
            {
                // These keys never match the ones BuildParameters adds beforehand, so Add does not
                // throw on a duplicate here.
                parameters.Add("ThresholdValue", ValidationHelper.Format(thresholdValue));
            }

            if (indicatorValidationParameters.TryGetValue("ControlProgramVersionId", out var controlProgramVersionIdStr) && long.TryParse(controlProgramVersionIdStr, out var controlProgramVersionId))
            {
                // Projects only the two names into an anonymous type, so the query reads just
                // those columns rather than loading the whole version entity.
                var controlProgramInfo = dbContextExecutor.ExecuteRead(dbContext =>
                    dbContext.Session.Query.All<VersionOfControlProgram>().Where(version => version.Id == controlProgramVersionId)
                        .Select(version => new
                        {
                            ControlProgramName = version.ControlProgram.Name,
                            ControlProgramVersionName = version.Name
                        }).FirstOrDefault()
                );
                // An id that parses but matches no row adds neither key, so template consumers see
                // both names or neither.
                if (controlProgramInfo != null)
                {
                    parameters.Add("ControlProgramName", controlProgramInfo.ControlProgramName);
                    parameters.Add("ControlProgramVersionName", controlProgramInfo.ControlProgramVersionName);
                }
            }

            // Unlike the version and parameter lookups, a missing row here still adds the key,
            // with a null value from FirstOrDefault.
            if (indicatorValidationParameters.TryGetValue("SubprogramId", out var subprogramIdStr) && long.TryParse(subprogramIdStr, out var subprogramId))
            {
                var subprogramName = dbContextExecutor.ExecuteRead(dbContext =>
                    dbContext.Session.Query.All<ReferenceBookOfSubprograms>().Where(subprogram => subprogram.Id == subprogramId).Select(subprogram => subprogram.Name).FirstOrDefault()
                );
                parameters.Add("SubprogramName", subprogramName);
            }

            if (indicatorValidationParameters.TryGetValue("ParameterId", out var parameterIdStr) && long.TryParse(parameterIdStr, out var parameterId))
            {
                var parameterInfo = dbContextExecutor.ExecuteRead(dbContext =>
                    dbContext.Session.Query.All<ControlProgramParameter>().Where(parameter => parameter.Id == parameterId)
                        .Select(parameter => new
                        {
                            ParameterSetName = parameter.Owner.Name,
                            ParameterName = parameter.Name
                        }).FirstOrDefault()
                );
                if (parameterInfo != null)
                {
                    parameters.Add("ParameterSetName", parameterInfo.ParameterSetName);
                    parameters.Add("ParameterName", parameterInfo.ParameterName);
                }
            }

            // Same pattern as the subprogram lookup: an unknown indicator id adds IndicatorName
            // with a null value.
            if (indicatorValidationParameters.TryGetValue("IndicatorId", out var indicatorIdStr) && long.TryParse(indicatorIdStr, out var indicatorId))
            {
                var indicatorName = dbContextExecutor.ExecuteRead(dbContext =>
                    dbContext.Session.Query.All<Indicator>().Where(indicator => indicator.Id == indicatorId).Select(indicator => indicator.Name).FirstOrDefault()
                );
                parameters.Add("IndicatorName", indicatorName);
            }

            if (indicatorValidationParameters.TryGetValue("ThresholdDescriptorId", out var thresholdDescriptorIdStr) && long.TryParse(thresholdDescriptorIdStr, out var thresholdDescriptorId))
            {
                var thresholdDescriptorName = dbContextExecutor.ExecuteRead(dbContext =>
                    dbContext.Session.Query.All<ThresholdDescriptor>().Where(thresholdDescriptor => thresholdDescriptor.Id == thresholdDescriptorId).Select(thresholdDescriptor => thresholdDescriptor.Name)
                        .FirstOrDefault()
                );
                // The source key ends in DescriptorId, but the output key is ThresholdName.
                parameters.Add("ThresholdName", thresholdDescriptorName);
            }
        }

        public SignalHandlerParametersBuilder(IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.dbContextExecutor = dbContextExecutor;
        }

        /// <summary>
        /// Every call starts from an empty dictionary. Because Add throws on duplicates, each key
        /// here is added at most once per branch.
        /// </summary>
        public Dictionary<string, string> BuildParameters(SignalFireContext signalContext)
        {
            var parameters = new Dictionary<string, string>();

            parameters.Add("FireReason", signalContext.FireSource.ToString());
            // FireTimeStamp and FireTime receive the same local-time text, formatted with the
            // current culture.
            parameters.Add("FireTimeStamp", signalContext.FireTimeStamp.ToLocalTime().ToString());
            parameters.Add("FireTime", signalContext.FireTimeStamp.ToLocalTime().ToString());

            // Sources other than Timer and EventInfo add nothing beyond the three keys above.
            switch (signalContext.FireSource)
            {
                case SignalFireSource.Timer:
                    {
                        // Only EquipmentNames keeps duplicates. For two centers named Press and
                        // Lathe in Shop A, the three keys become "Press, Lathe", "Shop A / Press,
                        // Shop A / Lathe" and "Shop A".
                        parameters.Add("EquipmentNames", string.Join(", ", signalContext.WorkCenters.Select(e => e.Name)));
                        parameters.Add("EquipmentFullNames", string.Join(", ", signalContext.WorkCenters.Select(e => e.DepartmentName + " / " + e.Name).Distinct()));
                        parameters.Add("DepartmentNames", string.Join(", ", signalContext.WorkCenters.Select(e => e.DepartmentName).Distinct()));
                    }
                    break;
                case SignalFireSource.EventInfo:
                    {
                        // An event-driven fire without a work center gets only the three common
                        // keys, with no indicator or device data.
                        if (signalContext.WorkCenter != null)
                        {
                            parameters.Add("EquipmentName", signalContext.WorkCenter.Name);
                            parameters.Add("EquipmentId", signalContext.WorkCenter.Id.ToString());
                            parameters.Add("EquipmentDescription", signalContext.WorkCenter.Description);
                            parameters.Add("EquipmentFullName", signalContext.WorkCenter.DepartmentName + " / " + signalContext.WorkCenter.Name);
                            parameters.Add("DepartmentName", signalContext.WorkCenter.DepartmentName);

                            // Runs before the related-event loop. That loop writes through the
                            // indexer, so a related parameter whose prefixed key equals one of
                            // these names would overwrite it.
                            FillIndicatorValidationParameters(signalContext, parameters);

                            // The recursion walks the device tree depth-first from the root. It
                            // keys each device by its class text followed by its identifier, so
                            // class A with identifier 12 becomes "A12". A repeated key keeps the
                            // name visited last.
                            var deviceValues = Query.Single<Equipment>(signalContext.WorkCenter.Id);
                            var deviceNameCache = new Dictionary<string, string>();
                            void BuildCache(Device device)
                            {
                                var index = device.Class.ToString() + device.Identifier.ToString();
                                deviceNameCache[index] = device.Name;
                                foreach (var child in device.Children)
                                {
                                    BuildCache(child);
                                }
                            }

                            BuildCache(deviceValues.RootDevice);

                            foreach (var eventInfo in signalContext.RelatedEventInfoItems)
                            {
                                var eventType = eventInfo.EventType;
                                var eventInfoParameters = eventInfo.Parameters;

                                // A missing Class or Number becomes an empty string, so the lookup
                                // key is built from whatever part is present.
                                if (!eventInfoParameters.TryGetValue("Class", out string classStr))
                                {
                                    classStr = string.Empty;
                                }
                                if (!eventInfoParameters.TryGetValue("Number", out string numberStr))
                                {
                                    numberStr = string.Empty;
                                }

                                var eventTypeTagName = EventInfoDescriptionTagCollection.GetEventTypeTagName(eventType);
                                // Mirrors the cache key built above. An event with Class "A" and
                                // Number "12" finds the device cached as "A12".
                                var index = classStr + numberStr;
                                if (deviceNameCache.TryGetValue(index, out var deviceName))
                                {
                                    // DeviceName is overwritten on every iteration, so with
                                    // several related events the value from the last one remains.
                                    parameters["DeviceName"] = deviceName;
                                }
                                else
                                {
                                    parameters["DeviceName"] = "DeviceName undefined";
                                }
                                foreach (var p in eventInfoParameters)
                                {
                                    // Prefixing with the event type tag keeps parameters of
                                    // different event types apart, for example Tag.Class. Two
                                    // events of the same type overwrite each other's values.
                                    var key = $"{eventTypeTagName}.{p.Key}";
                                    parameters[key] = p.Value;
                                }
                            }
                        }
                        break;
                    }
            }
            return parameters;
        }
    }
}
