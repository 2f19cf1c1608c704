/*
 * Collects counter definitions for one Windows multi-instance performance counter category and
 * creates the category on Dispose. RegisterCounter only adds a definition and returns a handle
 * whose instances are opened on first lookup, which relies on the category that Dispose creates.
 * Dispose replaces any existing category of the same name with the collected set.
 */
using System;
using System.Diagnostics;
using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public sealed class MultiInstanceCategoryRegistrationScope : IMultiInstanceCategoryRegistrationScope
{
    private readonly string categoryName;
    private readonly string categoryHelp;
    private readonly ILogger logger;

    private readonly CounterCreationDataCollection collection = new();

    internal MultiInstanceCategoryRegistrationScope(string categoryName, string categoryHelp, ILogger logger)
    {
        this.categoryName = categoryName;
        this.categoryHelp = categoryHelp;
        this.logger = logger;

        this.logger.LogDebug("Begin register multi instance category '{categoryName}':", categoryName);
    }

    public IMultiInstancePerformanceCounter RegisterCounter(string name, string help, DorsanexPerformanceCounterType counterType)
    {
        // Map() converts the counter type here, so an unsupported type throws before anything is
        // added.
        collection.Add(new CounterCreationData(name, help, counterType.Map()));
        logger.LogDebug("\tCounter '{name}' ({counterType}) added.", name, counterType);

        return new MultiInstancePerformanceCounter(categoryName, name);
    }

    public void Dispose()
    {
        logger.LogDebug("Completing register multi instance category '" + categoryName + "':");

        try
        {
            if (PerformanceCounterCategory.Exists(categoryName))
            {
                PerformanceCounterCategory.Delete(categoryName);
                logger.LogDebug("\tCategory deleted.");
            }

            PerformanceCounterCategory.Create(categoryName, categoryHelp, PerformanceCounterCategoryType.MultiInstance, collection);
            logger.LogDebug("\tCategory created.");
        }
        catch(Exception e)
        {
            // Failures are logged and not rethrown, so the caller continues without the category.
            logger.LogError(e, "Error registering performance counter category");
        }
    }
}
