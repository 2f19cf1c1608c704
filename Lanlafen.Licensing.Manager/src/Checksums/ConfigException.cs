/*
 * Defines the exception thrown for configuration errors, which can carry a position. When a
 * location is set, Message adds the line and column, read from it through GetLineNumber and
 * GetColumnNumber, to the base message; otherwise the base message is returned as is. Every
 * constructor calls TraceCall, and the parameterless and message-only constructors also fill
 * detail.
 */
using System;
using System.Runtime.CompilerServices;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        [Serializable]
        internal sealed partial class ConfigException : SystemException
        {
            /// <summary>
            /// Position the error refers to; while it is null, LineNumber and ColumnNumber both
            /// report 0 and Message is not decorated.
            /// </summary>
            private object location;
            private object detail = "";

            #region Properties

            [MethodImpl(MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public int LineNumber()
            {
                if (location != null)
                    return GetLineNumber(location);

                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public int ColumnNumber()
            {
                if (location != null)
                    return GetColumnNumber(location);

                return 0;
            }

            public override string Message
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get {
                    if (location == null)
                        return base.Message;

                    // Uses the invariant culture so the numbers come out the same on every
                    // machine; the looked-up literal gets the base message, line and column, in
                    // that order, as its three format arguments.
                    return (string)FormatMessage(
                        GetInvariantCulture(),
                        StringLookup
                            .LiteralTable
                            .GetString(10952),
                            new object[]
                            {
                                base.Message,
                                LineNumber(),
                                ColumnNumber()
                            }
                        );
                }
            } 
            #endregion // Properties

            #region Constructors

            /// <summary>
            /// Constructs a new exception.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConfigException()
                : base()
            {
                TraceCall();
                // With no message given, detail is filled from the literal table instead of
                // keeping its initial empty string.
                detail = StringLookup
                    .LiteralTable
                    .GetString(11018);
            }

            /// <summary>
            /// Constructs a new exception.
            /// </summary>
            /// <param name="message">Message to display.</param>
            /// <param name="innerException">Exception to pass in.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConfigException(string message, Exception innerException)
                : base(message, innerException)
            {
                TraceCall();
            }

            /// <summary>
            /// Constructs a new exception.
            /// </summary>
            /// <param name="message">Message to display.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConfigException(string message)
                : base(message)
            {
                TraceCall();
                // Here detail mirrors the message, while the two-argument constructor leaves
                // detail empty.
                detail = message;
            } 
            #endregion // Constructors
        }
    }
}
