/*
 * Holds a configuration id plus delegates mapping each basic or derived value to a numeric id.
 */
using System;

namespace DORSANEX.Kpi.Configuration;

public class KpiConfigurationIdentityMapper
{
    public long ConfigurationIdentity;
    public Func<BasicValueConfiguration, long> GetBasicValueIdentity;
    public Func<DerivedValueConfiguration, long> GetDerivedValueIdentity;
}
