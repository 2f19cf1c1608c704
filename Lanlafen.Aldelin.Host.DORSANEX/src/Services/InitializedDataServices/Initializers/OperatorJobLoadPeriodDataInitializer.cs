/*
 * Registers a data initializer under the key OperatorJobLoadPeriod. It receives a settings service
 * and a DorsanexSettings instance through its primary constructor and keeps both in fields.
 * OnInitialize and OnStart have empty bodies.
 */
using DORSANEX.Core.Settings;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;

[DataInitializer("OperatorJobLoadPeriod")]
public class OperatorJobLoadPeriodDataInitializer(
    ISettingsService settingsService,
    DorsanexSettings dorsanexSettings)
    : IDataInitializer
{
    private readonly ISettingsService settingsService = settingsService;
    private readonly DorsanexSettings dorsanexSettings = dorsanexSettings;

    public void OnInitialize()
    { }
    
    public void OnStart()
    { }
}
