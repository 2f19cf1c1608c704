/*
 * Resolves display captions for entity types and their fields, addressed by Type, PropertyInfo or
 * type name string.
 */
using System;
using System.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ITitleService
	{
		string GetCaption(Type entityType, string fieldName);

		string GetCaption(PropertyInfo propertyInfo);

		string GetCaption(Type entityType);

		string GetCaption(string entityTypeName);

		string GetCaption(string entityTypeName, string fieldName);
	}
}
