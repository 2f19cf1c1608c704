/*
 * Exception whose three constructors forward an optional message and inner exception to
 * System.Exception unchanged.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    public class UnknownEntityNameException : Exception
    {
        public UnknownEntityNameException() { }
        public UnknownEntityNameException(string name) : base(name) { }
        public UnknownEntityNameException(string name, Exception inner) : base(name, inner) { }
    }
}
