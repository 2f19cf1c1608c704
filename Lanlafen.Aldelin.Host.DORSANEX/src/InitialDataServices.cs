/*
 * Runs every registered IDataInitializer in each application run and records in InitializedData
 * which ones have completed first initialization. An initializer is identified by
 * INamedDataInitializer.Name when set, else by its DataInitializerAttribute name; unnamed ones are
 * skipped with a warning. An unrecorded name gets OnInitialize and is recorded only on success, so
 * a failed initializer is retried on the next run; a recorded name gets OnStart instead.
 * Exceptions from either are logged and do not stop the loop.
 */
using System.Reflection;
using Lanlafen.Orm;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[AttributeUsage(AttributeTargets.Class)]
public class DataInitializerAttribute : Attribute
{
    private string name;

    public string Name => name;

    /// <summary>
    /// Name is the key stored in InitializedData; changing it makes the service treat the
    /// initializer as new and run OnInitialize again.
    /// </summary>
    public DataInitializerAttribute(string name)
    {
        this.name = name;
    }

    public DataInitializerAttribute(string name, string removeInVersion)
        : this(name)
    {

    }
}

public class InitialDataService
{
    private readonly ILogger logger;
    private readonly IEnumerable<IDataInitializer> initializers;

    public void Initialize()
    {
        logger.LogInformation("Data initialization started...");

        foreach (var dataInitializer in initializers)
        {
            var uniqueName = GetInitializerName(dataInitializer);

            if (uniqueName == null)
            {
                logger.LogWarning("DataInitializerAttribute not found for class {dataInitializer}", dataInitializer);

                continue;
            }

            if (!IsInitialize(uniqueName))
            {
                logger.LogInformation("Initialize {uniqueName}", uniqueName);

                if (InitializeData(dataInitializer))
                {
                    AddInitializedData(uniqueName);
                }
            }
            else
            {
                logger.LogInformation("Upgrade {uniqueName}", uniqueName);

                UpgradeData(dataInitializer);
            }
        }

        logger.LogInformation("Data initialization completed");
    }

    private string GetInitializerName(IDataInitializer dataInitializer)
    {
        // The attribute is read from the runtime type; since it does not allow multiple uses,
        // SingleOrDefault sees at most one.
        string NameInAttribute()
        {
            var uniqueNameAttr =
                dataInitializer.GetType().GetCustomAttributes<DataInitializerAttribute>().SingleOrDefault();

            return uniqueNameAttr?.Name;
        }

        var namedInitializer = dataInitializer as INamedDataInitializer;
        if (namedInitializer == null)
        {
            return NameInAttribute();
        }

        // A named initializer whose Name is null falls back to the attribute.
        return namedInitializer.Name ?? NameInAttribute();
    }

    private void UpgradeData(IDataInitializer dataInitializer)
    {
        try
        {
            dataInitializer.OnStart();
            logger.LogInformation("Upgrade data completed.");
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Upgrade data failed.");
        }
    }

    private bool InitializeData(IDataInitializer dataInitializer)
    {
        try
        {
            dataInitializer.OnInitialize();
            logger.LogInformation("Initialization completed: {dataInitializerName}", dataInitializer.GetType().Name);

            return true;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Initialization failed: {dataInitializerName}", dataInitializer.GetType().Name);

            return false;
        }
    }

    private bool IsInitialize(string initializeDataAttributeName)
    {
        return Query.All<InitializedData>().Any(id => id.Name == initializeDataAttributeName);
    }

    private void AddInitializedData(string initializeDataAttributeName)
    {
        // Re-checking before the insert means this method adds no second row for a name that
        // appeared after IsInitialize ran.
        var isAdded =
            Query.All<InitializedData>().Any(id => id.Name == initializeDataAttributeName);

        if (!isAdded)
        {
            new InitializedData(initializeDataAttributeName);
        }
    }

    public InitialDataService(IEnumerable<IDataInitializer> initializers, ILogger<InitialDataService> logger)
    {
        this.initializers = initializers;
        this.logger = logger;
    }
}
