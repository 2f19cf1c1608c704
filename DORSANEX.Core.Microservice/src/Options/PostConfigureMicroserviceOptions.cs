using System;
using Microsoft.Extensions.Options;

namespace DORSANEX.Core.Microservice.Options
{
    /// <summary>
    /// Логика пост-конфигурирования <see cref="MicroserviceOptions"/>.
    /// </summary>
    public class PostConfigureMicroserviceOptions : IPostConfigureOptions<MicroserviceOptions>
    {
        private const string DorsanexHostVariable = "DORSANEX_HOST";

        public void PostConfigure(string name, MicroserviceOptions options)
        {

            // Configured values win; DORSANEX_HOST is read only when nothing was configured.
            if (options.HostApiAddress is null)
            {
                var envData = Environment.GetEnvironmentVariable(DorsanexHostVariable);
                // An empty variable is ignored, so HostApiAddress stays null and the gateway host
                // is used instead.
                if (!string.IsNullOrEmpty(envData))
                {
                    options.HostApiAddress = envData;
                }
            }
        }
    }
}
