/*
 * ORM entity recording one journal type to clean: its type and assembly names, its age limit, an
 * optional row cap and an enabled flag. TypeName is unique.
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace DORSANEX.CommonServices.ClearService
{
    [HierarchyRoot]
    [Index(nameof(TypeName), Unique = true)]
    public class ClearJournalEntity : Entity
    {
        [Field, Key] public long Id { get; private set; }

        [Field(Length = 100), NotNullConstraint]
        public string TypeName { get; set; }

        [Field] public string AssemblyName { get; internal set; }

        [Field] public int Days { get; set; }

        [Field] public int? MaxRecordCount { get; set; }

        [Field] public bool Enabled { get; internal set; }

        /// <summary>
        /// Picks the loaded assembly with a matching simple name. It returns null if no such
        /// assembly is loaded or the type is absent, and SingleOrDefault throws if two loaded
        /// assemblies share the name.
        /// </summary>
        public Type ResolveType()
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .SingleOrDefault(asmb => asmb.GetName().Name == AssemblyName);
            return assembly?.GetType(TypeName);
        }
    }
}
