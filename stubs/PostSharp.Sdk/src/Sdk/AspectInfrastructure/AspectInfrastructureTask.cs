// Stand-in for PostSharp's AspectInfrastructureTask as the plug-in calls it: it keeps the redirections
// the method-body transformations leave, and says where a declaration's calls now go.
using System.Runtime.CompilerServices;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectInfrastructure
{
    public sealed class MethodBodyRedirection
    {
        public MethodBodyRedirection(IMetadataDeclaration source, IMetadataDeclaration target)
        {
            Source = source;
            Target = target;
        }

        public IMetadataDeclaration Source { get; private set; }

        public IMetadataDeclaration Target { get; private set; }
    }

    public static class AspectInfrastructureTask
    {
        private static readonly ConditionalWeakTable<IMetadataDeclaration, MethodBodyRedirection> redirections =
            new ConditionalWeakTable<IMetadataDeclaration, MethodBodyRedirection>();

        internal static void AddRedirection(MethodBodyRedirection redirection)
        {
            redirections.Remove(redirection.Source);
            redirections.Add(redirection.Source, redirection);
        }

        // Null when calls to the declaration are not redirected; with recursive, redirections of the
        // target are followed to the last one.
        public static IMetadataDeclaration GetRedirectedDeclaration(IMetadataDeclaration declaration, bool recursive)
        {
            IMetadataDeclaration result = null;
            MethodBodyRedirection redirection;
            while (declaration != null && redirections.TryGetValue(declaration, out redirection) && redirection.Target != result)
            {
                result = redirection.Target;
                if (!recursive || ReferenceEquals(result, declaration))
                    break;
                declaration = result;
            }
            return result;
        }
    }
}
