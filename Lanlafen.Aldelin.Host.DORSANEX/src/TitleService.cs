/*
 * Produces display captions for entity types and their properties from TitleAttribute names,
 * translated through the localization service. When no title is found, it falls back to the raw
 * type or property name. Attribute lookups by type and by (type, field) are cached in concurrent
 * dictionaries, null results included, so reflection runs once per key while translation runs on
 * every call.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using DORSANEX.Core.Localization;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class TitleService : ITitleService
	{
		private readonly ILocalizationService<LocalizationResources> localizationService;
		private readonly ConcurrentDictionary<Type, string> typesTitleCache = new();
		private readonly ConcurrentDictionary<Tuple<Type, string>, string> propertiesTitleCache = new();

		public TitleService(ILocalizationService<LocalizationResources> localizer)
		{
			this.localizationService = localizer;
		}

		#region ITitleService members

		public string GetCaption(Type entityType, string fieldName)
		{
			var key = Tuple.Create(entityType, fieldName);

			if (!propertiesTitleCache.TryGetValue(key, out var caption)) {
				// The match is by exact name among public instance properties. A property marked
				// Recycled is skipped unless it is also marked LocalizableField.
				var field = entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public).SingleOrDefault(f => f.Name == fieldName
				                                                            && (f.GetCustomAttribute<RecycledAttribute>() == null
				                                                                || f.GetCustomAttribute<LocalizableFieldAttribute>() != null));

				caption = field?.GetAttribute<TitleAttribute>()?.Name;

				// A null caption is cached too, so an unknown or untitled field is looked up only
				// once and then returns fieldName.
				propertiesTitleCache[key] = caption;
			}

			return caption == null ? fieldName : localizationService.Translate(caption);
		}
		
		/// <summary>
		/// This overload is not cached and reads the attribute on every call.
		/// </summary>
		public string GetCaption(PropertyInfo propertyInfo)
		{
			var title = propertyInfo.GetAttribute<TitleAttribute>();
			return title == null ? propertyInfo.Name : localizationService.Translate(title.Name);
		}

		public string GetCaption(Type entityType)
		{
			if (!typesTitleCache.TryGetValue(entityType, out var caption)) {
				caption = entityType.GetAttribute<TitleAttribute>()?.Name;
				typesTitleCache[entityType] = caption;
			}

			return caption == null ? entityType.Name : localizationService.Translate(caption);
		}

		public string GetCaption(string entityTypeName)
		{
			return GetCaption(GetType(entityTypeName));
		}

		public string GetCaption(string entityTypeName, string fieldName)
		{
			return GetCaption(GetType(entityTypeName), fieldName);
		}


		/// <summary>
		/// Type.GetType resolves names without an assembly qualifier only for types in the calling
		/// assembly or the core library. Any unresolved name throws ArgumentException.
		/// </summary>
		private static Type GetType(string typeName) =>
			Type.GetType(typeName) ?? throw new ArgumentException($"Unknown entity type name {typeName}");

		#endregion
	}
}
