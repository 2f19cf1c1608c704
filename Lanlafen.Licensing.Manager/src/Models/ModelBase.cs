/*
 * Base class for models with a title and description that are set once in the constructor and
 * exposed only through getters.
 */
using System.Runtime.CompilerServices;
using Initialization;

namespace Models
{
    public abstract class ModelBase
    {
        private string title;
        private string description;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTitle()
        {
            return title;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDescription()
        {
            return description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ModelBase(string title, string description)
        {
            // Prepare runs before either field is assigned, so constructing any derived model
            // triggers it first.
            ComponentInitializer.Prepare();
            this.title = title;
            this.description = description;
        }
    }
}
