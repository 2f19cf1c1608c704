
/*
 * Runs as the "ExtraFields" data initializer. OnInitialize does nothing, and OnStart asks the
 * injected extra-fields service to complete its pending states, so this work happens only at
 * start.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("ExtraFields")]
    public class ExtraFieldsDataInitializer : IDataInitializer
    {
        private readonly IExtraFieldsService fieldsService;

        public void OnInitialize()
        {
        }

        public void OnStart()
        {
            this.fieldsService.CompletePendingStates();
        }

        public ExtraFieldsDataInitializer(IExtraFieldsService fieldsService)
        {
            this.fieldsService = fieldsService;
        }
    }
}
