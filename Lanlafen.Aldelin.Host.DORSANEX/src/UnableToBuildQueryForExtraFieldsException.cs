/*
 * Exception naming the query type T that could not be mapped because it may use extra fields.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UnableToBuildQueryForExtraFieldsException<T> : Exception
    {
        public UnableToBuildQueryForExtraFieldsException()
                    : base($"Can't map query of type '{typeof(T)}', because it can use extra fields")
        {
        }
    }
}
