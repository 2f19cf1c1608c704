/*
 * Memberless marker attribute; both subscription service interfaces carry it.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
    public class LogServiceAttribute : Attribute
    {
    }
}
