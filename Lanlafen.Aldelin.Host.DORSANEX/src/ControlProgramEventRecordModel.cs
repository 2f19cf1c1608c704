using System;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    /// <summary>
    /// Модель записи о событии для управляющей программы.
    /// </summary>
    public class ControlProgramEventRecordModel
    {
        /// <summary>
        /// Идентификатор записи о событии для управляющей программы.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Модель версии для управляющей программы.
        /// </summary>
        public VersionOfControlProgramModel VersionOfControlProgram { get; internal set; }

        /// <summary>
        /// Идентификатор драйвера, который обработал или должен обработать файл управляющей программы.
        /// </summary>
        public Guid DriverIdentifier { get; set; }

        /// <summary>
        /// Дата и время записи в базу данных.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// Дата и время последней модификации файла. Применимо, если файл был обработан или находится в обработке.
        /// </summary>
        public DateTimeOffset? FileModificationDate { get; set; }

        /// <summary>
        /// Указывает, принята ли программа.
        /// </summary>
        public bool IsAccepted { get; set; }

        /// <summary>
        /// Модель пользователя.
        /// </summary>
        public UserModel User { get; internal set; }

        /// <summary>
        /// Статус обработки управляющей программы.
        /// </summary>
        public ControlProgramEventRecordStatus Status { get; internal set; }

        /// <summary>
        /// Указывает, задействована ли управляющая программа.
        /// </summary>
        public bool IsActivated { get; internal set; }

        /// <summary>
        /// Сообщение, рассказывающее о причинах возникновения ошибок при загрузке управляющей программы.
        /// </summary>
        public string Message { get; internal set; }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="ControlProgramEventRecordModel"/>.
        /// </summary>
        /// <param name="record">Запись о событии для управляющей программы.</param>
        public ControlProgramEventRecordModel(ControlProgramEventRecord record)
        {
            Id = record.Id;
            // Requires the record to have its program version and user loaded; a null either
            // throws inside the nested models or here.
            VersionOfControlProgram = new VersionOfControlProgramModel(record.VersionOfControlProgram);
            DriverIdentifier = record.DriverIdentifier;
            TimeStamp = record.TimeStamp;

            // The user model is built even for system-driven events, so User must not be null on
            // the record.
            User = new UserModel(record.User);

            Status = record.Status;
            IsActivated = record.IsActivated;
            Message = record.Message;
            // Null when the file has not been processed yet.
            FileModificationDate = record.FileModificationDate;
            IsAccepted = record.IsAccepted;
        }
    }
}
