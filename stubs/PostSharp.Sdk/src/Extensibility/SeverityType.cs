// Stand-in for PostSharp's SeverityType: the severity of a build message.
namespace PostSharp.Extensibility
{
    public enum SeverityType
    {
        Info,
        ImportantInfo,
        Warning,
        Error,
        Fatal
    }
}
