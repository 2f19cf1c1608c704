namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dashboard
{
    /// <summary>
    /// Maps dashboards to the requested model types.
    /// </summary>
    public interface IDashboardMapper : IMapperBase
    {
    }
}
