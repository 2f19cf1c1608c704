/*
 * Pairs a value of any type with its string form.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class EnumValueModel<TValue>
{
    public TValue Value { get; set; }
    public string StringValue { get; set; }
}
