/*
 * Checks control program parameter values against configured Min and Max limits and returns
 * localized validation results. The public ValidateParameter selects the ValidationParameterModel
 * entries that belong to a parameter dto and copies the dto under each model's name. Each copy
 * goes either to a direct value check or, when it carries a CalculatedExpression, to expression
 * evaluation over the other models' values. Both paths use ConvertToDouble for invariant-culture
 * number conversion and ValidateParameterValue for the limit test. Missing values, unknown
 * expression inputs and unconvertible values are reported as result records with Unknown or
 * Invalid status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramParameterValidator : IControlProgramParameterValidator
    {
        /// <summary>
        /// Supplies every user-facing description, including the texts of the exceptions thrown
        /// inside expression evaluation.
        /// </summary>
        private readonly ILocalizationService<ControlProgramResources> localizer;

        public ControlProgramParameterValidator(ILocalizationService<ControlProgramResources> localizer)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Returns one result per model that survives the filter. The array is never empty: when no
        /// model remains, DefaultIfEmpty supplies a single ParameterSetNotConfigured result with
        /// Unknown status and no timestamp.
        /// </summary>
        public ParameterValidationResult[] ValidateParameter(ControlProgramParameterDto parameterDto, ControlProgramParameterDto[] parameterDtos, ValidationParameterModel[] validationParameterModels)
        {
            return validationParameterModels
                .Where(validationParameterModel =>
                {
                    // if calculations are in dtos for other parameters, then use them, instead of match
                    if (parameterDto.Name.IndexOf("{0}") != -1 && parameterDtos.Any(p => p.Name == validationParameterModel.Name))
                    {
                        // The skip applies only to a templated dto, one whose name contains {0},
                        // and only when another dto in parameterDtos has exactly the model's name.
                        // In that case the model is left to that dto; in every other case
                        // ValidationHelper.IsMatched decides.
                        return false;
                    }

                    return ValidationHelper.IsMatched(parameterDto, validationParameterModel);
                })
                .Select(
                    validationParameterModel =>
                    {
                        // The copy takes the model's name, so the result reports the concrete
                        // parameter. It also keeps the caller's dto unchanged when
                        // ValidateWithTransformation later rewrites CalculatedExpression.
                        var calculatedParamDto = new ControlProgramParameterDto
                        {
                            Id = parameterDto.Id,
                            Name = validationParameterModel.Name,
                            Description = parameterDto.Description,
                            CalculatedExpression = parameterDto.CalculatedExpression,
                            Min = parameterDto.Min,
                            Max = parameterDto.Max,
                            Owner = parameterDto.Owner,
                        };

                        // An expression that is only whitespace counts as absent, and the copy
                        // takes the direct check.
                        return !string.IsNullOrWhiteSpace(calculatedParamDto.CalculatedExpression)
                            ? ValidateWithTransformation(calculatedParamDto, validationParameterModel, validationParameterModels)
                            : ValidateParameter(calculatedParamDto, validationParameterModel);
                    })
                .DefaultIfEmpty(new ParameterValidationResult
                {
                    TimeStamp = null,
                    Parameter = parameterDto,
                    CurrentValue = null,
                    CalculatedValue = null,
                    Result = EquipmentValidationResult.Unknown,
                    ResultType = ValidationResultType.ParameterSetNotConfigured,
                    ResultDescription = localizer.Translate("ParameterIsMissingConfigurationForWorkCenter"),
                })
                .ToArray();
        }

        /// <summary>
        /// Checks one model's value directly. A null value yields MissingParameterValues, using the
        /// model's own MissingValueMessage when set. Both CurrentValue and CalculatedValue hold the
        /// raw object, not the converted double.
        /// </summary>
        private ParameterValidationResult ValidateParameter(ControlProgramParameterDto parameterDto, ValidationParameterModel validationParameterModel)
        {
            var timestamp = validationParameterModel.TimeStamp;
            var currentValueObject = validationParameterModel.Value;

            if (currentValueObject == null)
            {
                return new ParameterValidationResult
                {
                    TimeStamp = timestamp,
                    Parameter = parameterDto,
                    CurrentValue = currentValueObject,
                    CalculatedValue = currentValueObject,
                    Result = EquipmentValidationResult.Unknown,
                    ResultType = ValidationResultType.MissingParameterValues,
                    ResultDescription = validationParameterModel.MissingValueMessage ?? localizer.Translate("MissingValueOfParameter0", parameterDto.Name),
                };
            }

            // A conversion failure gives null here. ValidateParameterValue reports that as Invalid
            // only when Min or Max is set; with no limits, a null passes as Valid.
            var currentValue = ConvertToDouble(currentValueObject);
            var validationResult = ValidateParameterValue(parameterDto, currentValue, out var validationResultDescription);

            return new ParameterValidationResult
            {
                TimeStamp = timestamp,
                Parameter = parameterDto,
                CurrentValue = currentValueObject,
                CalculatedValue = currentValueObject,
                Result = validationResult,
                ResultType = ValidationResultType.Normal,
                ResultDescription = validationResultDescription,
            };
        }

        /// <summary>
        /// Evaluates the copy's CalculatedExpression, resolving each referenced name through a
        /// callback into validationParameterModels, then tests the computed value against the dto's
        /// limits. Any exception raised during evaluation, including those thrown by the callback,
        /// is caught. It becomes an ErrorEvaluatingExpression result that carries the message but
        /// no timestamp or values.
        /// </summary>
        private ParameterValidationResult ValidateWithTransformation(ControlProgramParameterDto parameterDto, ValidationParameterModel validationParameterModel, ValidationParameterModel[] validationParameterModels)
        {
            try
            {
                // Tracks the newest TimeStamp among the inputs the expression reads, so the result
                // is dated by its latest input.
                DateTimeOffset? timestamp = default;

                // Maps each name as written in the expression to its normalized form. Only the
                // first normalization of a repeated name is kept.
                var normalizedNames = new Dictionary<string, string>();

                var expression = new CompiledExpression(ValidationHelper.EscapeCalculatedExpression(parameterDto.CalculatedExpression), localizer);

                var result = expression.Evaluate(parameterName =>
                {
                    var normalizedName = ValidationHelper.NormalizeParameterName(parameterName, validationParameterModel);
                    if (!normalizedNames.ContainsKey(parameterName))
                    {
                        normalizedNames.Add(parameterName, normalizedName);
                    }

                    // The lookup is ordinal and case-sensitive, and the first model with exactly
                    // that name wins.
                    var parameterModel = validationParameterModels.FirstOrDefault(x => normalizedName.Equals(x.Name, StringComparison.Ordinal));
                    if (parameterModel == null)
                    {
                        throw new Exception(localizer.Translate("CalculatedExpressionParameter0IsUnknownOrNotConfigured", normalizedName));
                    }

                    // Inputs stamped t1 and t2 with t1 < t2 give t2, whatever order the expression
                    // reads them in.
                    if (timestamp == null || timestamp < parameterModel.TimeStamp)
                    {
                        timestamp = parameterModel.TimeStamp;
                    }

                    var valueObject = parameterModel.Value;
                    if (valueObject == null)
                    {
                        // The fallback message names the calculated parameter, not the input whose
                        // value is missing.
                        throw new Exception(parameterModel.MissingValueMessage ?? localizer.Translate("MissingValueOfParameter0", parameterDto.Name));
                    }

                    var value = ConvertToDouble(valueObject);

                    if (value == null)
                    {
                        throw new Exception("ValueIncorrect");
                    }

                    return value.Value;
                });

                // The keys are the raw names as written, so each is replaced by its normalized
                // name and the returned Parameter shows the names actually resolved. If evaluation
                // throws, this step never runs, and the error text quotes the expression as
                // written.
                foreach (var normalizedName in normalizedNames.Keys)
                {
                    parameterDto.CalculatedExpression = parameterDto.CalculatedExpression.Replace(normalizedName, normalizedNames[normalizedName]);
                }

                // CurrentValue is the model's own value, null if absent or unconvertible, while
                // the limits are applied to the computed result.
                var currentValue = ConvertToDouble(validationParameterModel.Value);
                var validationResult = ValidateParameterValue(parameterDto, result, out var validationResultDescription);

                return new ParameterValidationResult
                {
                    TimeStamp = timestamp,
                    Parameter = parameterDto,
                    CurrentValue = currentValue,
                    CalculatedValue = result,
                    Result = validationResult,
                    ResultType = ValidationResultType.Normal,
                    ResultDescription = validationResultDescription,
                };
            }
            catch (Exception ex)
            {
                return new ParameterValidationResult
                {
                    Parameter = parameterDto,
                    Result = EquipmentValidationResult.Unknown,
                    ResultType = ValidationResultType.ErrorEvaluatingExpression,
                    ResultDescription = localizer.Translate("ErrorEvaluatingExpression0ForParameter12", parameterDto.CalculatedExpression, parameterDto.Name, ex.Message),
                };
            }
        }

        /// <summary>
        /// Converts with the invariant culture, so the string "1.5" reads as 1.5 on any server
        /// locale. A null input or any conversion exception gives null instead of throwing.
        /// </summary>
        private double? ConvertToDouble(object value)
        {
            if (value == null)
            {
                return null;
            }

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Limits are inclusive, and Min is tested before Max. With Min 10 and Max 20, the values
        /// 10 and 20 are Valid, while 25 fails with the Max message naming 20. Lifted comparisons
        /// with a null value are false, so a null can only fail through the first check.
        /// </summary>
        private EquipmentValidationResult ValidateParameterValue(ControlProgramParameterDto parameterDto, double? currentValue, out string resultDescription)
        {
            if (currentValue == null && (parameterDto.Min != null || parameterDto.Max != null))
            {
                resultDescription = localizer.Translate("ValueIncorrect");
                return EquipmentValidationResult.Invalid;
            }

            if (parameterDto.Min != null && currentValue < parameterDto.Min)
            {
                resultDescription = localizer.Translate("ValueIsLesserThenAllowed0", parameterDto.Min);
                return EquipmentValidationResult.Invalid;
            }

            if (parameterDto.Max != null && currentValue > parameterDto.Max)
            {
                resultDescription = localizer.Translate("ValueIsGreaterThenAllowed0", parameterDto.Max);
                return EquipmentValidationResult.Invalid;
            }

            resultDescription = localizer.Translate("ValidationIsOk");
            return EquipmentValidationResult.Valid;
        }
    }
}
