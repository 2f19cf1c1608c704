/*
 * Marker attribute with no members or logic of its own.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class NotTestedAttribute : Attribute
{
}
