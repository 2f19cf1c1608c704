using Lanlafen.DORSANEX.Swagger;
using Microsoft.AspNetCore.Http;
using Microsoft.OData.Edm;
using Swashbuckle.AspNetCore.SwaggerGen;
using Xunit;

namespace HostLibraries.Tests;

public class ODataCodegenTests
{
  private static IEdmModel ShopModel()
  {
    var model = new EdmModel();
    var product = new EdmEntityType("Shop", "Product");
    product.AddKeys(product.AddStructuralProperty("Id", EdmPrimitiveTypeKind.Int64, false));
    product.AddStructuralProperty("Name", EdmPrimitiveTypeKind.String);
    model.AddElement(product);
    var container = new EdmEntityContainer("Shop", "Container");
    container.AddEntitySet("Products", product);
    model.AddElement(container);
    return model;
  }

  private static async Task<(int Status, string Body)> GetAsync(ODataCodegenMiddleware middleware, string path)
  {
    var context = new DefaultHttpContext();
    context.Request.Method = "GET";
    context.Request.Path = path;
    context.Response.Body = new MemoryStream();
    await middleware.Invoke(context);
    return (context.Response.StatusCode, System.Text.Encoding.UTF8.GetString(((MemoryStream)context.Response.Body).ToArray()));
  }

  [Fact]
  public async Task CodegenEndpointAnswersACSharpClientForARegisteredModelAndNotFoundOtherwise()
  {
    var provider = new ODataSwaggerProvider(new SwaggerGeneratorOptions(), null, null);
    provider.Register("shop", ShopModel());
    var middleware = new ODataCodegenMiddleware(_ => Task.CompletedTask, provider);

    var (status, body) = await GetAsync(middleware, "/codegen/odata/cs/shop");
    Assert.Equal(200, status);
    Assert.Contains("public partial class Product", body);
    Assert.Contains("ProductsGetAsync", body);

    Assert.Equal(404, (await GetAsync(middleware, "/codegen/odata/cs/other")).Status);
    Assert.Equal(404, (await GetAsync(middleware, "/codegen/odata/ts/shop")).Status);
  }
}
