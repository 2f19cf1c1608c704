/*
 * MediatR notifications describing a report task's life: Running carries progress, and the
 * Completed subclasses each carry one final outcome. Handlers can switch on FinalStatus rather
 * than on the concrete type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using MediatR;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class ReportNotification : INotification
  {
    public enum ReportTaskFinalStatus
    {
      Completed,
      Failed,
      Cancelled,
    }


    /// <summary>
    /// Sent while a task is in progress; CancellationRequested reports a pending cancel, while the
    /// task has not yet reached a final status.
    /// </summary>
    public class Running : ReportNotification
    {
      public Guid    Id                    { get; set; }
      public Guid BuilderId {get;set;}
      public string  Filename              { get; set; }
      public LogMessage[] LogMessages            { get; set; }
      public bool    CancellationRequested { get; set; }
    }

    public abstract class Completed : ReportNotification
    {
      public Guid   Id { get; set; }
      public Guid BuilderId { get; set; }
      /// <summary>
      /// Each concrete subclass fixes this to one value, so CompletedSuccessfuly always reports
      /// Completed, Failed reports Failed, and Cancelled reports Cancelled.
      /// </summary>
      public abstract  ReportTaskFinalStatus FinalStatus { get; }
    }

    public class CompletedSuccessfuly : Completed
    {
      public string Filename { get; set; }

      public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Completed;

    }

    public class Failed : Completed
    {
      /// <summary>
      /// Error entries keyed by string, with string values.
      /// </summary>
      public Dictionary<string, string> Errors {get;set;}
      public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Failed;

    }

    public class Cancelled : Completed
    {
      public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Cancelled;

    }
  }
}
