// Stand-in for PostSharp's MessageLocation: where a build message points (a declaration, a reflection
// member, or nowhere).
namespace PostSharp
{
    public sealed class MessageLocation
    {
        public static readonly MessageLocation Unknown = new MessageLocation(null);

        private MessageLocation(object target)
        {
            Target = target;
        }

        public object Target { get; private set; }

        public static MessageLocation Of(object target)
        {
            return target == null ? Unknown : new MessageLocation(target);
        }

        public override string ToString()
        {
            return Target == null ? string.Empty : Target.ToString();
        }
    }
}
