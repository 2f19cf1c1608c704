/*
 * Wraps an API source so each fetching task added through it first gets the configuration's delay
 * rule applied before it reaches the wrapped source.
 */
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public static class ApiSourceExtensions
    {
        public static IApiSource BindToConfiguration(this IApiSource src, KpiConfiguration configuration) => new ApiSourceWrapper(src, configuration);

        private class ApiSourceWrapper : IApiSource
        {
            private readonly IApiSource src;
            private readonly KpiConfiguration configuration;

            public ApiSourceWrapper(IApiSource src, KpiConfiguration configuration)
            {
                this.src = src;
                this.configuration = configuration;
            }

            /// <summary>
            /// The wrapped source receives the task returned by WithDelay, not the caller's task,
            /// and the wrapper keeps no state beyond its two references.
            /// </summary>
            public void AddTask(FetchingTask task) => src.AddTask(task.WithDelay(configuration.DelayRule));
        }
    }

}
