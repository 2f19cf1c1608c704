/*
 * Id-bearing name/value record that implements IIdContainer. Both strings may be null.
 */
using DORSANEX.Core.Contracts;
using JetBrains.Annotations;

namespace DORSANEX.Core.Options
{
    public class ApplicationOptionsDto : IIdContainer
    {
        public long Id { get; set; }

        [CanBeNull]
        public string Name { get; set; }

        [CanBeNull]
        public string Value { get; set; }
    }
}
