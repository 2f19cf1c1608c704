using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Валидация набора параметров управляющей программы
    /// </summary>
    public interface IControlProgramParameterSetValidator
    {
        /// <summary>
        /// Валидация набора параметров управляющей программы
        /// </summary>
        /// <param name="parameterSetName">Сортамент с именем которого будет проходить валидация</param>
        /// <param name="parameters">Параметры управляющей программы</param>
        /// <returns>Результат валидации набора параметров</returns>
        ParameterSetValidationResult Validate(string parameterSetName, ControlProgramParameterDto[] parameters, ValidationParameterModel[] validationParameterModels);
    }
}
