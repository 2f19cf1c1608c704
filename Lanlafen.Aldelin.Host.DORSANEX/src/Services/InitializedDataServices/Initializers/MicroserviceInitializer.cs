/*
 * Registers microservices at host startup from two sources, then synchronizes the ones that need
 * it. OnStart first reads Install.Config for locally installed microservices and registers each as
 * http on localhost with its configured web port. It then registers the microservices given in the
 * host options. Last, it synchronizes each stored microservice that is not already synchronized
 * and not disabled. OnInitialize only calls OnStart, so both lifecycle hooks run the same sequence
 * against the repository and sync service, each reached through an in-scope executor.
 */
using DORSANEX.Core.Configuration;
using DORSANEX.Core.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("MicroserviceInitializer")]
    public class MicroserviceInitializer : IDataInitializer
    {
        private readonly IInScopeExecutor<IMicroserviceSettingsRepository> microserviceExecutor;
        private readonly IInScopeExecutor<IMicroserviceSettingSyncService> microserviceSyncExecutor;
        private readonly DorsanexHostOptions dorsanexHostOptions;
        private readonly ILogger logger;
        private readonly IServiceFolderProvider serviceFolderProvider;

        public MicroserviceInitializer(IInScopeExecutor<IMicroserviceSettingsRepository> microserviceExecutor,
            IInScopeExecutor<IMicroserviceSettingSyncService> microserviceSyncExecutor,
            IOptions<DorsanexHostOptions> dorsanexHostOptions, ILogger<MicroserviceInitializer> logger, IServiceFolderProvider serviceFolderProvider)
        {
            this.microserviceExecutor = microserviceExecutor;
            this.microserviceSyncExecutor = microserviceSyncExecutor;
            this.dorsanexHostOptions = dorsanexHostOptions.Value;
            this.logger = logger;
            this.serviceFolderProvider = serviceFolderProvider;
        }

        public void OnInitialize()
        {
            OnStart();
        }

        public void OnStart()
        {
            // The three steps share one try block, so an exception that escapes one of them skips
            // the later steps and is only logged; for example, a malformed Install.Config that
            // makes XDocument.Load throw means options are never applied.
            try
            {
                AddMicroservicesFromInstallationConfiguration();
                // Options are applied after install.config, so when both sources give the same
                // name, the options call is the last AddOrUpdate made.
                AddMicroservicesFromOptions();
                SynchronizeMicroservicesIfRequired();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error");
            }
        }

        private void SynchronizeMicroservicesIfRequired()
        {
            // ToArray loads the whole list inside the read callback, but Where is lazy and runs
            // later over that array, during the foreach. A state is kept when it is anything other
            // than exactly Synchronized and does not carry the SynchronizationIsDisabled flag, so
            // a state that combines Synchronized with that flag is skipped.
            var microservices =
                microserviceExecutor.ExecuteRead(srv =>
                    srv.Get()
                        .ToArray()
                        .Where(x =>
                            x.SynchronizationState != MicroserviceSynchronizationState.Synchronized &&
                            !x.SynchronizationState.HasFlag(MicroserviceSynchronizationState.SynchronizationIsDisabled)
                        ));

            foreach (var item in microservices)
            {
                try
                {
                    // Wait blocks on each synchronization, so microservices are synchronized one
                    // after another; a failure is caught per item, so the remaining microservices
                    // are still tried.
                    microserviceSyncExecutor.ExecuteAsync(srv => srv.SynchronizeAsync(item.Id)).Wait();
                }
                catch (Exception x)
                {
                    logger.LogError(x, "Unable to synchronize microservice {microserviceSettings}", item.Name);
                }
            }
        }

        private void AddMicroservicesFromInstallationConfiguration()
        {
            // in case of any microservice is missing add it to registered microservices. For example: sso, messenger etc
            var installFile = new FileInfo(Path.Combine((Path.Combine(serviceFolderProvider.LanlafenFolder)), "Install.Config"));
            if (!installFile.Exists)
            {
                return;
            }

            // FileShare.ReadWrite lets the file open even while another process has it open for
            // writing; XDocument reads the bytes only after they pass through XorStream, keyed
            // with the UTF-8 bytes of the fixed string.
            using (var fileStream = installFile.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var xorStream = new XorStream(fileStream, Encoding.UTF8.GetBytes("Strings.Str_Are_You_Sure_To_Cancel_Installation")))
            {
                var document = XDocument.Load(xorStream);
                foreach (var microserviceName in GetMicroservicesNames())
                {
                    // Only direct children of the root are searched, matched by local name without
                    // regard to case; a null name matches nothing and is logged as not found.
                    var microserviceXElement = document.Root.Elements().FirstOrDefault(x => x.Name.LocalName.Equals(microserviceName, StringComparison.OrdinalIgnoreCase));
                    if (microserviceXElement == null)
                    {
                        logger.LogInformation("Unable to find '{microserviceName}' microservice section in install.config", microserviceName);
                        continue;
                    }

                    // Only the exact value "0" skips the microservice; any other value, empty
                    // included, goes on to the port check.
                    var installFlagAttribute = microserviceXElement.Attributes().FirstOrDefault(x => x.Name.LocalName.EndsWith("Install", StringComparison.OrdinalIgnoreCase));
                    if (installFlagAttribute == null)
                    {
                        logger.LogInformation("Unable to find '{microserviceName}' microservice installation flag in install.config", microserviceName);
                        continue;
                    }
                    if (installFlagAttribute.Value == "0")
                    {
                        logger.LogInformation("Microservice '{microserviceName}' is not installed locally . It won't be automatically registered", microserviceName);
                        continue;
                    }

                    // Example: a WebPort-suffixed attribute of "5010" gives port 5010 and http
                    // settings on localhost:5010, while "abc" fails TryParse and is logged as an
                    // error.
                    var portAttribute = microserviceXElement.Attributes().FirstOrDefault(x => x.Name.LocalName.EndsWith("WebPort", StringComparison.OrdinalIgnoreCase));
                    if (portAttribute == null)
                    {
                        logger.LogInformation("Unable to find '{microserviceName}' microservice port value in install.config", microserviceName);
                        continue;
                    }

                    if (!int.TryParse(portAttribute.Value, out var port))
                    {
                        logger.LogError("Unable to parse '{microserviceName}' microservice port value ({portAttributeValue}) from install.config", microserviceName, portAttribute.Value);
                        continue;
                    }

                    try
                    {
                        AddOrUpdate(microserviceName, port);
                        logger.LogInformation("Added microservice {microserviceName} from install.config", microserviceName);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Unable to update or add microservice {microserviceName} at startup from install.config", microserviceName);
                    }
                }
            }
        }

        private void AddMicroservicesFromOptions()
        {
            // A missing entry, an empty address or port 0 counts as not configured and is skipped
            // silently; unlike install.config entries, the host comes from the configured address.
            void Add(string microserviceName, MicroserviceConnectionOptions option)
            {
                if (option == null || String.IsNullOrEmpty(option.Address) || option.Port == 0)
                    return;

                var newMicroserviceSettings = new MicroserviceSettingInternalInputModel()
                {
                    Host = option.Address,
                    Port = option.Port,
                    Name = microserviceName,
                    Scheme = "http"
                };
                try
                {
                    microserviceExecutor.Execute(srv => { srv.AddOrUpdate(newMicroserviceSettings); });
                    logger.LogInformation("Added microservice {microserviceName} from options", microserviceName);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Unable to update or add microservice {microserviceName} at startup from options", microserviceName);
                }
            }
            if (dorsanexHostOptions.Microservices != null)
            {
                Add("ToolManagement", dorsanexHostOptions.Microservices.ToolManagement);
                Add("Audit", dorsanexHostOptions.Microservices.Audit);
                Add("Vnc", dorsanexHostOptions.Microservices.Vnc);
                Add("Messenger", dorsanexHostOptions.Microservices.Messenger);
                Add("KPI", dorsanexHostOptions.Microservices.Kpi);
            }
        }

        /// <summary>
        /// Install.config entries always get localhost and http; only the port comes from the file.
        /// </summary>
        private void AddOrUpdate(string microserviceName, int port)
        {
            var newMicroserviceSettings = new MicroserviceSettingInternalInputModel()
            {
                Host = "localhost",
                Port = port,
                Name = microserviceName,
                Scheme = "http"
            };
            microserviceExecutor.Execute(srv => { srv.AddOrUpdate(newMicroserviceSettings); });
        }

        /// <summary>
        /// Names are the values of every public static field of AvailableMicroservices, const
        /// fields included, converted with ToString.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> GetMicroservicesNames()
        {
            return typeof(AvailableMicroservices)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(x => x.GetValue(null)?.ToString());
        }
    }
}
