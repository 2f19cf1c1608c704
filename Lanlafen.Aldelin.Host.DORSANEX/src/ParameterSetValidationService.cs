/*
 * Validates one control-program parameter set for a context made of a control program version
 * link, a subprogram link and a work center. Validate loads the set's name, builds parameter
 * models with GetParameterModels and, when no values are passed in, reads them from the work
 * center's indicators. ValidateInternal pairs models with values by name and hands each pair to
 * ParameterValidationService, together with an evaluator for calculated expressions over all
 * values. It then rolls the results up into one set result through ValidationHelper. Each call
 * queries the database again and keeps nothing between calls.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Messenger.Client.Services;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Security;
using System.ComponentModel;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Holds only the four injected collaborators, assigned once in the constructor, so validations
    /// share no per-call state.
    /// </summary>
    public class ParameterSetValidationService
    {
        private readonly IDatabaseContext dbContext;
        private readonly IIndicatorDataService indicatorService;
        private readonly ParameterValidationService parameterValidationService;
        private readonly ILocalizationService<LocalizationResources> localizer;

        public ParameterSetValidationService(IDatabaseContext dbContext, IIndicatorDataService indicatorService, ParameterValidationService parameterValidationService, ILocalizationService<LocalizationResources> localizer)
        {
            this.dbContext = dbContext;
            this.indicatorService = indicatorService;
            this.parameterValidationService = parameterValidationService;
            this.localizer = localizer;
        }
    
        /// <summary>
        /// Values passed in by the caller replace the indicator lookup entirely. They are matched
        /// to parameters by name, and values whose names match no parameter still reach calculated
        /// expressions.
        /// </summary>
        internal ParameterSetValidationResult Validate(long parametersSetId, ParameterSetContext context, CancellationToken cancellationToken, ParameterValue[] parameterValues = null)
        {
            
            // The set is read only for its Id and Name, which label the result.
            var parameterSet = dbContext.Session.Query.Single<ControlProgramParametersSet>(parametersSetId);

            var parameterModels = GetParameterModels(parametersSetId, context);

            if (parameterValues == null)
            {
                // Only parameters that produced models are looked up. Since models come from a
                // cross join with threshold descriptors, a set yields no models at all when no
                // descriptor exists.
                var parameterIds = parameterModels.Select(model => model.Id).ToArray();
                parameterValues = GetParameterValuesFromIndicators(parameterIds, context, cancellationToken);
            }

            var idNameModel = new IdNameModel
            {
                Id = parameterSet.Id,
                Name = parameterSet.Name,
            };
            return ValidateInternal(idNameModel, parameterModels, parameterValues);
        }

        /// <summary>
        /// Every model is compared with every value, so the work grows as models times values. A
        /// parameter whose name appears in several values, for example one linked to two
        /// indicators, gets one result per value.
        /// </summary>
        private ParameterSetValidationResult ValidateInternal(IdNameModel parameterSet, ParameterModel[] parameterModels, ParameterValue[] parameterValues)
        {
            var results = new List<ParameterValidationResult>();

            foreach (var parameterModel in parameterModels)
            {
                var isResultProduced = false;
                foreach (var parameterValue in parameterValues)
                {
                    if (IsMatched(parameterModel, parameterValue))
                    {
                        // The evaluator closes over the whole value array, so a calculated
                        // expression can read the values of other parameters.
                        var result = parameterValidationService.Validate(parameterModel, parameterValue.Value, parameter => CalculatedExpressionEvaluator.Evaluate(parameter, parameterValues,localizer));
                        results.Add(result);
                        isResultProduced = true;
                    }
                }

                // A model with no matching value gets exactly one result, either from a calculated
                // expression or marked as missing.
                if (!isResultProduced)
                {
                    // A calculated parameter is still validated with a null value, leaving
                    // ParameterValidationService to obtain the value through the evaluator.
                    if (!string.IsNullOrWhiteSpace(parameterModel.CalculatedExpression))
                    {
                        var result = parameterValidationService.Validate(parameterModel, null, parameter => CalculatedExpressionEvaluator.Evaluate(parameter, parameterValues, localizer));
                        results.Add(result);
                    }
                    else
                    {
                        // With no value and no expression, the result is Unknown rather than a
                        // failure, tagged MissingParameterValue.
                        results.Add(new ParameterValidationResult
                        {
                            Parameter = parameterModel,
                            Result = ValidationResult.Unknown,
                            ResultType = ValidationResultType.MissingParameterValue,
                            Description = localizer.Translate("parameterIsNotConfiguredOrDataIsMissing")
                        });
                    }
                }
            }

            var parameterResults = results.ToArray();
            // The set-level result is derived only from the per-parameter results, while
            // ResultType is always Normal here, whatever the parameters' own result types are.
            var result1 = ValidationHelper.GetValidationResult(parameterResults);
            return new ParameterSetValidationResult
            {
                ParameterSet = parameterSet,
                ParameterValidationResults = parameterResults,
                Result = result1,
                ResultType = ValidationResultType.Normal,
                Description = ValidationHelper.GetCommonValidationResultMessage(result1, localizer)
            };
        }
        
        /// <summary>
        /// The base query pairs each parameter of the set with every threshold descriptor. It then
        /// left-joins the base thresholds, meaning those with no redefinition. For example, 3
        /// parameters and 2 descriptors give 6 rows, some possibly without a threshold value.
        /// </summary>
        private ParameterModel[] GetParameterModels(long parameterSetId, ParameterSetContext context)
        {
            // get all the parameter thresholds that are not redefined
            var parameterThresholds = dbContext.Session.Query.All<ControlProgramParameter>()
                .Where(parameter => parameter.Owner.Id == parameterSetId)
                .Join(dbContext.Session.Query.All<ThresholdDescriptor>(), left => 1, right => 1, (left, right) => new { Parameter = left, ThresholdDescriptor = right })
                .LeftJoin(
                    dbContext.Session.Query.All<ParameterThreshold>().Where(threshold => threshold.Redefinition == null),
                    left => new { left.Parameter, left.ThresholdDescriptor },
                    right => new { right.Parameter, right.ThresholdDescriptor },
                    (left, threshold) => new
                    {
                        Id = left.Parameter.Id,
                        left.Parameter.Name,
                        left.Parameter.Description,
                        left.Parameter.Type,
                        left.Parameter.TextValue,
                        left.Parameter.CalculatedExpression,
                        ThresholdDescriptorId = left.ThresholdDescriptor.Id,
                        ThresholdDescriptorType = left.ThresholdDescriptor.Type,
                        ThresholdDescriptorTolerantValue = left.ThresholdDescriptor.TolerantValue,
                        ThresholdValue = threshold.Value
                    });

            // Materialized here because these rows are grouped and scanned in memory below.
            var parameterSetModels = parameterThresholds.ToArray();
            
            // Keeps redefinitions for this exact version link and subprogram link that are either
            // general (no work center) or made on the context's work center. Each one yields a row
            // per threshold it carries, or a single row with a null descriptor id when it has
            // none.
            var redefinitions =
                from redefinition in
                dbContext.Session.Query.All<ControlProgramParameterRedefinition>().Where(redefinition => redefinition.Parameter.Owner.Id == parameterSetId).Where(redefinition => redefinition.ControlProgramVersionLink.Id == context.ControlProgramVersionLinkId && redefinition.SubprogramLink.Id == context.SubprogramLinkId && (redefinition.WorkCenter == null  || redefinition.WorkCenter.Id == context.WorkCenterId))
                    // for each redefinition get its threshold values
                join threshold in
                    dbContext.Session.Query.All<ParameterThreshold>().Where(threshold => threshold.Redefinition != null)
                on redefinition equals threshold.Redefinition into thresholds
                from threshold in thresholds.DefaultIfEmpty()
                select new
                {
                    // Id is the redefined parameter's id, not the redefinition's, so rows can be
                    // grouped by parameter.
                    Id = redefinition.Parameter.Id,
                    redefinition.TextValue,
                    ThresholdDescriptorId = (long?)threshold.ThresholdDescriptor.Id,
                    ThresholdValue = (decimal?)threshold.Value,
                    RedefinedOnWorkCenter = redefinition.WorkCenter != null
                };

            // get all redefinitions grouped by control program parameter ids
            var redefinitionsByParameterId = redefinitions.AsEnumerable().GroupBy(item => item.Id).ToDictionary(group => group.Key, group => group.ToArray());

            // get all threshold rows grouped by parameter
            var groupedParameters = from parameter in parameterSetModels
                group parameter by new
                {
             
                    // All key fields come from the same parameter, so each group is one parameter
                    // holding one row per threshold descriptor.
                    Id = parameter.Id,
                    Name = parameter.Name,
                    Description = parameter.Description,
                    Type = parameter.Type,
                    TextValue = parameter.TextValue,
                    CalculatedExpression = parameter.CalculatedExpression
                };

            // Deferred; the projection runs only when materialized on return.
            var models = groupedParameters.Select(group =>
            {
                // get all the redefinitions of the parameter, preferring those made on the work center
                if (!redefinitionsByParameterId.TryGetValue(group.Key.Id, out var redefinitions))
                {
                    // EmptyOf exists only so the compiler can infer the anonymous element type
                    // from the variable.
                    redefinitions = EmptyOf(redefinitions);
                }
                // Only descriptor-less rows can redefine the text value, so a redefinition that
                // carries thresholds never replaces TextValue. Ordering by the boolean descending
                // puts work-center redefinitions before general ones.
                var parameterRedefinition = redefinitions.Where(redefinition => !redefinition.ThresholdDescriptorId.HasValue)
                    .OrderByDescending(redefinition => redefinition.RedefinedOnWorkCenter).FirstOrDefault();
                                                    
                return new ParameterModel
                {
                    Id = group.Key.Id,
                    Name = group.Key.Name,
                    Type = group.Key.Type,
                    Description = group.Key.Description,
                    TextValue = parameterRedefinition != null ? parameterRedefinition.TextValue : group.Key.TextValue,
                    CalculatedExpression = group.Key.CalculatedExpression,
                    Thresholds = group.Select(item =>
                    {
                        // Picks the redefinition of this same descriptor with the same preference.
                        // For example, base 10, general 12 and work-center 15 give 15, and base 10
                        // with general 12 alone give 12.
                        var thresholdRedefinition = redefinitions.Where(redefinition => redefinition.ThresholdDescriptorId == item.ThresholdDescriptorId)
                            .OrderByDescending(redefinition => redefinition.RedefinedOnWorkCenter).FirstOrDefault();
                        var thresholdValue = thresholdRedefinition != null ? thresholdRedefinition.ThresholdValue : item.ThresholdValue;
                        // The first argument is the parameter id, since each row carries its
                        // parameter's Id.
                        return new ThresholdItem(item.Id, item.ThresholdDescriptorId, item.ThresholdDescriptorType, item.ThresholdDescriptorTolerantValue, thresholdValue);
                    }).ToArray()
                };
            });

            return models.ToArray();

            // Returns a shared empty array typed by the sample; the sample's value is never read.
            static T[] EmptyOf<T>(T[] sample) => Array.Empty<T>();
        }

        /// <summary>
        /// A parameter's value comes from the indicators linked to it that belong to the context's
        /// work center.
        /// </summary>
        private ParameterValue[] GetParameterValuesFromIndicators(long[] parameterIds, ParameterSetContext context, CancellationToken cancellationToken)
        {
            // Rows come only from linked indicators owned by the context's work center. A
            // parameter without one yields no value and later counts as missing unless it is
            // calculated.
            var parameters =
                from controlProgramParameter in dbContext.Session.Query.All<ControlProgramParameter>()
                where parameterIds.Contains(controlProgramParameter.Id)
                from indicator in controlProgramParameter.LinkedIndicators
                where indicator.Owner.Id == context.WorkCenterId

                select new
                {
                    // One parameter can produce several rows, one per linked indicator.
                    // Each row becomes a separate value under the same name.
                    Id = controlProgramParameter.Id,
                    IndicatorId = (long?)indicator.Id,
                    controlProgramParameter.Name,
                    controlProgramParameter.Description,
                    controlProgramParameter.Type,
                    controlProgramParameter.TextValue,
                    controlProgramParameter.CalculatedExpression
                };

            // AsEnumerable moves the rest to memory, so the indicator calls below run per row on
            // the client. IndicatorId always comes from a joined indicator here.
            var parametersIndicators = parameters.Select(param => new { ParameterName = param.Name, ParameterType = param.Type, Indicator = new IndicatorSimpleModel { Id = param.IndicatorId.GetValueOrDefault()} }).AsEnumerable();

            var result = parametersIndicators.Select(item =>
            {
                // One service call per row, each given the caller's cancellation token.
                var indicatorValue = indicatorService.GetLastValue(item.Indicator, cancellationToken);
                var value = GetIndicatorValue(item.ParameterType, indicatorValue);
                // Values are keyed by parameter name, not id, because ValidateInternal matches
                // them with IsMatched.
                return new ParameterValue { Name = item.ParameterName, Value = value };
            });
            return result.ToArray();
        }


         /// <summary>
         /// A null indicator value, any parameter type other than Decimal or Text, and a text value
         /// that is not a number all give null, which is validated like a missing value.
         /// </summary>
         private static object GetIndicatorValue(ParameterType parameterType, IndicatorValue indicatorValue)
         {
             // No last value for the indicator is treated as no value.
             if (indicatorValue == null)
             {
                 return null;
             }

             // Strings go to CovertToDecimal unchanged, while every other raw value passes through
             // GetDoubleValue first.
             if (parameterType == ParameterType.Numeric)
             {
                 // Text goes to the conversion as it is, since GetDoubleValue gives 0 for any text.
                 return ValidationHelper.CovertToDecimal(indicatorValue.Value is string ? indicatorValue.Value : IndicatorSimpleModel.GetDoubleValue(indicatorValue.Value));
             }

             if (parameterType == ParameterType.Text)
             {
                 // Any raw value becomes its string form, and a null raw value stays null.
                 return indicatorValue.Value?.ToString();
             }

             // Types other than Numeric and Text carry no indicator value.
             return null;
         }

         /// <summary>
         /// Matching is ordinal, so it is case- and culture-sensitive, and a null name on either
         /// side never matches.
         /// </summary>
         private static bool IsMatched(ParameterModel parameterModel, ParameterValue parameterValue)
        {
            var modelName = parameterModel.Name;
            var parameterName = parameterValue.Name;
            if (modelName == null || parameterName == null)
            {
                return false;
            }

            return modelName.Equals(parameterName, StringComparison.Ordinal);
        }
    }
}
