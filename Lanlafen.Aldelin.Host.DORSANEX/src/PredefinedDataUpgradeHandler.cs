/*
 * Runs the predefined data templates during a host upgrade, after the base upgrade step. It reads
 * the preconfigure flags from the host options and creates one instance of every concrete
 * PredefinedDataTemplate in this assembly through reflection. It then executes the templates whose
 * TemplateType matches each enabled group, in a fixed order: users, then enterprise structure,
 * then productive. The flags are held in a static field, so every instance shares the last value
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.Orm;
using Microsoft.Extensions.Logging.Abstractions;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Knowledge;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PredefinedDataUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        private static PredefinedTemplateType preconfigureOptions;
        public override void OnUpgrade(HostUpgradeContext upgradeContext)
        {
            base.OnUpgrade(upgradeContext);
            var configuration = upgradeContext.ServiceProvider.GetService(typeof (IConfiguration)) as IConfiguration;
            var logFactory = upgradeContext.ServiceProvider.GetService(typeof (ILoggerFactory)) as ILoggerFactory;
            var hostOptions = upgradeContext.ServiceProvider.GetRequiredService<IOptions<DorsanexHostOptions>>().Value;
            var logger = logFactory!.CreateLogger<PredefinedDataUpgradeHandler>();
            
            // The host option is cast to the flags enum so that HasFlag can test each group's bit
            // below.
            preconfigureOptions = (PredefinedTemplateType)hostOptions.PreconfigureOptions;
            // Activator.CreateInstance needs a parameterless constructor on each template type and
            // throws without one. The dictionary's keys are not read; only its values are passed
            // on.
            var templates = typeof (PredefinedDataUpgradeHandler).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(PredefinedDataTemplate).IsAssignableFrom(t)).ToArray()
                .ToDictionary(t=>t, t=>(PredefinedDataTemplate)Activator.CreateInstance(t));
            if (preconfigureOptions.HasFlag(PredefinedTemplateType.UsersPath))
            {
                InvokeTemplates(templates.Values, PredefinedTemplateType.UsersPath);
            }
            if (preconfigureOptions.HasFlag(PredefinedTemplateType.EnterpriseStructPath))
            {
                InvokeTemplates(templates.Values, PredefinedTemplateType.EnterpriseStructPath);
            }
            // The productive group also needs the enterprise structure flag. For example, options
            // with only ProductivePath set run nothing here.
            if (preconfigureOptions.HasFlag(PredefinedTemplateType.EnterpriseStructPath) && preconfigureOptions.HasFlag(PredefinedTemplateType.ProductivePath))
            {
                InvokeTemplates(templates.Values, PredefinedTemplateType.ProductivePath);
            }
        }


        private static void InvokeTemplates(IEnumerable<PredefinedDataTemplate> templates, PredefinedTemplateType templatesType)
        {
            foreach (var template in templates.Where(t=>t.TemplateType == templatesType))
            {
                // Every template's Execute receives null as its argument.
                template.Execute(null);
            }
        }

    }
}
