/*
 * Maps values between types; CanMap reports whether a type pair is supported.
 */
using System;

namespace Lanlafen.Aldelin.Host.Security;

public interface IPermissionMapper
{
    bool CanMap(Type sourceType, Type destinationType);

    TResult Map<T, TResult>(T source);
}
