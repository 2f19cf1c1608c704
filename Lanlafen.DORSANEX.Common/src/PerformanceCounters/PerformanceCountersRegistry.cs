/*
 * Windows performance counter registry. Each registration records the category name and returns a
 * scope that creates the category when disposed. Disposing the registry deletes every recorded
 * category in registration order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public sealed class PerformanceCountersRegistry(ILogger logger) : IPerformanceCountersRegistry
{
    private readonly List<string> registeredCategories = new();

    public void Dispose()
    {
        logger.LogDebug("Deleting performance counter categories:");

        try
        {
            // Deletion runs inside one try, so the first failing category stops the loop and the
            // remaining names are left; the error is logged, not thrown.
            registeredCategories.ForEach(
                x =>
                {
                    PerformanceCounterCategory.Delete(x);
                    logger.LogDebug("\t" + x);
                }
            );
            logger.LogDebug("Deleted performance counter categories.");
        }
        catch(Exception e)
        {
            logger.LogError(e, "Error deleting performance counter categories");
        }
    }

    public ISingleInstanceCategoryRegistrationScope RegisterSingleInstanceCategory(string categoryName, string categoryHelp)
    {
        registeredCategories.Add(categoryName);
        return new SingleInstanceCategoryRegistrationScope(categoryName, categoryHelp, logger);
    }

    public IMultiInstanceCategoryRegistrationScope RegisterMultiInstanceCategory(string catName, string catHelp)
    {
        registeredCategories.Add(catName);
        // As with single-instance registration, the name is recorded for deletion before the
        // multi-instance scope is returned.
        return new MultiInstanceCategoryRegistrationScope(catName, catHelp, logger);
    }
}
