/*
 * Turns a machine statistics event into repository commands that record produced part counts per
 * equipment channel. HandleAsync checks its arguments and wraps Handle, which runs one
 * StatisticsCalculator for each equipment bound to the event's driver. Each calculator reads the
 * shared ProcessingProgramEventState to find the last confirmation record and the program the
 * parts belong to. It then adds a new record, extends the last one, or yields nothing. Adding a
 * record also writes it back into the state, so the next event for the same equipment and channel
 * is measured against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Adapter.Domain;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program;

public class MachineStatisticsEventHandler : IMessageHandler<MachineStatisticsEventInfo, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>
{
  private IEnumerable<IRepositoryCommand> Handle(MachineStatisticsEventInfo message, ProcessingProgramEventState state)
  {
    // An event that carries error text yields no commands, so none of its counter values are used.
    if (!string.IsNullOrWhiteSpace(message.Error)) {
      return Array.Empty<IRepositoryCommand>();
    }

    var equipments = state.Equipments[message.DriverIdentifier];
    // Select is deferred, so the calculators run, and Add updates the shared state, only when the
    // caller enumerates the result. A null result means the counter did not move.
    return equipments
      .Select(equipment => new StatisticsCalculator(message, state, equipment).Calc())
      .Where(x => x != null);
  }

  public Task<IEnumerable<IRepositoryCommand>> HandleAsync(MachineStatisticsEventInfo message,
    ProcessingProgramEventState state)
  {
    // Null arguments come back as faulted tasks instead of being thrown synchronously.
    if (message is null) {
      return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(message)));
    }

    if (state is null) {
      return Task.FromException<IEnumerable<IRepositoryCommand>>(new ArgumentNullException(nameof(state)));
    }

    return Task.FromResult(Handle(message, state));
  }

  class StatisticsCalculator
  {
    /// <summary>
    /// A cancelled or finished program still counts for statistics that arrive within this many
    /// seconds of its cancel status or end date.
    /// </summary>
    private static readonly TimeSpan MAX_STATISTICS_EVENT_DELAY = TimeSpan.FromSeconds(10);

    private readonly ProcessingProgramEventState state;
    private readonly EquipmentDto equipment;
    private readonly ProcessingProgramRecordDto currentProcessingProgram;
    private readonly ProductionConfirmRecordDto previousRecord;

    private readonly MachineStatisticsEventInfo Message;

    public StatisticsCalculator(MachineStatisticsEventInfo message, ProcessingProgramEventState state,
      EquipmentDto equipment)
    {
      Message = message;
      this.state = state;
      this.equipment = equipment;
      
      // previousKey reads equipment and Message, so this lookup must come after the assignments
      // above. A missing entry leaves previousRecord null.
      this.state.PreviousProductionConfirms.TryGetValue(previousKey, out previousRecord);

      // Programs are looked up by driver and channel number. When neither dictionary has one,
      // TryGetValue leaves currentProcessingProgram null and the parts are booked without a
      // program.
      if (this.state.CurrentPrograms.TryGetValue(
            (message.DriverIdentifier, message.Number),
            out currentProcessingProgram)) {
        if (this.state.CurrentProgramItems.TryGetValue(currentProcessingProgram, out var currentItems)) {
          // Only the item status returned by Peek is checked. A Cancel more than 10 seconds older
          // than the message detaches the program.
          var currentProgramItemStatus = currentItems.Peek();
          if (currentProgramItemStatus.MachineProgramStatus == MachineProgramStatus.Cancel &&
              message.TimeStamp - currentProgramItemStatus.TimeStamp > MAX_STATISTICS_EVENT_DELAY) {
            currentProcessingProgram = null;
            return;
          }
        }
      }
      else if (this.state.PreviousPrograms.TryGetValue((message.DriverIdentifier, message.Number),
                 out currentProcessingProgram)) {
        // если по окончании программы прошло более 10 секунд считаем что нет программы
        if (message.TimeStamp - currentProcessingProgram.EndDate > MAX_STATISTICS_EVENT_DELAY) {
          currentProcessingProgram = null;
        }
      }
    }

    private (long EquipmentId, int ChannelNumber) previousKey => (equipment.Id, Message.Number);

    private bool HasPreviousConfirmation => previousRecord is not null;

    /// <summary>
    /// Gives the parts made since the last confirmation: a total of 15 against a stored 12 gives 3.
    /// With no previous record, the whole total counts.
    /// </summary>
    private int CurrentDelta => Message.TotalNumberOfMachinedParts - (previousRecord?.TotalNumberOfMachinedParts ?? 0);

    private bool ProgramHasChanged
    {
      get
      {
        // варианты ссылочно одни и те же значения
        // варианты null-null ---- (null, null)   поастоянная нет информации о программе
        if (currentProcessingProgram == previousRecord.ProcessingRecord) {
          return false;
        }

        // вариант когда пришло событие об окончании программы, но следующая не загружалась и счетчик не обнулился
        if (currentProcessingProgram is null || previousRecord.ProcessingRecord is null) {
          return true;
        }

        // варианты когда идет счетчик по разным программам
        // так как по окончании каждой программы - подтверждений нет, они только по ней
        // то в записях по одной программе новые Id программ = default
        // и смена программы происходит, только при загрузке без удлаения предыдущей
        return currentProcessingProgram.Id != 0 && previousRecord.ProcessingRecord.Id != 0 &&
               currentProcessingProgram.Id != previousRecord.ProcessingRecord.Id;
      }
    }

    /// <summary>
    /// True once the last record holds at least ReleaseDiscreteness parts. A discreteness of 0 or
    /// below is raised to 1, so any nonempty record is closed.
    /// </summary>
    private bool DiscretnessWasExcessed =>
      previousRecord.Accepted + previousRecord.Undefined + previousRecord.Rejected >= Math.Max(
        1, equipment.ReleaseDiscreteness);

    private bool CounterHasChanged => CurrentDelta != 0;

    private bool CounterWasReset => CurrentDelta < 0;

    private Add<ProductionConfirmRecordDto> Add(int count)
    {
      var quantity = new Quantity(count, equipment.ReleaseQualityMark);
      var newRecord = new ProductionConfirmRecordDto(
        Message.Number,
        ReleaseCountingType.ByCounter,
        equipment,
        currentProcessingProgram,
        quantity,
        Message.TotalNumberOfMachinedParts,
        Message.TimeStamp,
        Message.CuttingTime);
      // Storing the new record makes it the baseline for the next event on this equipment and
      // channel.
      state.PreviousProductionConfirms[previousKey] = newRecord;
      return RepositoryCommands.Add(newRecord);
    }

    private Update<ProductionConfirmRecordDto> Update(decimal count)
    {
      var quantity = new Quantity(count, equipment.ReleaseQualityMark);
      return RepositoryCommands.Update(previousRecord, x =>
      {
        // The quantity is replaced rather than added, so callers pass the cumulative count.
        x.ReplaceQuantity(quantity, Message.TimeStamp, Message.CuttingTime, Message.TotalNumberOfMachinedParts);
      });
    }

    /// <summary>
    /// Расчет счетчика производства и дельт
    /// </summary>
    public IRepositoryCommand Calc()
    {
      // если нет предыдущего счетчика то добавить
      if (!HasPreviousConfirmation) {
        // The first event only sets a baseline: a zero-quantity record that stores the current
        // machine total.
        return Add(0);
      }

      // если счетчик не изменен - не производим расчет
      if (!CounterHasChanged) {
        return null;
      }

      #region Расчет дельты

      int delta;
      switch (equipment.CounterIncrementType) {
        case CounterIncrementType.ByOne:
          // Any nonzero counter change counts as one part, however far the counter jumped.
          delta = 1;
          break;
        case CounterIncrementType.ByCounter:
          // After a reset, such as the total falling from 40 to 3, the new total itself is taken
          // as the delta (3). Otherwise the plain difference is used.
          delta = CounterWasReset ? Message.TotalNumberOfMachinedParts.PositiveOrZero() : CurrentDelta;
          break;
        default:
          // This exception surfaces only when the result of Handle is enumerated.
          throw new InvalidOperationException($"Unknown {nameof(CounterIncrementType)} ({equipment.CounterIncrementType})");
      }

      #endregion

      // A full record or a program change starts a new record; otherwise the last record grows.
      if (DiscretnessWasExcessed || ProgramHasChanged) {
        return Add(delta);
      }

      // Если это одна и та же программа, дополняем текущую запись
      var count = delta + previousRecord.Accepted + previousRecord.Rejected + previousRecord.Undefined;
      return Update(count);
    }
  }
}
