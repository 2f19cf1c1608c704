/*
 * Marker attribute with no members, applicable only to properties.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base;

[AttributeUsage(AttributeTargets.Property)]
public class TextFieldAttribute : Attribute
{
}
