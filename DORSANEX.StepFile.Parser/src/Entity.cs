/*
 * Base class of every parsed record. Subclasses keep their references as id properties.
 * LinkReferences then uses reflection to find each reference-typed public property, read the id
 * property whose name derives from it, and store the entity with that Id from the given array. It
 * must run after every entity has its Id set. GetEntity and GetEntities are found by name, so
 * renaming them breaks linking.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DORSANEX.StepFile.Parser
{
    public abstract class Entity
    {
        /// <summary>
        /// Lookups compare against this value, so an entity whose Id stays null is never found.
        /// </summary>
        public virtual int? Id { get; set; }
        public virtual void LinkReferences(Entity[] entities)
        {
            var properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                            .Where(x => isLinkedProperty(x.PropertyType));

            foreach (var property in properties)
            {
                if (property.PropertyType.IsArray)
                {
                    var propertyType = property.PropertyType.GetElementType();
                    // Example: Units becomes "Unit" plus "Ids", giving UnitIds.
                    var idPropertyName = property.Name.Substring(0, property.Name.Length - 1) + "Ids";
                    var idProperty = this.GetType().GetProperty(idPropertyName);
                    if (idProperty == null)
                        throw new InvalidOperationException("Property " + idPropertyName + " not found in entity " + this.GetType().Name);
                    if (!idProperty.PropertyType.IsArray)
                        throw new InvalidOperationException("Property " + idPropertyName + " in entity " + this.GetType().Name + " must be array of " + propertyType.Name + ".");

                    var ids = idProperty.GetValue(this);

                    // Closing the helper over the element type yields a typed array that the
                    // property can accept.
                    var entitiesByIds = this.GetType().GetMethod("GetEntities", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(propertyType).Invoke(this, new object[] { ids, entities });

                    property.SetValue(this, entitiesByIds);
                }
                else
                {
                    var propertyType = property.PropertyType;
                    var idPropertyName = property.Name + "Id";
                    var idProperty = this.GetType().GetProperty(idPropertyName);
                    if (idProperty == null)
                        throw new InvalidOperationException("Property " + idPropertyName + " not found in entity " + this.GetType().Name);

                    var id = idProperty.GetValue(this);

                    var getEntityMethod = this.GetType().GetMethod("GetEntity", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(propertyType);
                    // Only a null int? id skips the search, which leaves the link null.
                    var entityById = id != null ? getEntityMethod.Invoke(this, new object[] { id, entities }) : null;

                    property.SetValue(this, entityById);
                }
            }
        }

        protected T GetEntity<T>(int? id, Entity[] entities) where T : Entity
        {
            if (!id.HasValue) return null;
            // First throws InvalidOperationException when no entity has the id, and the cast
            // throws if the match is not a T. With duplicate ids, the earliest entity in the array
            // wins.
            return (T)entities.First(x => x.Id == id);
        }

        protected T[] GetEntities<T>(int[] ids, Entity[] entities) where T : Entity
        {
            return ids.Select(id => (T)entities.First(x => x.Id == id)).ToArray();
        }

        /// <summary>
        /// Any type not listed here, such as float or double, counts as a reference. A new plain
        /// attribute of such a type therefore makes LinkReferences look for a matching id property
        /// and throw.
        /// </summary>
        internal static bool isLinkedProperty(Type propertyType)
        {
            return propertyType != typeof(int)
                && propertyType != typeof(int?)
                && propertyType != typeof(string)
                && propertyType != typeof(int[])
                && propertyType != typeof(object[])
                && propertyType != typeof(string[])
                && propertyType != typeof(float[])
                && propertyType != typeof(bool)
                && propertyType != typeof(bool?);
        }
    }
}
