/*
 * Registers EDM models under path prefixes and exposes the registered prefix and model pairs.
 */
namespace Lanlafen.DORSANEX.Swagger;
using System;
using System.Collections.Generic;
using Microsoft.OData.Edm;

public interface IODataModelProvider
{
  IEnumerable<Tuple<string, IEdmModel>> Models { get; }
  void Register(string pathPrefix, IEdmModel model);
}
