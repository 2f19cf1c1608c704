// Stand-in for Mono.TextTemplating.Roslyn's RoslynTemplatingEngineExtensions (not served by any
// registry). The served Mono.TextTemplating keeps compiling the templates with the SDK's C# compiler,
// which does the work the in-process Roslyn compiler did.
namespace Mono.TextTemplating
{
    public static class RoslynTemplatingEngineExtensions
    {
        /// <summary>
        /// Leaves the generator on the compiler the served Mono.TextTemplating brings.
        /// </summary>
        public static void UseInProcessCompiler(this TemplateGenerator generator)
        {
            ArgumentNullException.ThrowIfNull(generator);
        }
    }
}
