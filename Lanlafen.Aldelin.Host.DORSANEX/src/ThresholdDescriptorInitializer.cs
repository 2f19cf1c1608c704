/*
 * Seeds threshold descriptors from predefined data keyed by unit identifier, only while the table
 * is empty.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ThresholdDescriptorInitializer")]
    public class ThresholdDescriptorInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
            if (Query.All<ThresholdDescriptor>().Any())
                return;

            // Each predefined pair becomes one descriptor. Its InnerGuid is the key, and its Name,
            // Color, Type, TolerantValue, Severity and SortOrder are copied from the info record.
            // SystemDefined is set to true on every seeded row.
            foreach (var (unitIdentifier, info) in PredefinedThresholdDescriptors.PredefinedModels)
            {
                var newEntity = new ThresholdDescriptor
                {
                    InnerGuid = unitIdentifier,
                    Name = info.Name,
                    Color = info.Color,
                    Type = info.Type,
                    TolerantValue = info.TolerantValue,
                    Severity = info.Severity,
                    SortOrder = info.SortOrder,
                    SystemDefined = true
                };
            }
        }


        public void OnStart()
        {
        }
    }
}
