using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Валидация параметра управляющей программы
    /// </summary>
    public interface IControlProgramParameterValidator
    {
        /// <summary>
        /// Валидация параметра управляющей программы
        /// </summary>
        /// <param name="parameterDto">Параметр</param>
        /// <returns>Результат валидации параметра</returns>
        ParameterValidationResult[] ValidateParameter(ControlProgramParameterDto parameterDto, ControlProgramParameterDto[] parameterDtos, ValidationParameterModel[] validationParameterModels);
    }
}
