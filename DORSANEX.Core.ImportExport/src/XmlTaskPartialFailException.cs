/*
 * Exception that carries a task result when a task only partly fails. If no message was given,
 * Message is built from the failure entries of a result collection, one entry per failed result
 * with its message and stack trace, and is cached in the message field.
 */
using System;
using System.Linq;

namespace DORSANEX.Core.ImportExport;

public class XmlTaskPartialFailException : Exception
{
    private string message;

    public XmlTaskResultBase Result { get; private set; }
    public override string Message
    {
        get
        {
            // With a collection holding two failures, the text is two such entries joined by a
            // newline; any other result without a message gives an empty string.
            if ((message == null) && (Result is XmlTaskResultCollection))
            {
                var results = (XmlTaskResultCollection)Result;
                var messages = results.Where(r => r is XmlTaskResultFail).Cast<XmlTaskResultFail>()
                    .Select(f => $"Message: {f.FailMessage};{Environment.NewLine} with stackTrace: {f.StackTrace ?? ""}");

                message = string.Join(Environment.NewLine, messages);
            }

            if (message != null)
            {
                return message;
            }

            return string.Empty;
        }
    }

    public XmlTaskPartialFailException(XmlTaskResultBase xmlResult, string message)
        :base (message)
    {
        Result = xmlResult;
        this.message = message;
    }

    public XmlTaskPartialFailException(string message)
        : base(message)
    {
        this.message = message;
    }

    public XmlTaskPartialFailException(XmlTaskResultBase xmlResult)
    {
        Result = xmlResult;
    }
}
