/*
 * Roslyn source generator that groups the project's .resx additional files by base resource name
 * and emits one partial class per group, with a static string property for each key of the "ru"
 * file. Execute builds LocaleBunch objects keyed by that name, and each file is routed to the main
 * or the additional slot as it is added. Generate then reads keys with XDocument. It reports an
 * error when a group has no main file, warns for each key missing from any other locale, and adds
 * "{name}.g.cs" under the project's root namespace.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace SourceGenerator
{
    [Generator]
    public class ResourceKeysGenerator : ISourceGenerator
    {
        /// <summary>
        /// The main file is recognised by ".ru." appearing in its path, so "Strings.ru.resx" counts
        /// as main and "Strings.en.resx" does not.
        /// </summary>
        private const string mainLocale = "ru";

        private class LocaleBunch
        {
            public List<AdditionalText> AdditionalLocales = new List<AdditionalText>();
            /// <summary>
            /// If more than one file matches the main locale, the last one added replaces the
            /// earlier ones; if none matches, this stays null and Generate reports an error instead
            /// of emitting code.
            /// </summary>
            public AdditionalText MainLocale;

            public string ResourceName { get; set; }

            public LocaleBunch(string resourceName, AdditionalText text)
            {
                ResourceName = resourceName;
                Add(text);
            }

            private bool IsMain(AdditionalText text) => text.Path.Contains($".{mainLocale}.");

            /// <summary>
            /// Collects the name attribute of every data element; duplicate names collapse into one
            /// entry in the set.
            /// </summary>
            private ImmutableHashSet<string> GetKeys(AdditionalText text)
            {
                return XDocument
                    .Load(text.Path)
                    .Descendants("data")
                    .Select(x => x.Attribute("name").Value)
                    .ToImmutableHashSet();
            }

            public void Add(AdditionalText text)
            {
                if (IsMain(text))
                    MainLocale = text;
                else
                    AdditionalLocales.Add(text);
            }

            private string GenerateLine(string key)
            {
                // Spaces become underscores only in the property name; the value keeps the
                // original key, so "Save file" gives Save_file => "Save file". A static property
                // (not a const) is what DataAnnotations' ErrorMessageResourceName looks up.
                return $"public static string {key.Replace(" ", "_")} => \"{key}\";";
            }

            public void Generate(GeneratorExecutionContext context)
            {
                if (MainLocale == null)
                {
                    context.ReportDiagnostic(Diagnostic.Create(
                        new DiagnosticDescriptor(
                            "LOCALIZATION_RESOURCE",
                            "Main localization resource not found",
                            "Main localization resource for {0} not found",
                            "Localization generator",
                            DiagnosticSeverity.Error,
                            true), Location.None, ResourceName));
                    return;
                }

				var mainKeys = GetKeys(MainLocale);
                // Each additional file is parsed once here, paired with its text, so the per-key
                // loop below only does set lookups instead of reloading XML.
                var additionalKeys = AdditionalLocales
                    .Select(x => (x, GetKeys(x)))
                    .ToList();

                var sb = new List<string>();
                // Properties come only from main-file keys, in hash-set order; a key present only
                // in another locale produces neither a property nor a diagnostic.
                foreach (var key in mainKeys)
                {
                    // Eight spaces of indent match the class-body position in the template below.
                    sb.Add("        " + GenerateLine(key));
                    foreach (var (text, localeKeys) in additionalKeys)
                    {
                        if (!localeKeys.Contains(key))
                        {
                            var fileName = Path.GetFileName(text.Path);
                            context.ReportDiagnostic(Diagnostic.Create(
                                new DiagnosticDescriptor(
                                    "LOCALIZATION_RESOURCE",
                                    "Localization key not defined",
                                    "Localization key {0} for resource {1} not defined in file {2}",
                                    "Localization generator",
                                    DiagnosticSeverity.Warning,
                                    true), Location.None, key, ResourceName, fileName));
                        }
                    }
                }

                var content = string.Join("\r\n", sb);

                // TryGetValue leaves rootNamespace null when the MSBuild property is not exposed,
                // which the check below turns into the fallback namespace.
                context.AnalyzerConfigOptions.GlobalOptions.TryGetValue("build_property.rootnamespace", out var rootNamespace);
                var nspace = string.IsNullOrEmpty(rootNamespace) ? "foo" : rootNamespace;

                string name = ResourceName;
                var source = @"
using System;/**/

namespace " + nspace + @"
{
    public partial class " + name + @"
    {
" + content + @"
    }
}
";
                context.AddSource(
                    $"{name}.g.cs",
                    source);
            }
        }

        /// <summary>
        /// Example: "Res/Strings.ru.resx" gives "Strings.ru", the dot at index 7 cuts it to
        /// "Strings", and the second call leaves that unchanged. A neutral "Strings.resx" becomes
        /// "Strings" with no dot, so it returns null and is skipped.
        /// </summary>
        string GetResourceName(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            var index = name.IndexOf(".");
            if (index == -1)
                return null;

            return Path.GetFileNameWithoutExtension(name.Substring(0, index));
        }

        public void Execute(GeneratorExecutionContext context)
        {
            context.Compilation.GetEntryPoint(context.CancellationToken);
            var files = context
                .AdditionalFiles
                .Where(x => x.Path.EndsWith(".resx"));
            var bunches = new Dictionary<string, LocaleBunch>();

            foreach (var file in files)
            {
                var name = GetResourceName(file.Path);
                if (name == null)
                    continue;

                // Files sharing a base name, such as Strings.ru.resx and Strings.en.resx, end up
                // in the same bunch.
                if (bunches.TryGetValue(name, out var bunch))
                    bunch.Add(file);
                else
                    bunches[name] = new LocaleBunch(name, file);
            }

            // Each group yields at most one source file, and the hint names differ because the
            // dictionary keys are unique.
            foreach (var kv in bunches)
                kv.Value.Generate(context);
        }

        /// <summary>
        /// No syntax receiver is registered; all the work happens in Execute from the additional
        /// files.
        /// </summary>
        public void Initialize(GeneratorInitializationContext context)
        {
        }
    }
}
