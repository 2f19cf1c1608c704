/*
 * Builds one Windows single-instance performance counter category. RegisterCounter adds a
 * definition and returns a counter that stays inactive, doing nothing, until Dispose. Dispose then
 * replaces any existing category of that name with the collected definitions and binds every
 * returned counter to it. Updates made before Dispose are therefore lost.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public sealed class SingleInstanceCategoryRegistrationScope : ISingleInstanceCategoryRegistrationScope
{
    private readonly string categoryName;
    private readonly string categoryHelp;
    private readonly ILogger logger;

    private readonly CounterCreationDataCollection collection = new();
    private readonly List<SingleInstancePerformanceCounter> counters = new();

    internal SingleInstanceCategoryRegistrationScope(string categoryName, string categoryHelp, ILogger logger)
    {
        this.categoryName = categoryName;
        this.categoryHelp = categoryHelp;
        this.logger = logger;

        this.logger.LogDebug("Begin register single instance category '{categoryName}':", categoryName);
    }

    public ISingleInstancePerformanceCounter RegisterCounter(string name, string help, DorsanexPerformanceCounterType counterType)
    {
        // Map() throws for an unsupported type before either the definition or the counter is
        // added.
        collection.Add(new CounterCreationData(name, help, counterType.Map()));

        var newCounter = new SingleInstancePerformanceCounter(name);
        counters.Add(newCounter);
        logger.LogDebug("\tCounter '{name}' ({counterType}) added.", name, counterType);

        return newCounter;
    }

    public void Dispose()
    {
        logger.LogDebug("Completing register single instance category '{categoryName}':", categoryName);

        try
        {
            if (PerformanceCounterCategory.Exists(categoryName))
            {
                PerformanceCounterCategory.Delete(categoryName);
                logger.LogDebug("\tCategory deleted.");
            }

            PerformanceCounterCategory.Create(categoryName, categoryHelp, PerformanceCounterCategoryType.SingleInstance, collection);
            logger.LogDebug("\tCategory created.");
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error registering performance counter category: ");
        }

        // Binding runs after the try, so it happens even when creating the category failed; each
        // counter then swallows its own error and stays inactive. Single-instance counters use an
        // empty instance name.
        counters.ForEach(x => x.Initialize(categoryName, string.Empty));
    }
}
