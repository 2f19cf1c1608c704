/*
 * Swagger parameter filter that gives the serverName parameter a description and marks it
 * required.
 */
using System;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ServerNameParameterFilter : IParameterFilter
{
  /// <summary>
  /// Shared with DorsanexServerClientController, which reads the route value under this key.
  /// </summary>
  public const string ServerName = "serverName";

  public void Apply(OpenApiParameter parameter, ParameterFilterContext context)
  {
    ArgumentNullException.ThrowIfNull(parameter);
    ArgumentNullException.ThrowIfNull(context);

    // Acts only when no description exists, so one set elsewhere is kept and Required is left
    // unchanged.
    if (parameter.Name == ServerName && string.IsNullOrEmpty(parameter.Description))
    {
      parameter.Description = "Target DORSANEX Server name";
      parameter.Required = true;
    }
  }
}
