/*
 * Immutable record holding a shift's Guid, color string and LanguageValuesModel name.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    public record ShiftNameModel(Guid Guid, string Color, LanguageValuesModel Name);
}
