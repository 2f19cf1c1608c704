/*
 * Serves generated client code as a file download for GET requests whose path matches the codegen
 * route pattern, and passes every other request to the next middleware. Invoke asks
 * RequestingODataDocument to split the path into API type, language and document name, then sends
 * it to RespondOData or RespondOpenApi. Those pick a generator, build the code and hand it to
 * RespondWithGeneratedClient, which writes the headers and body. An InvalidOperationException from
 * either responder, thrown for an unknown model or an unsupported language, becomes a 404 with no
 * body.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using Lanlafen.DORSANEX.ClientGenerator.OData;
using Lanlafen.DORSANEX.ClientGenerator.OpenApi;

namespace Lanlafen.DORSANEX.Swagger;

/// <summary>
/// Middleware to intercept client code generation requests.
/// </summary>
public class ODataCodegenMiddleware
{
  private readonly RequestDelegate next;
  private readonly ODataSwaggerProvider provider;
  /// <summary>
  /// Compiled once per middleware instance and reused for every request.
  /// </summary>
  private readonly Regex requestMatcher = new(CodegenConstants.RequestPattern, RegexOptions.Compiled);

  /// <summary>
  /// Initializes a new instance of the <see cref="ODataCodegenMiddleware"/> class.
  /// </summary>
  /// <param name="next">The next delegate.</param>
  /// <param name="provider">The swagger documents provider.</param>
  public ODataCodegenMiddleware(RequestDelegate next, ODataSwaggerProvider provider)
  {
    this.next = next;
    this.provider = provider;
  }

  /// <summary>
  /// Process current http context.
  /// </summary>
  /// <param name="httpContext">The http context.</param>
  public async Task Invoke(HttpContext httpContext)
  {
    if (!RequestingODataDocument(httpContext.Request, out var type, out var lang, out var documentName)) {
      await next(httpContext);
      return;
    }

    try {
      // The regex only admits "odata" or "oas" as the type, so these two cases cover every match.
      switch (type) {
        case CodegenConstants.OpenApiRoutePrefix:
          await RespondOpenApi(httpContext.Response, lang, documentName, provider);
          break;
        case CodegenConstants.ODataRoutePrefix:
          await RespondOData(httpContext.Response, lang, documentName, provider);
          break;
      }
    }
    catch (InvalidOperationException) {
      RespondWithNotFound(httpContext.Response);
    }
  }

  private Task RespondOData(HttpResponse response, string lang, string documentName, ODataSwaggerProvider provider)
  {
    var generator = new ClientGenerator.OData.CodeProvider();
    // The model name is matched case-insensitively, so "Default" and "default" find the same
    // entry.
    var model = provider.Models.FirstOrDefault(x => string.Equals(x.Item1, documentName, StringComparison.InvariantCultureIgnoreCase));
    if (model == null) {
      throw new InvalidOperationException($"Model for {documentName} not found");
    }

    if (lang == CodegenConstants.CSharpLanguagePrefix) {
      generator.TryGenerateCSharpCode(model.Item2, out var code, out _);
      return RespondWithGeneratedClient(response, code, "." + CodegenConstants.CSharpLanguagePrefix);
    }

    // OData models only get C# output, so a "ts" request ends here and Invoke answers 404.
    throw new InvalidOperationException($"Unsupported language: {lang}");
  }

  private Task RespondOpenApi(HttpResponse response, string lang, string documentName, ODataSwaggerProvider provider)
  {
    var generator = new ClientGenerator.OpenApi.CodeProvider();
    var document = provider.GetSwagger(documentName);

    if (lang == CodegenConstants.CSharpLanguagePrefix) {
      var code = generator.GenerateCSharpCode(document);
      return RespondWithGeneratedClient(response, code, "." + CodegenConstants.CSharpLanguagePrefix);
    }

    if (lang == CodegenConstants.TypeScriptLanguagePrefix) {
      var code = generator.GenerateTScriptCode(document);
      return RespondWithGeneratedClient(response, code, ".ts");
    }

    throw new InvalidOperationException($"Unsupported language: {lang}");
  }

  private bool RequestingODataDocument(HttpRequest request, out string type, out string lang, out string documentName)
  {
    type = null;
    lang = null;
    documentName = null;

    // Only GET is supported for now
    if (!string.Equals(request.Method, HttpMethods.Get, StringComparison.InvariantCultureIgnoreCase)) {
      return false;
    }

    // Example: "/codegen/oas/ts/my%20api" gives type "oas", lang "ts" and documentName "my%20api".
    // The ".+" group is greedy, so a name may itself contain slashes.
    var match = requestMatcher.Match(request.Path);
    if (!match.Success) {
      return false;
    }

    type = match.Groups["type"].Value;
    lang = match.Groups["lang"].Value;
    documentName = match.Groups["documentName"].Value;

    // Unescape document name to match with original
    documentName = Uri.UnescapeDataString(documentName);

    return true;
  }

  private void RespondWithNotFound(HttpResponse response)
  {
    response.StatusCode = 404;
  }

  private async Task RespondWithGeneratedClient(HttpResponse response, string code, string fileExt)
  {
    // Status and headers are set before the body, because the first write starts sending the
    // response.
    response.StatusCode = 200;
    response.ContentType = "application/text;charset=utf-8";
    var contentDisposition = new ContentDispositionHeaderValue("attachment");
    // Gives "code.cs" or "code.ts" as the suggested download name.
    contentDisposition.SetHttpFileName(CodegenConstants.DownloadFileName + fileExt);
    response.Headers[HeaderNames.ContentDisposition] = contentDisposition.ToString();

    // UTF-8 encoding, not emit BOM
    await response.WriteAsync(code, new UTF8Encoding(false));
  }
}
