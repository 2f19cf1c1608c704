/*
 * Maps each indicator placeholder token to a delegate that asks the localization service for a
 * label only when it is invoked, not at construction. DescriptionTagService copies these Items
 * into its merged map and runs the delegates on each request.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorDescriptionTagCollection : IDescriptionTagCollection
{
    /// <summary>
    /// The constants hold the bare tag names, while the dictionary keys wrap the same names in
    /// braces, for example ControlProgramName versus "{ControlProgramName}".
    /// </summary>
    public const string ControlProgramName = "ControlProgramName";
    public const string ControlProgramVersionName = "ControlProgramVersionName";
    public const string SubprogramName = "SubprogramName";
    public const string ParameterSetName = "ParameterSetName";
    public const string ParameterName = "ParameterName";
    public const string IndicatorName = "IndicatorName";
    public const string ThresholdName = "ThresholdName";
    public const string ThresholdValue = "ThresholdValue";
    
    /// <summary>
    /// The setter allows the whole map to be replaced, but DescriptionTagService copies it only
    /// once, when it is constructed, so later replacements do not reach it.
    /// </summary>
    public Dictionary<string, Func<string>> Items { get; set; }

    public IndicatorDescriptionTagCollection(ILocalizationService localizer)
    {
        Items = new Dictionary<string, Func<string>>
        {
            ["{ControlProgramName}"] = () => localizer.Translate("controlProgramNameFull"),
            ["{ControlProgramVersionName}"] = () => localizer.Translate("controlProgramVersionNameFull"),
            ["{SubprogramName}"] = () => localizer.Translate("subprogramNameFull"),
            ["{ParameterSetName}"] = () => localizer.Translate("parameterSetNameFull"),
            ["{ParameterName}"] = () => localizer.Translate("parameterNameFull"),
            ["{IndicatorName}"] = () => localizer.Translate("indicatorName"),
            ["{ThresholdName}"] = () => localizer.Translate("thresholdName"),
            ["{ThresholdValue}"] = () => localizer.Translate("thresholdValue"),
        };
    }
}
