/*
 * Record pairing a tag id with a double, compared by value.
 */
namespace DORSANEX.Kpi.Contracts;

public record TaggedValue(long tag, double value);
