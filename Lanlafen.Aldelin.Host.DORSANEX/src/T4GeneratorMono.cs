/*
 * Runs a T4 text template in process with Mono.TextTemplating and returns the generated text
 * together with the compiler errors. Each call builds a fresh generator. It references every
 * loaded non-dynamic assembly that has a file location, plus some gRPC and C# runtime binder
 * assemblies. It then receives the driver info, the driver configuration and a T4DriverData view
 * of the driver as JSON string parameters. Template code reads these back through
 * GetParameterValue, which deserializes a parameter into the requested type.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mono.TextTemplating;
using Lanlafen.DORSANEX.Contracts;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class T4GeneratorMono
  {
    private readonly string template;
    private readonly DriverConfigurationInfo configuration;
    private readonly DriverInfo driverInfo;
    private readonly KeyValuePair<string, string>[] additionalParams;

    private void EnsureAssembliesLoaded()
    {
      // Touching the Json.NET type makes sure its assembly is loaded, so it appears in the
      // assembly list used for references.
      _ = new Type[] { typeof(Newtonsoft.Json.JsonConvert) };
    }

    private void AddReferences(TemplateGenerator generator)
    {
      EnsureAssembliesLoaded();
      // Dynamic assemblies are filtered out before Location is read, since they do not support it;
      // empty locations are dropped too.
      var existingAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                                        .Where(a => !a.IsDynamic)
                                        .Select(a => a.Location)
                                        .Where(x => !string.IsNullOrEmpty(x)).ToList();

      string[] additionalAssemblies = new[] {
        typeof(Lanlafen.DORSANEX.Grpc.Services.GrpcExceptionHandler).Assembly.Location,
        typeof(Grpc.Core.Channel).Assembly.Location,
        typeof(Grpc.Core.AuthContext).Assembly.Location,

      };
      // Union removes duplicates, so a gRPC assembly that is already loaded is referenced once.
      foreach (var reference in existingAssemblies.Union(additionalAssemblies)) {
        generator.Refs.Add(reference);
      }

      generator.Refs.Add(typeof(Microsoft.CSharp.RuntimeBinder.RuntimeBinderException).Assembly.Location);
    }
    private void AddParameters(TemplateGenerator generator)
    {
      generator.AddParameter(null, null, "driverInfo", JsonConvert.SerializeObject(driverInfo));
      generator.AddParameter(null, null, "configuration", JsonConvert.SerializeObject(configuration));
      // The template also gets the driver in the reduced T4DriverData shape: the model and the
      // converted device tree.
      generator.AddParameter(null, null, "driver", JsonConvert.SerializeObject(new T4DriverData(driverInfo)));

      if (additionalParams != null) {
        foreach (var pair in additionalParams) {
          // Extra values are serialized too, so the string abc arrives as "abc" with quotes and
          // must be read with GetParameterValue<string>.
          generator.AddParameter(null, null, pair.Key, JsonConvert.SerializeObject(pair.Value));
        }
      }
    }
    public async Task<(string content, CompilerErrorCollection errors)> ProcessT4TemplateAsync()
    {
      var generator = new TemplateGenerator();

      generator.UseInProcessCompiler();
      AddReferences(generator);
      AddParameters(generator);

      // Only the generated text is kept from the result tuple; callers judge the outcome by the
      // returned error collection.
      var (_, content, _) = await generator.ProcessTemplateAsync(null, template, null);
      return (content, generator.Errors);
    }

    public static T GetParameterValue<T>(Microsoft.VisualStudio.TextTemplating.ITextTemplatingEngineHost host, string parameterName)
    {
      // Resolves the named parameter from the template host and deserializes its JSON into T.
      return JsonConvert.DeserializeObject<T>(host.ResolveParameterValue("", "", parameterName));
    }

    public T4GeneratorMono(string template, DriverConfigurationInfo configuration, DriverInfo driverInfo, KeyValuePair<string, string>[] additionalParams)
    {
      this.template = template;
      this.configuration = configuration;
      this.driverInfo = driverInfo;
      this.additionalParams = additionalParams;
    }
  }
}
