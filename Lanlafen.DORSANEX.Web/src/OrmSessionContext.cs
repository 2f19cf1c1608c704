/*
 * Keeps the current ORM session Guid in an AsyncLocal so it flows down a request's async calls,
 * but not back up to callers. Current returns Guid.Empty where nothing was set in the flow.
 */
using System;
using System.Threading;

namespace Lanlafen.DORSANEX.Web
{
    [Serializable]
    public class OrmSessionContext
    {
        private static readonly AsyncLocal<OrmSessionContext> asyncLocal = new();

        public Guid Guid { get; private set; }

        private OrmSessionContext(Guid guid)
        {
            Guid = guid;
        }

        public static Guid Current
        {
            get => asyncLocal.Value?.Guid ?? Guid.Empty;
            set => asyncLocal.Value = new OrmSessionContext(value);
        }
    }
}
