// Stand-in for Microsoft.SCIM's IProvider: the SCIM 2.0 service the library's endpoints hand each
// provisioning request to (RFC 7644: create, retrieve, query, replace and delete a resource of a
// schema, and the schemas the service describes). The host's ScimProvider implements it.
namespace Microsoft.SCIM;

public interface IProvider
{
  /// <summary>The schemas the service describes (schema discovery).</summary>
  IReadOnlyCollection<TypeScheme> Schema { get; }

  Task<Resource> CreateAsync(Resource resource, string correlationIdentifier);

  /// <summary>Null when no resource of the schema has the identifier.</summary>
  Task<Resource> RetrieveAsync(string schemaIdentifier, string identifier, string correlationIdentifier);

  Task<IReadOnlyCollection<Resource>> QueryAsync(string schemaIdentifier, string correlationIdentifier);

  Task<Resource> ReplaceAsync(Resource resource, string correlationIdentifier);

  Task DeleteAsync(string schemaIdentifier, string identifier, string correlationIdentifier);
}
