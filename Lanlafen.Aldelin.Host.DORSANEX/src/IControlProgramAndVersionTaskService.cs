using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Интерфейс сервиса для работы с программами и их вырезками из ручного ввода
    /// </summary>
    public interface IControlProgramAndVersionTaskService
    {
        #region Методы для работы с управляющими программами

        /// <summary>
        /// Создает новую управляющую программу на основе данных из <see cref="ControlProgramXml"/>
        /// </summary>
        /// <param name="controlProgramXml">Описываемая в xml-формате управляющая программа</param>
        /// <returns>Новая управляющая программа - объект <see cref="ReferenceBookOfControlPrograms"/></returns>
        /// <exception cref="DuplicateException">Управляющая программа с именем <see cref="ControlProgramXml.Name"/> уже существует</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Тип управляющей программы или отделение не найдено</exception>
        ReferenceBookOfControlPrograms CreateControlProgram(ControlProgramXml controlProgramXml);

        /// <summary>
        /// Создает или обновляет управляющую программу на основе данных из <see cref="ControlProgramXml"/>
        /// </summary>
        /// <param name="controlProgramXml">Описываемая в xml-формате управляющая программа</param>
        /// <returns>Управляющая программа - объект <see cref="ReferenceBookOfControlPrograms"/></returns>
        /// <exception cref="DuplicateException">Управляющая программа с именем <see cref="ControlProgramXml.Name"/> уже существует</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Управляющая программа не найдена</exception>
        ReferenceBookOfControlPrograms CreateOrUpdateControlProgram(ControlProgramXml controlProgramXml);

        /// <summary>
        /// Обновляет управляющую программу с именем <see cref="oldName"/> данными из <see cref="ControlProgramXml"/>
        /// </summary>
        /// <param name="oldName">Старое имя обновляемой управляющей программы</param>
        /// <param name="controlProgramXml">Описываемая в xml-формате управляющая программа</param>
        /// <returns>Управляющая программа - объект <see cref="ReferenceBookOfControlPrograms"/></returns>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Управляющая программа не найдена</exception>
        /// <exception cref="DuplicateException">Управляющая программа с именем <see cref="ControlProgramXml.Name"/> уже существует</exception>
        ReferenceBookOfControlPrograms UpdateControlProgram(string oldName, ControlProgramXml controlProgramXml);
        
        /// <summary>
        /// Удаляет управляющую программу по её имени - <see cref="controlProgramName"/>
        /// </summary>
        /// <param name="controlProgramName">Имя удаляемой управляющей программы</param>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Управляющая программа не найдена</exception>
        /// <exception cref="SecurityException">Недостаточно прав для удаления УП</exception>
        void RemoveControlProgram(string controlProgramName);
        #endregion

        #region Методы для работы с версиями УП

        /// <summary>
        /// Создает новую версию управляющей программу на основе данных из <see cref="ControlProgramVersionXml"/>.
        /// Имя управляющей программы - <see cref="controlProgramName"/>
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgramName">Имя управляющей программы</param>
        /// <returns>Версия управляющей программы после создания в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Управляющая программа не найдена</exception>
        VersionOfControlProgram CreateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, string controlProgramName);

        /// <summary>
        /// Создает новую версию управляющей программу на основе данных из <see cref="ControlProgramVersionXml"/>.
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgram">Управляющая программа - <see cref="ReferenceBookOfControlPrograms"/></param>
        /// <returns>Версия управляющей программы после создания в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        VersionOfControlProgram CreateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, ReferenceBookOfControlPrograms controlProgram);

        /// <summary>
        /// Создает новую или обиозначает версию управляющей программу на основе данных из <see cref="ControlProgramVersionXml"/>.
        /// Имя управляющей программы - <see cref="controlProgramName"/>
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgramName">Имя управляющей программы</param>
        /// <returns>Версия управляющей программы после создания в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Управляющая программа не найдена</exception>
        VersionOfControlProgram CreateOrUpdateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, string controlProgramName);

        /// <summary>
        /// Создает новую или обиозначает версию управляющей программу на основе данных из <see cref="ControlProgramVersionXml"/>.
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgram">Управляющая программа - <see cref="ReferenceBookOfControlPrograms"/></param>
        /// <returns>Версия управляющей программы после создания в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        VersionOfControlProgram CreateOrUpdateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, ReferenceBookOfControlPrograms controlProgram);

        /// <summary>
        /// Обновляет версию <see cref="oldVersionNumber"/> управляющей программу <see cref="controlProgramName"/>
        /// данными из <see cref="ControlProgramVersionXml"/>.
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgramName">Имя управляющей программы</param>
        /// <param name="oldVersionNumber">Старый номер версии управляющей программы</param>
        /// <returns>Версия управляющей программы после обновления в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="PersistenceEntityNotFoundException{T}">УП или её версия не найдены</exception>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        VersionOfControlProgram UpdateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, string controlProgramName, int oldVersionNumber);

        /// <summary>
        /// Обновляет версию <see cref="oldVersionNumber"/> управляющей программу <see cref="controlProgram"/>
        /// данными из <see cref="ControlProgramVersionXml"/>.
        /// </summary>
        /// <param name="controlProgramVersionXml">Описываемая в xml-формате версия управляющей программы</param>
        /// <param name="controlProgram">Управляющая программа - <see cref="ReferenceBookOfControlPrograms"/></param>
        /// <param name="oldVersionNumber">Старый номер версии управляющей программы</param>
        /// <returns>Версия управляющей программы после обновления в базе - объект <see cref="VersionOfControlProgram"/></returns>
        /// <exception cref="PersistenceEntityNotFoundException{T}">УП или её версия не найдены</exception>
        /// <exception cref="DuplicateException">Версия управляющей программы уже существует</exception>
        VersionOfControlProgram UpdateControlProgramVersion(ControlProgramVersionXml controlProgramVersionXml, ReferenceBookOfControlPrograms controlProgram, int oldVersionNumber);

        /// <summary>
        /// Удаляет версию управляющей программу из базы
        /// </summary>
        /// <param name="controlProgramName">Имя управляющей программы</param>
        /// <param name="versionNumber">Номер версии управляющей программы</param>
        /// <exception cref="PersistenceEntityNotFoundException{T}">УП или её версия не найдены</exception>
        /// <exception cref="SecurityException">Недостаточно прав для удаления УП</exception>
        void RemoveControlProgramVersion(string controlProgramName, int versionNumber);

        #endregion

        #region Методы для работы с наборами параметров

        /// <summary>
        /// Создает новый набор параметров на основе данных из <see cref="ParameterSetXml"/>
        /// </summary>
        /// <param name="parameterSet">Описываемый в xml-формате набор параметров</param>
        /// <returns>Новый набор параметров - объект <see cref="ControlProgramParametersSet"/></returns>
        /// <exception cref="ParameterSetWithSuchNameExistsException">Набор параметров с именем <see cref="ParameterSetXml.Name"/> уже существует</exception>
        /// <exception cref="StructuralUnitNotFoundException">Структурное подразделение не найдено</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Связанная сущность набора параметров не найдена</exception>
        ControlProgramParametersSet CreateParameterSet(ParameterSetXml parameterSet);

        /// <summary>
        /// Создает или обновляет набор параметров на основе данных из <see cref="ParameterSetXml"/>
        /// </summary>
        /// <param name="parameterSet">Описываемый в xml-формате набор параметров</param>
        /// <returns>Набор параметров - объект <see cref="ControlProgramParametersSet"/></returns>
        /// <exception cref="ParameterSetWithSuchNameExistsException">Набор параметров с именем <see cref="ParameterSetXml.Name"/> уже существует</exception>
        /// <exception cref="StructuralUnitNotFoundException">Структурное подразделение не найдено</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Связанная сущность набора параметров не найдена</exception>
        ControlProgramParametersSet CreateOrUpdateParameterSet(ParameterSetXml parameterSet);

        /// <summary>
        /// Обновляет набор параметров с именем <see cref="parameterSetName"/> данными из <see cref="ParameterSetXml"/>
        /// </summary>
        /// <param name="parameterSet">Описываемый в xml-формате набор параметров</param>
        /// <param name="parameterSetName">Имя обновляемого набора параметров</param>
        /// <returns>Обновленый набор параметров - объект <see cref="ControlProgramParametersSet"/></returns>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Набор параметров не найден</exception>
        /// <exception cref="ParameterSetWithSuchNameExistsException">Набор параметров с именем <see cref="ParameterSetXml.Name"/> уже существует</exception>
        /// <exception cref="StructuralUnitNotFoundException">Структурное подразделение не найдено</exception>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Связанная сущность набора параметров не найдена</exception>
        ControlProgramParametersSet UpdateParameterSet(ParameterSetXml parameterSet, string parameterSetName);

        /// <summary>
        /// Удаляет набор параметров по его имени - <see cref="parameterSetName"/>
        /// </summary>
        /// <param name="parameterSetName">Имя удаляемого набора параметров</param>
        /// <exception cref="PersistenceEntityNotFoundException{T}">Набор параметров не найден</exception>
        void RemoveParameterSet(string parameterSetName);
        #endregion
    }
}
