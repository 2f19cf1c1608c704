/*
 * Compiles a KPI configuration into a graph of nodes of type T. Basic values become nodes straight
 * away through the fabric. Each derived value is parsed into a Function tree whose arguments start
 * as named placeholders. Compile then repeats rounds until no tree is left: it swaps each
 * placeholder whose name already has a node for a Variable, then builds and registers every tree
 * that is now fully solved. GetNode reads the finished map, so Compile must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Runtime.Compilation
{
    public class Compiler<T, TTransform>
    {
        /// <summary>
        /// Name-to-node map; null until Compile runs, then filled with basic values and, round by
        /// round, with each built derived value.
        /// </summary>
        private Dictionary<string, T> nodes;
        private readonly IDefinitionParser<TTransform> definitionParser;
        private readonly long equipmentId;

        public Compiler(IDefinitionParser<TTransform> definitionParser, long equipmentId)
        {
            this.definitionParser = definitionParser;
            this.equipmentId = equipmentId;
        }

        public T GetNode(string name)
        {
            // Throws KeyNotFoundException for a name that was never compiled.
            return this.nodes[name];
        }

        public void Compile(Configuration.KpiConfiguration config, NodeFabric<T, TTransform> fabric)
        {
            // ToDictionary throws on duplicate basic value names; a derived name that collides
            // with an existing one makes nodes.Add throw later.
            this.nodes = config.BasicValues.ToDictionary(v => v.Name, fabric.CreateBasicValueNode);

            var constantsTrees = config.DerivedValues.Select(this.CompileValue).ToList();

            // Example: basic A, derived B = f(A) and C = g(B). Round one solves only B, because
            // C's argument B has no node yet; round two, with B registered, solves C.
            while (constantsTrees.Any())
            {
                for (var i = 0; i < constantsTrees.Count; i++)
                {
                    constantsTrees[i] = Substitute(this.nodes, constantsTrees[i]);
                }

                var solved = constantsTrees.Where(v => v.Solved).ToArray();
                // If a round solves nothing, the remaining trees point at undefined or cyclic
                // names, so another round could never make progress.
                if (!solved.Any())
                {
                    var notSolved = string.Join(", ", constantsTrees.Where(v => !v.Solved).Select(dv => dv.Name));
                    throw new InvalidOperationException(
                        $"Can't compile configuration '{config.Name}'. Check for undefined variables or cyclic references. Unresolved values are: {notSolved}");
                }

                foreach (var solvedItem in solved)
                {
                    this.nodes.Add(solvedItem.Name, BuildNode(fabric, solvedItem));
                    // Remove matches by reference, which works because solved holds the same
                    // instances that were just stored in the list.
                    constantsTrees.Remove(solvedItem);
                }
            }
        }

        private T BuildNode(NodeFabric<T, TTransform> fabric, SyntacticTree<T> solvedItem)
        {
            switch (solvedItem)
            {
                case Variable<T> variable:
                    return this.nodes[variable.Name];
                case Function<T, TTransform> function:
                    return fabric.CreateDerivedValueNode(function.Configuration, function.Transformation, Array.ConvertAll(function.Args, arg => BuildNode(fabric, arg)));
            }

            throw new InvalidOperationException($"Can't build node for {solvedItem.GetType()}");
        }

        /// <summary>
        /// Builds new Function nodes rather than changing the old ones; names not yet in the map
        /// stay placeholders for a later round.
        /// </summary>
        private SyntacticTree<T> Substitute(Dictionary<string, T> nodes, SyntacticTree<T> value)
        {
            switch (value)
            {
                case Placeholder<T> placeholder when nodes.TryGetValue(placeholder.Name, out var node):
                    return new Variable<T> { Name = placeholder.Name, Ref = node };
                case Function<T, TTransform> f:
                    return new Function<T, TTransform>(f.Transformation, Array.ConvertAll(f.Args, a => Substitute(nodes, a)),
                        f.Configuration);
                default:
                    return value;
            }
        }

        private SyntacticTree<T> CompileValue(Configuration.DerivedValueConfiguration configuration)
        {
            var (argsNames, transform) = this.definitionParser.Parse(configuration.GetDefinition(this.equipmentId));

            // A definition with no argument names gives a Function with empty Args, which counts
            // as solved in the first round.
            var args = Array.ConvertAll(argsNames, argName => new Placeholder<T> { Name = argName });

            return new Function<T, TTransform>(transform, args, configuration);
        }
    }
}
