/*
 * Brings stored localizable entities into line with predefined translations for one target
 * culture. For every persistent type implementing IDPALocalizable<>, it walks each stored entity
 * and each public property marked both localizable and not-null-or-empty. Under the
 * reference-culture scope it reads the value and, where a getter exists, swaps it for the
 * target-culture value from matching predefined models. It then writes that value into the target
 * culture wherever the target is empty or differs. The getter table is built in the constructor,
 * so it exists before OnInitialize runs.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
	[DataInitializer("EntityLocalization")]
	public class EntityLocalizationInitializer : INamedDataInitializer
	{
		/// <summary>
		/// Culture whose stored values are matched against the predefined models' values in the
		/// same culture.
		/// </summary>
		private readonly CultureInfo referenceCulture = LocalizationManager.En;
		private readonly CultureInfo targetCulture;
		private readonly ILocalizationService<ReportResources> localizer;


		/// <summary>
		/// Maps an entity property to a function that takes the entity's runtime type and the
		/// entity, and yields the candidate predefined models; properties without an entry keep
		/// their reference value.
		/// </summary>
		private Dictionary<PropertyInfo, Func<Type, object, IEnumerable<LanguageValuesModel>?>>? localizationGetters;

		public void OnInitialize()
		{
			// Picks persistent types that implement any closed form of IDPALocalizable<>.
			var er = Domain.Current.Configuration.Types.PersistentTypes.Where(t => Array.Exists(t.GetInterfaces(),
				  x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IDPALocalizable<>)));
			foreach(var type in er) {
				foreach(var item in Query.All(type)) {
					// Only properties carrying both attributes are processed; others are never
					// touched.
					var ds = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(propertyInfo =>
								propertyInfo.GetCustomAttribute<LocalizableFieldAttribute>() is not null
								&& propertyInfo.GetCustomAttribute<NotNullOrEmptyConstraint>() is not null
					);

					// Collects, per property, the value to be written into the target culture in
					// the second pass.
					var referenceValues = new Dictionary<PropertyInfo, string>();
					using(new LocalizationScope(referenceCulture)) {
						foreach(var property in ds) {
							// Read inside the reference scope, so the value is the
							// reference-culture one.
							var value = (string?)property.GetValue(item);
							if(!string.IsNullOrEmpty(value) && localizationGetters!.TryGetValue(property, out var languageModelsGetter)) {
								var languageModels = languageModelsGetter(type, item);
								// Keeps the reference value when the matching predefined model has no
								// value for the target culture.
								value = GetActualLocalizedValue(value, referenceCulture, targetCulture, languageModels!) ?? value;
							}
							// A reference value that is still empty is filled from the
							// LocalizationManager.Ru culture. The SetValue runs inside the
							// reference scope, so it writes into the reference culture.
							if(string.IsNullOrEmpty(value)) {
								using(new LocalizationScope(LocalizationManager.Ru)) {
									value = (string?)property.GetValue(item);
								}
								property.SetValue(item, value);
							}
							referenceValues.Add(property, value);
						}
					}
					// Second pass: writes are done only after every property has been read, so the
					// reads above are not mixed with target-culture writes.
					using(new LocalizationScope(targetCulture)) {
						foreach(var (property, referenceValue) in referenceValues) {
							var value = (string?)property.GetValue(item);
							// Ordinal comparison, so a value differing only in case is still
							// overwritten.
							if(string.IsNullOrEmpty(value) || !string.Equals(value, referenceValue, StringComparison.Ordinal)) {
								property.SetValue(item, referenceValue);
							}
						}
					}
				}
			}
		}

		public void OnStart()
		{
		}

		/// <summary>
		/// Most entries return every predefined model name of the matching catalogue regardless of
		/// the entity. The ticket source and ticket type entries narrow to the children of the
		/// predefined parent whose reference name matches the entity's parent. The two Excel
		/// entries build models from translated resources.
		/// </summary>
		private void InitializeLocalizationGetters()
		{
			localizationGetters = new() {
				{
					typeof(ReferenceBookReasonsOfDowntime).GetProperty(nameof(ReferenceBookReasonsOfDowntime.Name))!,
					(_, _) => PredefinedDowntimeReasons.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ReferenceBookOfDowntimeReasonType).GetProperty(nameof(ReferenceBookOfDowntimeReasonType.Name))!,
					(_, _) => PredefinedDowntimeReasonTypes.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ShiftName).GetProperty(nameof(ShiftName.Name))!,
					(_, _) => PredefinedShiftNames.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ScheduleTemplate).GetProperty(nameof(ScheduleTemplate.Name))!,
					(_, _) => PredefinedScheduleTemplates.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ValueRange).GetProperty(nameof(ValueRange.Name))!,
					(_, _) => PredefinedValueRanges.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ReferenceBookOfControlProgramProcessingType).GetProperty(nameof(ReferenceBookOfControlProgramProcessingType.Name))!,
					(_, _) => PredefinedControlProgramProcessingTypes.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ReferenceBookOfControlProgramType).GetProperty(nameof(ReferenceBookOfControlProgramType.Name))!,
					(_, _) => PredefinedControlProgramTypes.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ReferenceBookReasonsOfOvertime).GetProperty(nameof(ReferenceBookReasonsOfOvertime.Name))!,
					(_, _) => PredefinedExceedingTimeReasons.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(OperationRunSuspendReason).GetProperty(nameof(OperationRunSuspendReason.Name))!,
					(_, _) => PredefinedSuspendingSkippingOperationReasons.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(ReferenceBookOfProductType).GetProperty(nameof(ReferenceBookOfProductType.Name))!,
					(_, _) => PredefinedProductTypes.PredefinedModels.Select(model => model.Name)
				},
				{
					typeof(TicketGroup).GetProperty(nameof(TicketGroup.Name))!,
					(_,_) => PredefinedTicketTypes.PredefinedModels.Select(model => model.Name)
				},

				{
					typeof(TicketSource).GetProperty(nameof(TicketSource.Name))!,
					(type, item) =>
					{
						// Called from inside the reference-culture scope, so the group's Name read
						// here is its reference-culture value, which is then compared with each
						// predefined group's reference value.
						var ticketType = (TicketGroup?)type.GetProperty(nameof(TicketSource.TicketGroup))!.GetValue(item);

						return PredefinedTicketTypes
							.PredefinedModels
							.Where(group => Equals(ticketType!.Name, group.Name, referenceCulture))
							.SelectMany(group => group.Sources)
							.Select(source => source.Name);
					}
				},
				{
					typeof(TicketType).GetProperty(nameof(TicketType.Name))!,
					(type, item) =>
					{
						// Narrows twice: first to the group matching the source's group, then to
						// the source matching this source's name, and yields that source's type
						// names.
						var domainObject = (TicketSource?)type.GetProperty(nameof(TicketType.TicketSource))!.GetValue(item);
						var ticketType = domainObject!.TicketGroup;

						return PredefinedTicketTypes
							.PredefinedModels
							.Where(group => Equals(ticketType.Name, group.Name, referenceCulture))
							.SelectMany(group => group.Sources)
							.Where(source => Equals(domainObject.Name, source.Name, referenceCulture))
							.SelectMany(source => source.Types)
							.Select(a => a.Name);
					}
				},
				{
					typeof(ExcelReportTemplate).GetProperty(nameof(ExcelReportTemplate.Name))!,
					(_,_) => PredefinedExcelReportTemplates.PredefinedModels.Select(model => GetLanguageModel(model.ResourceName))
				},
				{
					typeof(ExcelReportSetting).GetProperty(nameof(ExcelReportSetting.Name))!,
					(_,_) => PredefinedExcelReportTemplates.PredefinedModels.Select(model => GetLanguageModel(model.ResourceName))
				},
			};
		}

		private LanguageValuesModel GetLanguageModel(string resourceName)
		{
			// The model starts with null values. CurrentValue is assigned from the localizer once
			// for each language that ExecuteForSupportedLanguages runs the delegate for.
			LanguageValuesModel model = new(null, null, null);
			LocalizationManager.ExecuteForSupportedLanguages(
				() => { model.CurrentValue = localizer.Translate(resourceName); });

			return model;
		}

		/// <summary>
		/// Returns null when the model has no value for the culture.
		/// </summary>
		private static string? GetLocalizedValue(LanguageValuesModel valuesModel, CultureInfo cultureInfo) =>
			valuesModel.TryGetLocalizedValue(cultureInfo, out var value) ? value : null;

		/// <summary>
		/// Ordinal match of a value against the model's value in the given culture; a model lacking
		/// that culture never matches a non-null value.
		/// </summary>
		private static bool Equals(string currentValue, LanguageValuesModel valuesModel, CultureInfo cultureInfo)
		{
			var localizedValue = GetLocalizedValue(valuesModel, cultureInfo);

			return string.Equals(currentValue, localizedValue, StringComparison.Ordinal);
		}

		private static string? GetActualLocalizedValue(string referenceValue, CultureInfo referenceCulture, CultureInfo targetCulture,
			IEnumerable<LanguageValuesModel> languageModels)
		{
			// Example: reference "Setup" and a model whose reference value is "Setup" and target
			// value "X" gives "X". If no model matches, "Setup" is returned unchanged. If the
			// matching model has no target value, the result is null, which the caller replaces
			// with "Setup".
			var languageModel = languageModels.FirstOrDefault(model => Equals(referenceValue, model, referenceCulture));
			return languageModel is not null
				? GetLocalizedValue(languageModel, targetCulture)
				: referenceValue;
		}

		public string Name { get; set; }

		/// <summary>
		/// The getter table is built here because OnInitialize dereferences it without a null
		/// check.
		/// </summary>
		public EntityLocalizationInitializer(string name, CultureInfo targetCulture, ILocalizationService<ReportResources> localizer)
		{
			Name = name;
			this.targetCulture = targetCulture;
			this.localizer = localizer;
			InitializeLocalizationGetters();
		}
	}
}
