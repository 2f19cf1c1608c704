/*
 * Registers the SimplifyJobStatuses initializer, whose OnInitialize and OnStart both do nothing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("SimplifyJobStatuses")]
    public class SimplifyJobStatusesDataInitializer : IDataInitializer
    {
        public void OnInitialize()
        {
        }

        public void OnStart()
        {
        }
    }
}
