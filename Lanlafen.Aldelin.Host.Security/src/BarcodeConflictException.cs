/*
 * Business exception for a barcode conflict, with an optional inner exception that keeps the
 * underlying cause.
 */
using System;
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class BarcodeConflictException : BusinessException
{
    public BarcodeConflictException(string message)
        : base(message) {}

    public BarcodeConflictException(string message, Exception innerException)
        : base(message, innerException) {}
}
