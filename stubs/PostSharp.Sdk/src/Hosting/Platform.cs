// Stand-in for PostSharp's hosting platform: where an assembly loaded by the weaver host lies on disk.
using System.Reflection;

namespace PostSharp.Hosting
{
    public class Platform
    {
        private static readonly Platform current = new Platform();

        public static Platform Current
        {
            get { return current; }
        }

        public string GetAssemblyLocation(Assembly assembly)
        {
            return assembly.Location;
        }
    }
}
