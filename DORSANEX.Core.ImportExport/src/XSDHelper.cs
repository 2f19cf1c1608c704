/*
 * Collects the schemas that a given schema reaches through namespaces under the internal prefix.
 * It takes them from the .xsd resources embedded in a type's assembly. All resources are loaded
 * and keyed by target namespace. References are then followed recursively, and each namespace is
 * added once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;

namespace DORSANEX.Core.ImportExport;

public static class XSDHelper
{
  private static readonly string internalNamespacePath = @"http://x-tensive.com/dorsanex/";

  public static XmlSchema[] GetReferencedSchemas<T>(XmlSchema schema)
    => GetReferencedSchemas(typeof(T), schema);

  public static XmlSchema[] GetReferencedSchemas(System.Type type, XmlSchema schema)
  {
    var target = new Dictionary<string, XmlSchema>();
    var referenses = GetReferencedNamespaces(schema);
    Assembly asm = type.Assembly;
    // ToDictionary throws if two loaded schemas share a target namespace, or if one has a null
    // target namespace.
    InnerGetSchemas(asm.GetManifestResourceNames()
      .Where(r => r.EndsWith(".xsd"))
      .ToArray()
      .Select(n => GetScm(asm, n))
      .Where(ss => ss != null)
      .ToDictionary(ss => ss.TargetNamespace, ss => ss),
      referenses, target);
    return target.Values.ToArray();
  }

  private static void InnerGetSchemas(Dictionary<string, XmlSchema> allSchemas, string[] referencedSchemas, Dictionary<string, XmlSchema> resultSchemas)
  {
    foreach (var referencedSchema in referencedSchemas) {
      XmlSchema finded;
      // The ContainsKey check ends cycles: if A references B and B references A, the walk stops
      // after two entries. Namespaces with no embedded schema are skipped.
      if (!resultSchemas.ContainsKey(referencedSchema) && allSchemas.TryGetValue(referencedSchema, out finded)) {
        resultSchemas.Add(referencedSchema, finded);
        var referencedNamespaces = GetReferencedNamespaces(finded);
        InnerGetSchemas(allSchemas, referencedNamespaces, resultSchemas);
      }
    }
  }

  private static XmlSchema GetScm(Assembly asm, string schemaName)
  {
    using (var stream = new MemoryStream())
    using (Stream input = asm.GetManifestResourceStream(schemaName)) {
      XmlSchema scm = null;

      scm = XmlSchema.Read(input, (s, e) => {
        scm = null;
      });

      return scm;
    }
  }

  /// <summary>
  /// Keeps the declared namespace URIs that start with the internal prefix, leaving out the
  /// schema's own target namespace.
  /// </summary>
  private static string[] GetReferencedNamespaces(XmlSchema schema)
    => schema.Namespaces.ToArray()
      .Where(ns => ns.Namespace != schema.TargetNamespace && ns.Namespace.StartsWith(internalNamespacePath))
      .Select(ns => ns.Namespace)
      .ToArray();
}
