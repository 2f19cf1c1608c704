/*
 * Exception whose three constructors forward an optional message and inner exception to
 * System.Exception unchanged.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    public class UnknownSectionNameException : Exception
    {
        public UnknownSectionNameException() { }
        public UnknownSectionNameException(string name) : base(name) { }
        public UnknownSectionNameException(string name, Exception inner) : base(name, inner) { }
    }
}
