/*
 * Supplies default options from a builder delegate. The parameterless constructor uses new
 * TOptions(), and the other constructor takes a custom, non-null builder. Each call invokes the
 * builder again, so it returns a fresh instance unless the builder itself caches one.
 */
using System;

namespace DORSANEX.Core.Options
{
    public class BasicOptionsSetup<TOptions> : IOptionsSetup<TOptions> where TOptions : class, new()
    {
        private readonly Func<TOptions> builder;

        public BasicOptionsSetup()
        {
            builder = () => new TOptions();
        }

        public BasicOptionsSetup(Func<TOptions> builder)
        {
            this.builder = builder ?? throw new ArgumentNullException(nameof(builder));
        }

        public TOptions BuildDefaultOptions() => builder.Invoke();
    }
}
