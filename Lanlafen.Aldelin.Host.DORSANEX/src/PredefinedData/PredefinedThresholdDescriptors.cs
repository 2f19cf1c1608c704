/*
 * Defines the nominal, minimum and maximum threshold descriptors, each keyed by a fixed public
 * GUID while the descriptor models themselves stay internal. The models and their ResourceManager
 * name lookups are built once, at type initialization.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    //Константы описывают предопределенные базовые дескрипторы порогов

    public static class PredefinedThresholdDescriptors
    {
        /// <summary>
        /// These GUIDs are static readonly rather than const because Guid cannot be a constant.
        /// They are declared above PredefinedModels because static initializers run in textual
        /// order, and moving the list above them would make it capture unset default values.
        /// </summary>
        public static readonly Guid NominalThresholdDescriptorInnerGuid = new("91423A0A-EC98-44BA-B070-FCE1A72F2ED4");
        public static readonly Guid MinThresholdDescriptorInnerGuid = new("79B997DD-1751-4CA6-BDB7-8A88DB59925D");
        public static readonly Guid MaxThresholdDescriptorInnerGuid = new("4F8F04A2-F392-4465-858B-CE62B99097AB");

        /// <summary>
        /// Minimum and maximum are tolerant and have High severity, while nominal is neither.
        /// SortOrder runs 10, 20, 30.
        /// </summary>
        internal static IReadOnlyList<(Guid, ThresholdDescriptorBaseModel)> PredefinedModels { get; } = new (Guid, ThresholdDescriptorBaseModel)[]
        {(
             NominalThresholdDescriptorInnerGuid,
             new ThresholdDescriptorBaseModel
             {
                 Name = ResourceManager.GetString("nominalValue"),
                 Color = "#3d9e1e",
                 Type = ThresholdType.Nominal,
                 TolerantValue = false,
                 Severity = ThresholdSeverity.Undefined,
                 SortOrder = 10
             }
         ),
         (
            MinThresholdDescriptorInnerGuid,
            new ThresholdDescriptorBaseModel
            {
                Name = ResourceManager.GetString("minimum"),
                Color = "#1e899e",
                Type = ThresholdType.Lower,
                TolerantValue = true,
                Severity = ThresholdSeverity.High,
                SortOrder = 20
            }
         ),
         (
            MaxThresholdDescriptorInnerGuid,
            new ThresholdDescriptorBaseModel
            {
                Name = ResourceManager.GetString("max"),
                Color = "#9e331e",
                Type = ThresholdType.Upper,
                TolerantValue = true,
                Severity = ThresholdSeverity.High,
                SortOrder = 30
            }
         )};
    }
}
