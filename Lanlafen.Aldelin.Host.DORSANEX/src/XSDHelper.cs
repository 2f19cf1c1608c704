/*
 * Collects the XSD schemas a given schema depends on from the .xsd resources embedded in a type's
 * assembly. Every resource is parsed and keyed by target namespace, then the namespaces the schema
 * declares under the internal prefix are followed recursively, adding each matching schema once.
 */
using System.Reflection;
using System.Xml.Schema;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class XSDHelper
    {
        private static readonly string internalNamespacePath = "http://x-tensive.com/dorsanex/";

        public static XmlSchema[] GetReferencedSchemas<T>(XmlSchema schema) => GetReferencedSchemas(typeof(T), schema);
        
        public static XmlSchema[] GetReferencedSchemas(Type type, XmlSchema schema)
        {
            var result = new Dictionary<string, XmlSchema>();

            var importedNamespaceNames = GetReferencedNamespaces(schema);

            var asm = type.Assembly;
            // ToDictionary throws if two readable resources share a target namespace, so each
            // namespace must come from one resource.
            InnerGetSchemas(
                asm.GetManifestResourceNames()
                    .Where(r => r.EndsWith(".xsd")).ToArray()
                        .Select(n => GetScm(asm, n))
                        .Where(ss => ss != null)
                        .ToDictionary(ss => ss.TargetNamespace, ss => ss),
                importedNamespaceNames,
                result);
            return result.Values.ToArray();
        }

        private static void InnerGetSchemas(Dictionary<string, XmlSchema> allSchemas, string[] referencedSchemas, Dictionary<string, XmlSchema> resultSchemas)
        {
            foreach (var name in referencedSchemas)
            {
                // The ContainsKey check adds each namespace once and stops the recursion on
                // schemas that reference each other.
                if (!resultSchemas.ContainsKey(name) && allSchemas.TryGetValue(name, out var ss))
                {
                    resultSchemas.Add(name, ss);
                    InnerGetSchemas(allSchemas, GetReferencedNamespaces(ss), resultSchemas);
                }
            }
        }

        private static XmlSchema GetScm(Assembly asm, string schemaName)
        {
            using (var stream = new MemoryStream())
            using (var fileContent = asm.GetManifestResourceStream(schemaName))
            {
                XmlSchema schema = null;
                // Passing a handler makes XmlSchema.Read report validation problems to it instead
                // of throwing.
                schema = XmlSchema.Read(fileContent, (s, e) =>
                {
                    schema = null;
                    return;
                });

                return schema;
            }
        }

        /// <summary>
        /// Excludes the schema's own target namespace and any namespace outside the internal
        /// prefix, such as the standard XML Schema namespace.
        /// </summary>
        private static string[] GetReferencedNamespaces(XmlSchema schema)
            => schema.Namespaces.ToArray()
                    .Where(ns => ns.Namespace != schema.TargetNamespace && ns.Namespace.StartsWith(internalNamespacePath))
                    .Select(ns => ns.Namespace)
                    .ToArray();
    }
}
