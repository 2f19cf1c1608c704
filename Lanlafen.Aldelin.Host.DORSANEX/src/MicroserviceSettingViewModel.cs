/*
 * Adds the routes of a microservice to the base view model. The collection starts as an empty
 * list, so it is never null unless someone assigns null.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingViewModel : MicroserviceSettingBaseViewModel
    {
        public IReadOnlyCollection<MicroserviceRouteSettingViewModel> Routes { get; set; } = new List<MicroserviceRouteSettingViewModel>();
    }
}
