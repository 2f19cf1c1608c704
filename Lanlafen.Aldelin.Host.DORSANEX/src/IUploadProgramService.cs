namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис для передачи управляющих программ на оборудование.
    /// </summary>
    public interface IUploadProgramService
    {
        /// <summary>
        /// Загрузка программы на оборудование.
        /// </summary>
        /// <param name="equipment">Оборудование, на которое требуется загрузить программу.</param>
        /// <param name="link">Документ управляющей программы.</param>
        /// <param name="channel">Канал управляющего устройства оборудования <see cref="MachiningCenter.ControlDevice"/>Канал управляющего устройства любой</see>, если канал не указан.</param>
        /// <param name="activate">Активировать.</param>
        void Upload(Equipment equipment, JobDocumentLink link, int channel, bool activate);

        /// <summary>
        /// Загрузка программы на оборудование и её активация.
        /// </summary>
        /// <param name="equipment">Оборудование, на которое требуется загрузить программу.</param>
        /// <param name="link">Документ управляющей программы.</param>
        /// <param name="channel">Канал управляющего устройства оборудования <see cref="MachiningCenter.ControlDevice"/>Канал управляющего устройства любой</see>, если канал не указан.</param>
        void UploadAndActivate(Equipment equipment, JobDocumentLink link, int channel);

        /// <summary>
        /// Загрузка программы на оборудование.
        /// </summary>
        /// <param name="equipment">Оборудование, на которое требуется загрузить программу.</param>
        /// <param name="versionOfControlProgram">Версия УП.</param>
        /// <param name="channel">Канал управляющего устройства оборудования <see cref="MachiningCenter.ControlDevice"/>Канал управляющего устройства любой</see>, если канал не указан.</param>
        /// <param name="activate">Активировать.</param>
        public void Upload(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel, bool activate);

        /// <summary>
        /// Загрузка программы на оборудование.
        /// </summary>
        /// <param name="equipment">Оборудование, на которое требуется загрузить программу.</param>
        /// <param name="versionOfControlProgram">Версия УП.</param>
        /// <param name="channel">Канал управляющего устройства оборудования <see cref="MachiningCenter.ControlDevice"/>Канал управляющего устройства любой</see>, если канал не указан.</param>
        public void Upload(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel);

        /// <summary>
        /// Загрузка программы на оборудование и её активация.
        /// </summary>
        /// <param name="equipment">Оборудование, на которое требуется загрузить программу.</param>
        /// <param name="versionOfControlProgram">Версия УП.</param>
        /// <param name="channel">Канал управляющего устройства оборудования <see cref="MachiningCenter.ControlDevice"/>Канал управляющего устройства любой</see>, если канал не указан.</param>
        public void UploadAndActivate(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel);
    }
}
