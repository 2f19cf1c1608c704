using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель записи состояния оборудования вместе с информацией о простое.
    /// </summary>
    public class EquipmentStateWithDowntimeInfoRecordModel : EquipmentStateRecordModel
    {
        /// <summary>
        /// Модель информации о простое.
        /// </summary>
        public DowntimeInfoModel DowntimeInfo { get; private set; }

        /// <summary>
        /// Возвращает перечень моделей с пропущенными причинами простоя.
        /// </summary>
        internal List<DowntimeReasonModel> GetMissedReasonsList()
        {
            // Uses the system-defined Default reason as a placeholder for an unassigned downtime.
            var emptyReason = new ReferenceBookReasonsOfDowntimeData(DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default));
            var downtimeReasonModel = new DowntimeReasonModel
            {
                StartDate = StartDate,
                EndDate = EndDate,
                RecordId = Id,
                RecordType = Type,
                EquipmentId = EquipmentId,
                Status = DowntimeStatus.Active,
                ReasonId = emptyReason.Id,
                Reason = emptyReason,
            };

            // Always returns exactly one reason covering the whole record period with status
            // InProcess.
            return new List<DowntimeReasonModel>(1) { downtimeReasonModel };
        }

        /// <summary>
        /// Усекает состояние оборудования до заданных временных рамок.
        /// </summary>
        /// <param name="startDate">Значение времени, до которго нужно усечь. </param>
        /// <param name="endDate">Значение времени, до которго нужно усечь.</param>
        public void Truncate(DateTimeOffset startDate, DateTimeOffset endDate)
        {
            // Only narrows the period; a start already inside the window is left unchanged.
            if (StartDate < startDate)
            {
                SetStartDate(startDate);
            }

            // An open record (null end) is closed at the window end.
            if (EndDate > endDate || EndDate == null)
            {
                SetEndDate(endDate);
            }
        }

        /// <summary>
        /// Устанавливает значение даты начала.
        /// </summary>
        /// <param name="startDate">Дата начала.</param>
        public void SetStartDate(DateTimeOffset startDate)
        {
            // The downtime info is moved only when the start moves later, so it never extends
            // beyond the record.
            if (DowntimeInfo != null
                && StartDate < startDate)
            {
                DowntimeInfo.SetStartDate(startDate);
            }

            StartDate = startDate;
        }

        /// <summary>
        /// Устанавливает значение даты окончания.
        /// </summary>
        /// <param name="endDate">Дата окончания.</param>
        public void SetEndDate(DateTimeOffset? endDate)
        {
            // The downtime info end is clamped only when the record end is open or moves earlier.
            if (DowntimeInfo != null
                && (EndDate == null
                    || EndDate > endDate))
            {
                DowntimeInfo.SetEndDate(endDate);
            }

            EndDate = endDate;
        }

        #region Overrides of SegmentModelBase
        /// <inheritdoc />
        public override object Clone()
        {
            return new EquipmentStateWithDowntimeInfoRecordModel(this);
        }
        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="EquipmentStateWithDowntimeInfoRecordModel"/>.
        /// </summary>
        /// <param name="recordModel">Модель записи состояния оборудования.</param>
        /// <param name="downtimeInfoModel">Модель информации о простое.</param>
        public EquipmentStateWithDowntimeInfoRecordModel(EquipmentStateRecordModel recordModel, DowntimeInfoModel downtimeInfoModel = null) : base(recordModel)
        {
            if (downtimeInfoModel != null)
            {
                // The downtime info is cloned so later truncation does not change the caller's
                // object.
                DowntimeInfo = downtimeInfoModel.Clone();
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="EquipmentStateWithDowntimeInfoRecordModel"/>.
        /// </summary>
        /// <param name="source">Источник.</param>
        public EquipmentStateWithDowntimeInfoRecordModel(EquipmentStateWithDowntimeInfoRecordModel source) : base(source)
        {
            if (source.DowntimeInfo != null)
            {
                DowntimeInfo = source.DowntimeInfo.Clone();
            }
        }
    }
}
