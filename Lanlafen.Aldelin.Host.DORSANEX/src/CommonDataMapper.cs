/*
 * Turns domain objects into display models: a null entity yields null, and otherwise the type info
 * registered for the entity's type id computes the display text and color. When no type info is
 * registered, the entity's Name field is the display text if its type declares one, and the color
 * stays null.
 */
using System;
using System.Linq;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class CommonDataMapper : ICommonDataMapper
	{
		#region Fields

		private readonly ITypeInfoRegister typeInfoRegister;

		#endregion

		#region Constructors

		public CommonDataMapper(ITypeInfoRegister typeInfoRegister)
		{
			this.typeInfoRegister = typeInfoRegister;
		}

		#endregion

		public DorsanexDomainObjectModel GetObjectModelSafely<T>(T entity)
			where T : IDPADomainObject
		{
			if (entity == null)
				return null;

			return GetObjectModel(entity);
		}

		#region Methods

		private DorsanexDomainObjectModel GetObjectModel<T>(T entity)
			where T : IDPADomainObject
		{
			if (entity == null)
				throw new ArgumentNullException(nameof(entity));

			var typeId = entity.TypeId;
			if (typeInfoRegister.TryGetTypeInfo(typeId, out var typeInfo))
			{
				var displayText = typeInfo.DisplayText(entity);
				var color = typeInfo.Color(entity);
				return GetObjectModel(entity, displayText, color);
			}

			// For an unregistered type that has no Name field, the display text is an empty string
			// rather than an indexer lookup that could fail.
			var name = entity.TypeInfo.Fields.Contains(nameof(Enterprise.Name))
				? (string) entity[nameof(Enterprise.Name)]
				: string.Empty;
			return GetObjectModel(entity, name, null);
		}

		private DorsanexDomainObjectModel GetObjectModel<T>(T entity, string displayText, string color)
			where T : IDPADomainObject
		{
			var model = new DorsanexDomainObjectModel()
			{
				Id = entity.Id,
				TypeId = entity.TypeId,
				DisplayText = displayText,
				Color = color,
			};
			return model;
		}

		#endregion
	}
}
