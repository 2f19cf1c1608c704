/*
 * A partial bootstrap class with a static Initialize entry point and a constructor that passes
 * each new instance to InitializeInstance.
 */
using System.Runtime.CompilerServices;

namespace Bootstrap
{
    internal partial class Bootstrapper
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bootstrapper()
        {
            InitializeInstance(this);
        }
    }
}
