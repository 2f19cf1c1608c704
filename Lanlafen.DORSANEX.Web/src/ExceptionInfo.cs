/*
 * Data shape filled by ApiExceptionHandler, holding an HTTP status code plus a message, type,
 * group and stack trace. The constructor creates the detail object so its fields can be set at
 * once.
 */
namespace Lanlafen.DORSANEX.Web
{
    public class ExceptionInfo
    {
        public int StatusCode { get; set; }

        public ExceptionObjectDetail ExceptionObject { get; set; }

        public ExceptionInfo()
        {
            ExceptionObject = new ExceptionObjectDetail();
        }

        public class ExceptionObjectDetail
        {
            public string ExceptionMessage { get; set; }

            public string ExceptionType { get; set; }

            public string ExceptionGroup { get; set; }

            public string StackTrace { get; set; }
        }
    }
}
