/*
 * Serves configurations from a repository and normalizes each one that GetList, GetGrid or Get
 * returns. Normalizing turns the equipment and basic-value collections into arrays and fetches
 * indicator items for the equipment ids. It then rewrites every basic value whose content begins
 * with "indicator". Add resets ids before storing, and Update and Delete go straight to the
 * repository.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;

namespace DORSANEX.Kpi.Services;

public class ConfigurationsService
{
    private readonly IRepositoryBase<Contracts.Configuration, Contracts.Configuration> repository;
    private readonly IBasicValuesApi basicValuesApi;

    public ConfigurationsService(IRepositoryBase<Contracts.Configuration, Contracts.Configuration> repository, IBasicValuesApi basicValuesApi)
    {
        this.repository = repository;
        this.basicValuesApi = basicValuesApi;
    }

    private void EnsureConfigurationIsCorrect(Contracts.Configuration configuration)
    {
        // Materializing once means the id list and the stored collection come from the same
        // enumeration.
        var workCenters = configuration.Equipment.ToArray();
        configuration.Equipment = workCenters;

        var workCenterIds = workCenters.Select(workCenter => workCenter.Id).ToArray();
        // Blocks until the lookup finishes, and one call per configuration serves all of its basic
        // values.
        var indicatorItems = basicValuesApi.GetWorkCenterIndicatorItemsAsync(workCenterIds).GetAwaiter().GetResult();
        
        // Storing the array back keeps the content edits below on the objects the configuration
        // holds.
        configuration.BasicValues = configuration.BasicValues.ToArray();
        foreach (var basicValue in configuration.BasicValues)
        {
            if (basicValue.Content.StartsWith("indicator"))
                basicValue.Content =
                    BasicValueIndicatorsProcessor.NormalizeBasicValueContent(indicatorItems, workCenterIds,
                        basicValue.Content);
        }
    }

    public Contracts.Configuration Add(Contracts.Configuration dto)
    {
        // This discards any ids the caller sent, on the configuration and on each derived and
        // basic value.
        dto.Id = -1;
        foreach (var valueDescription in dto.DerivedValues)
        {
            valueDescription.Id = -1;
        }

        foreach (var basicValue in dto.BasicValues)
        {
            basicValue.Id = -1;
        }
        
        return repository.Add(dto);
    }

    public List<Contracts.Configuration> GetList()
    {
        var configurations = repository.Get().ToList(); 
        foreach (var configuration in configurations)
        {
            EnsureConfigurationIsCorrect(configuration);
        }
        return configurations;
    }

    public GridRequestResult<Contracts.Configuration> GetGrid(GridRequestOptions gridRequestOptions)
    {
        // Only the rows in the returned result are normalized.
        var result = repository.Get().ToGridRequestResult(gridRequestOptions);
        foreach (var d in result.Data)
        {
            EnsureConfigurationIsCorrect(d);
        }
        return result;
    }

    public Contracts.Configuration Get(long id)
    {
        var configuration = repository.Get(id);
        EnsureConfigurationIsCorrect(configuration);
        return configuration;
    }

    public void Delete(long id)
    {
        repository.Delete(id);
    }

    public Contracts.Configuration Update(Contracts.Configuration configuration)
    {
        // Unlike the reads, this saves the configuration as given, with no normalization or id
        // reset.
        return repository.Update(configuration);
    }
}
