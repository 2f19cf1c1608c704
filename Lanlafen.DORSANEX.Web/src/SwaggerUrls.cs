/*
 * Supplies the Swagger UI's document list: one fixed entry for the common document, plus one entry
 * per microservice in the settings repository. The repository is queried again on each
 * enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using Swashbuckle.AspNetCore.SwaggerUI;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
  public class SwaggerUrls : IEnumerable<UrlDescriptor> {
    private readonly IInScopeExecutor<IReadRepository<MicroserviceSettingBaseViewModel>> microserviceExecutor;
    private readonly List<UrlDescriptor> descriptors;

    public IEnumerator<UrlDescriptor> GetEnumerator() {
      // The fixed entries are copied, so each enumeration starts from them and the stored list
      // never grows.
      var result = new List<UrlDescriptor>(this.descriptors);
      var names = this.microserviceExecutor.ExecuteRead(service => service.Get().Select(x => x.Name).ToArray());
      foreach (var name in names) {
        // For example, a microservice named billing gets /{RoutePrefix}/billing/{FileName}.
        result.Add(new UrlDescriptor { Name = name, Url = $"/{SwaggerConstants.RoutePrefix}/{name}/{SwaggerConstants.FileName}" });
      }

      return result.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return this.GetEnumerator();
    }

    public SwaggerUrls(IInScopeExecutor<IReadRepository<MicroserviceSettingBaseViewModel>> microserviceExecutor) {
      this.microserviceExecutor = microserviceExecutor;
      this.descriptors = new List<UrlDescriptor>(1) {
        new UrlDescriptor { Name = SwaggerConstants.CommonName, Url = $"/{SwaggerConstants.RoutePrefix}/{SwaggerConstants.CommonEndpoint}" }
      };
    }
  }
}
