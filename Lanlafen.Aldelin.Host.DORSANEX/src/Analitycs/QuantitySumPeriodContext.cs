/*
 * Merges a quantity into a period context by adding it to the quantity already stored under the
 * same key, instead of replacing it.
 */
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

internal class QuantitySumPeriodContext : PeriodContextAttachResolver
{
    public override void Resolve(PeriodContext periodContext, PeriodContext attachedContext, KeyContext keyContext, string newKeyContextValue)
    {
        var newValue = keyContext.Context as Quantity;
        var attachedKeyContext = periodContext.GetContext(keyContext.Key);
        // Falls back to the base resolver when the incoming value isn't a Quantity or the period
        // holds no context for this key.
        if (newValue == null || attachedKeyContext == null)
        {
            base.Resolve(periodContext, attachedContext, keyContext, newKeyContextValue);
            return;
        }

        var attachedValue = attachedKeyContext?.GetValue<Quantity>() ?? new Quantity(decimal.Zero, decimal.Zero, decimal.Zero);
        var sum = attachedValue + newValue;
        attachedKeyContext.Context = sum;
    }
}
