/*
 * Builds one TEntity from values given through Set by turning them into a property map and passing
 * it to DataObjectsEntityFactory with a minimal context that only carries the caller's Session.
 * The map builder is shared with the map configuration, so every Set call made before Build shows
 * up in that build.
 */
using System;
using System.Linq.Expressions;

using Lanlafen.Orm;

using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Mapping;

namespace DORSANEX.Core.DO {
    public sealed class DataObjectsEntityBuilder<TEntity> : IEntityBuilder<TEntity> {
        /// <summary>
        /// Supplies the factory with a map built from the shared builder each time it is asked.
        /// </summary>
        private sealed class MockedMapConfig : IEntityMapSetup<TEntity, object> {
            private readonly PropertiesMapBuilder<TEntity, object> builder;

            public PropertiesMap<TEntity, object> GetEntityPropertiesMapping() {
                return this.builder.Build();
            }

            public MockedMapConfig(PropertiesMapBuilder<TEntity, object> builder) {
                this.builder = builder;
            }
        }

        /// <summary>
        /// Carries only the Session; BuildEntity throws NotImplementedException and Dispose does
        /// nothing.
        /// </summary>
        private sealed class MockedDbContext : IDatabaseContext {
            public MockedDbContext(Session session) {
                Session = session;
            }

            public Session Session { get; }

            public T BuildEntity<T>() {
                throw new NotImplementedException();
            }

            public void Dispose() { }
        }

        private readonly MockedMapConfig configuration;

        private PropertiesMapBuilder<TEntity, object> propertiesMapBuilder = new PropertiesMapBuilder<TEntity, object>();

        public DataObjectsEntityBuilder() {
            this.configuration = new MockedMapConfig(this.propertiesMapBuilder);
        }

        /// <summary>
        /// The value is captured in a lambda that ignores its source argument; returns this so
        /// calls chain.
        /// </summary>
        public DataObjectsEntityBuilder<TEntity> Set<TValue>(Expression<Func<TEntity, TValue>> propertySelector, TValue value) {
            propertiesMapBuilder.Set(propertySelector, (x) => value);
            return this;
        }

        /// <summary>
        /// Creates a fresh factory and context on every call; a plain object is the source because
        /// the map's source type is object and its lambdas never read it.
        /// </summary>
        public TEntity Build(Session session) {
            var factory = new DataObjectsEntityFactory<TEntity, object>(this.configuration, new MockedDbContext(session));

            return factory.Build(new object());
        }
    }
}
