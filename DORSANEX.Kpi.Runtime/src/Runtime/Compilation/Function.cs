/*
 * A derived-value tree node that holds the parsed transformation, its argument subtrees and its
 * configuration, and takes its name from that configuration; it counts as solved once all
 * arguments are solved.
 */
using System.Linq;

namespace DORSANEX.Kpi.Runtime.Compilation
{
    internal class Function<T, TTransform> : SyntacticTree<T>
    {
        public Function(TTransform transformation, SyntacticTree<T>[] args, Configuration.DerivedValueConfiguration configuration)
        {
            this.Configuration = configuration;
            this.Name = configuration.Name;
            this.Transformation = transformation;
            this.Args = args;
        }

        public TTransform Transformation { get; }
        
        public SyntacticTree<T>[] Args { get; }
        
        public override bool Solved => this.Args.All(a => a.Solved);

        public Configuration.DerivedValueConfiguration Configuration { get; }
    }
}
