/*
 * Checks a control program's parameter set against the quality values reported by the controller
 * and builds one summary result. The method returns early in two cases: when no values arrived,
 * and when the set has no parameters. Otherwise each parameter goes to the injected per-parameter
 * validator. The validator's results are flattened into a single list and reduced by
 * ValidationHelper to one overall result and a localized message.
 */
using DORSANEX.Core.Localization;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Р’Р°Р»РёРґР°С‚РѕСЂ РЅР°Р±РѕСЂР° РїР°СЂР°РјРµС‚СЂРѕРІ
    /// </summary>
    public class ControlProgramParameterSetValidator : IControlProgramParameterSetValidator
    {
        /// <summary>
        /// Called once per parameter; it receives the whole parameter array and all controller
        /// values with each call.
        /// </summary>
        readonly IControlProgramParameterValidator controlProgramParameterValidator;
        /// <summary>
        /// Used for the early-return messages. It is also handed to ValidationHelper to build the
        /// overall message.
        /// </summary>
        readonly ILocalizationService<ControlProgramResources> localizer;

        /// <summary>
        /// .ctor
        /// </summary>
        public ControlProgramParameterSetValidator(IControlProgramParameterValidator controlProgramParameterValidator, ILocalizationService<ControlProgramResources> localizer)
        {
            this.controlProgramParameterValidator = controlProgramParameterValidator;
            this.localizer = localizer;
        }

        /// <summary>
        /// Р’Р°Р»РёРґР°С†РёСЏ РЅР°Р±РѕСЂР° РїР°СЂР°РјРµС‚СЂРѕРІ
        /// </summary>
        /// <param name="parameterSetName">Р”Р»СЏ РєРѕРіРѕ РЅР°Р±РѕСЂР° РїР°СЂР°РјРµС‚СЂРѕРІ РѕС‚ РєРѕРЅС‚СЂРѕР»Р»РµСЂР° РїСЂРёС…РѕРґСЏС‚ Р·РЅР°С‡РµРЅРёСЏ</param>
        /// <param name="parameters">РџР°СЂР°РјРµС‚СЂС‹ РћРџ</param>
        /// <param name="validationParameterModels">РћС†РµРЅРєР° РєР°С‡РµСЃС‚РІР° РѕС‚ РєРѕРЅС‚СЂРѕР»Р»РµСЂР°</param>
        public ParameterSetValidationResult Validate(string parameterSetName, ControlProgramParameterDto[] parameters, ValidationParameterModel[]? validationParameterModels)
        {
            // Null values are tested first, so a null model array with an empty parameter array
            // still reports MissingParameterValues rather than ParameterSetNotConfigured.
            if (validationParameterModels is null)
                return new ParameterSetValidationResult
                {
                    ParameterSet = parameterSetName,
                    ParameterValidationResults = Array.Empty<ParameterValidationResult>(),
                    Result = EquipmentValidationResult.Unknown,
                    ResultType = ValidationResultType.MissingParameterValues,
                    ResultDescription = ((ILocalizationService)localizer).Translate("MissingValuesOfParameterSet0", parameterSetName)
                };

            // An empty parameter set gives Unknown with no per-parameter results, so a set with
            // nothing configured is never reported as passed.
            if (parameters.Length == 0)
                return new ParameterSetValidationResult
                {
                    ParameterSet = parameterSetName,
                    ParameterValidationResults = Array.Empty<ParameterValidationResult>(),
                    Result = EquipmentValidationResult.Unknown,
                    ResultType = ValidationResultType.ParameterSetNotConfigured,
                    ResultDescription = ((ILocalizationService)localizer).Translate("ParametersSet0DoesNotHaveParameters", parameterSetName)
                };

            // SelectMany is used because a single parameter may yield zero, one or several
            // results. For example, 3 parameters yielding 1, 0 and 2 results give a flat array of
            // 3 entries.
            var parameterValidationResults = parameters.SelectMany(parameter => controlProgramParameterValidator.ValidateParameter(parameter, parameters, validationParameterModels)).ToArray();
            // The overall result comes only from the flattened per-parameter results.
            var commonResult = ValidationHelper.GetValiadtionResult(parameterValidationResults);

            // Only this path reports ResultType Normal; both early returns use Unknown with a
            // specific type.
            return new ParameterSetValidationResult
            {
                ParameterSet = parameterSetName,
                ParameterValidationResults = parameterValidationResults,
                Result = commonResult,
                ResultType = ValidationResultType.Normal,
                ResultDescription = ValidationHelper.GetCommonValiadtionResultMessage(commonResult, localizer)
            };
        }
    }
}
