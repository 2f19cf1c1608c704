/*
 * Two classes with the same shape. The view model meets the mapper's constraint through
 * IMicroserviceRouteSettingModel, and the input model meets the factory's through
 * IMicroserviceRouteSettingInputModel. Both refer to the parent by ParentSettingId, and the mapper
 * fills it with 0 when there is no parent.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceRouteSettingViewModel : IMicroserviceRouteSettingModel, IIdContainer
    {
        public long Id { get; set; }

        public string OutgoingRoute { get; set; }

        public string IncomingRoute { get; set; }

        public bool IsSocket { get; set; }

        public MicroserviceHttpMethod HttpMethods { get; set; }

        public long ParentSettingId { get; set; }
    }

    public class MicroserviceRouteSettingInputModel : IMicroserviceRouteSettingInputModel, IIdContainer
    {
        public long Id { get; set; }

        public string OutgoingRoute { get; set; }

        public string IncomingRoute { get; set; }

        public bool IsSocket { get; set; }

        public MicroserviceHttpMethod HttpMethods { get; set; }

        public long ParentSettingId { get; set; }
    }
}
