// Stand-in for the names Lanlafen.Aspects gives the members its aspects add or look up.
namespace Lanlafen.Aspects.Helpers
{
    public static class AspectHelper
    {
        // The name of instance constructors in metadata.
        public const string CtorName = ".ctor";

        // The static factory method ImplementFactoryMethod adds to a type.
        public const string AspectedFactoryMethodName = "~AspectedFactoryMethod";
    }
}
