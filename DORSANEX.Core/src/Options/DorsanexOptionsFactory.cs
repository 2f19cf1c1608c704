/*
 * Options factory that ignores the requested name and returns the application options service's
 * current value. Every name therefore resolves to the same options value.
 */
using Microsoft.Extensions.Options;

namespace DORSANEX.Core.Options
{
    public class DorsanexOptionsFactory<T> : IOptionsFactory<T> where T : class, new()
    {
        private readonly IApplicationOptionsService<T> optionsService;

        public DorsanexOptionsFactory(IApplicationOptionsService<T> optionsService)
        {
            this.optionsService = optionsService;
        }

        public T Create(string name)
        {
            return optionsService.Get();
        }
    }
}
