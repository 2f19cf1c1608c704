/*
 * Makes a string property unique across all entities of a type. The constructor compiles a getter
 * from a property expression and builds a matching setter from the same expression. Execute groups
 * entities by a key, keeps groups with more than one member, joins them back to their entities,
 * and in each group leaves the first entity alone while renaming the rest to the trimmed value
 * plus "_0", "_1", and so on.
 */
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class UniqueStringFieldHandler<TEntity>
        where TEntity: class, IDPADomainObject
    {
        private readonly Func<TEntity, string> getFieldValue;
        private readonly Action<TEntity, string> setFieldValue;

        public UniqueStringFieldHandler(Expression<Func<TEntity, string>> uniqueFieldGetter)
        {
            getFieldValue = uniqueFieldGetter.Compile();
            setFieldValue = BuildSetter(uniqueFieldGetter);
        }

        private Action<TEntity, string> BuildSetter(Expression<Func<TEntity, string>> fieldGetter)
        {

            var newValue = Expression.Parameter(typeof(string), "newValue");
            var entity = Expression.Parameter(typeof(TEntity), "entity");

            // Only a plain member access such as x => x.Name is accepted; a body like x =>
            // x.Name.Trim() throws here.
            if (fieldGetter.Body is not MemberExpression fieldMember)
                throw new InvalidOperationException();

            // The member is looked up again by name on TEntity, so it has to be a property;
            // Expression.Property throws if TEntity has no property with that name.
            var field = Expression.Property(entity, fieldMember.Member.Name);
            var assign = Expression.Assign(field, newValue);
            var lambda = Expression.Lambda<Action<TEntity, string>>(assign, entity, newValue);

            return lambda.Compile();
        }

        /// <summary>
        /// The key may differ from the string field, for example a trimmed or lower-cased form of
        /// it.
        /// </summary>
        public void Execute<TKey>(Expression<Func<TEntity, TKey>> uniqueKeySelector)
        {
            var duplicateGroups = Query.All<TEntity>()
                .GroupBy(uniqueKeySelector)
                .Select(x => new { x.Key, count = x.Count() })
                .Where(x => x.count > 1);

            var duplicates = Query.All<TEntity>()
                             .Join(duplicateGroups, uniqueKeySelector, group_ => group_.Key,
                                 (entity, group_) => new { entity, group_.Key });

            foreach(var group in duplicates.GroupBy(x=>x.Key).AsEnumerable())
            {
                var id = 0;
                // No ordering is applied, so the entity that keeps its value is whichever the
                // query returns first. For three entities keyed "A", the second becomes "A_0" and
                // the third "A_1".
                foreach (var entity in group.Select(x=>x.entity).Skip(1))
                {
                    var newValue = $"{getFieldValue(entity).Trim()}_{id++}";
                    setFieldValue(entity, newValue);
                }
            }

        }
    }
}
