using System;
using System.CodeDom.Compiler;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Базовый запрос на экспорт информации по заданию
  /// </summary>
  public class JobExportRequestBase
  {
    public long JobId { get; }
    public string UserSid { get; }
    public DateTimeOffset Timestamp { get; }

    /// <summary>
    /// Shows the runtime type name and job id only, without the user or timestamp.
    /// </summary>
    public override string ToString()
    {
      return $"{GetType()}. {nameof(JobId)} = {JobId}";
    }

    public JobExportRequestBase(long jobId, string userSid, DateTimeOffset timestamp)
    {
      this.JobId = jobId;
      this.UserSid = userSid;
      this.Timestamp = timestamp;
    }
  }

  /// <summary>
  /// Запрос на экспорт информации о подтверждении выпуска
  /// </summary>
  public class JobConfirmProductionExportRequest : JobExportRequestBase
  {
    public Quantity Quantity { get; }
    /// <summary>
    /// The array is stored by reference, so later changes to the caller's array show up in this
    /// request.
    /// </summary>
    public ComponentConsumptionDto[] ComponentConsumption { get; }
    public string Comment { get; }

    public JobConfirmProductionExportRequest(long jobId, Quantity quantity, ComponentConsumptionDto[] componentConsumption, string comment, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
      Quantity = quantity;
      ComponentConsumption = componentConsumption;
      Comment = comment;
    }
  }

  /// <summary>
  /// Запрос на экспорт детальной информации о завершении задания
  /// </summary>
  public class JobDetailExportRequest : JobExportRequestBase
  {
    public JobDetailExportRequest(long jobId, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
    }
  }

  /// <summary>
  /// Запрос на экспорт основной информации о завершении задания
  /// </summary>
  public class JobEndExportRequest : JobExportRequestBase
  {
    public JobEndExportRequest(long jobId, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
    }
  }

  /// <summary>
  /// Запрос на экспорт информации о переработках по заданию
  /// </summary>
  public class JobOvertimeExportRequest : JobExportRequestBase
  {
    public JobOvertimeExportRequest(long jobId, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
    }
  }

  /// <summary>
  /// Запрос на экспорт основной информации об отложенном запуске
  /// </summary>
  public class JobPostponeExportRequest : JobExportRequestBase
  {
    /// <summary>
    /// Unlike the other request fields, this one has a public setter and can be changed after
    /// construction.
    /// </summary>
    public long PostponeReasonId { get; set; }

    public JobPostponeExportRequest(long jobId, string userSid, DateTimeOffset timestamp, long postponeReasonId) : base(jobId, userSid, timestamp)
    {
      PostponeReasonId = postponeReasonId;
    }
  }

  /// <summary>
  /// Запрос на экспорт актуальной информации об удалении задания
  /// </summary>
  public class JobRemoveExportRequest : JobExportRequestBase
  {
    public JobActionBaseDto.JobDto Job { get; }

    public JobRemoveExportRequest(JobActionBaseDto.JobDto job, string userSid, DateTimeOffset timestamp) : base(job.Id, userSid, timestamp)
    {
      Job = job;
    }
  }

  /// <summary>
  /// Запрос на экспорт основной информации о начале работы по заданию
  /// </summary>
  public class JobStartExportRequest : JobExportRequestBase
  {
    public JobStartExportRequest(long jobId, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
    }
  }

  /// <summary>
  /// Запрос на экспорт информации о простоях по заданию
  /// </summary>
  public class JobSuspendsExportRequest : JobExportRequestBase
  {
    public JobSuspendsExportRequest(long jobId, string userSid, DateTimeOffset timestamp) : base(jobId, userSid, timestamp)
    {
    }
  }
}
