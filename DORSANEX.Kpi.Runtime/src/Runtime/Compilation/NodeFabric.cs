/*
 * Factory the compiler calls to turn basic values, and solved derived values with their built
 * argument nodes, into nodes.
 */
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime.Compilation
{
    public abstract class NodeFabric<T, TTransform>
    {
        public abstract T CreateBasicValueNode(BasicValueConfiguration basicValue);

        public abstract T CreateDerivedValueNode(DerivedValueConfiguration derivedValue, TTransform functionName, T[] arguments);
    }
}
