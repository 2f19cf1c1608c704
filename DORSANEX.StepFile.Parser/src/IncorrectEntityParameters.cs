/*
 * Exception type whose constructors pass the message and inner exception straight to
 * System.Exception.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    public class IncorrectEntityParameters : Exception
    {
        public IncorrectEntityParameters() { }
        public IncorrectEntityParameters(string name) : base(name) { }
        public IncorrectEntityParameters(string name, Exception inner) : base(name, inner) { }
    }
}
