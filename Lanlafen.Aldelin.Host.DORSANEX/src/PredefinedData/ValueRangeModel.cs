/*
 * A named value range with a standard name, colormap and lower and upper bounds held as doubles.
 */
using DORSANEX.Core;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class ValueRangeModel
    {
        internal LanguageValuesModel Name { get; set; }
        internal string StandardName { get; set; }
        internal ValueRangeColormapModel Colormap { get; set; }
        internal double Min { get; set; }
        internal double Max { get; set; }
    }
}
