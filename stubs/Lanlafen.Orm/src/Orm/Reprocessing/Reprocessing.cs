// Stands in for Lanlafen.Orm.Reprocessing: runs a unit of work in its own transaction and runs it again when
// the strategy judges the failure reprocessable (a ReprocessableException such as VersionConflictException).
using System;
using System.Transactions;

namespace Lanlafen.Orm.Reprocessing
{
  public class ExecuteErrorEventArgs : EventArgs
  {
    public Exception Exception { get; }

    public Session Session { get; }

    public Transaction Transaction { get; }

    /// <summary>Number of the failed attempt, from 1.</summary>
    public int Attempt { get; }

    public ExecuteErrorEventArgs(Exception exception, Session session, Transaction transaction, int attempt)
    {
      Exception = exception;
      Session = session;
      Transaction = transaction;
      Attempt = attempt;
    }
  }

  public interface IExecuteActionStrategy
  {
    T Execute<T>(ExecutionContext<T> context);
  }

  public sealed class ExecutionContext<T>
  {
    internal Domain Domain { get; set; }
    internal Session ExternalSession { get; set; }
    internal Func<Session, T> Function { get; set; }
    internal IsolationLevel IsolationLevel { get; set; }
    internal TransactionOpenMode TransactionOpenMode { get; set; }
  }

  /// <summary>Retries while HandleException says so, up to Attempts times.</summary>
  public class HandleReprocessableExceptionStrategy : IExecuteActionStrategy
  {
    public static readonly HandleReprocessableExceptionStrategy Instance = new HandleReprocessableExceptionStrategy();

    public static readonly HandleReprocessableExceptionStrategy InstanceWithInfiniteAttempts = new HandleReprocessableExceptionStrategy { Attempts = int.MaxValue };

    public int Attempts { get; init; } = 5;

    public T Execute<T>(ExecutionContext<T> context)
    {
      for (var attempt = 1;; attempt++) {
        var ownSession = context.ExternalSession == null;
        var session = context.ExternalSession ?? context.Domain.OpenSession();
        Transaction transaction = null;
        try {
          using (session.Activate())
          using (var scope = session.OpenTransaction(context.TransactionOpenMode, context.IsolationLevel)) {
            transaction = scope.Transaction;
            var result = context.Function(session);
            scope.Complete();
            scope.Dispose();
            return result;
          }
        }
        catch (RollbackTransactionException) {
          return default;
        }
        catch (Exception e) {
          if (attempt >= Attempts || !HandleException(new ExecuteErrorEventArgs(e, session, transaction, attempt)))
            throw;
        }
        finally {
          if (ownSession)
            session.Dispose();
        }
      }
    }

    /// <summary>Reprocessable failures go to OnError; others end the execution.</summary>
    protected virtual bool HandleException(ExecuteErrorEventArgs eventArgs)
      => eventArgs.Exception is ReprocessableException && OnError(eventArgs);

    /// <summary>Says to run again.</summary>
    protected virtual bool OnError(ExecuteErrorEventArgs eventArgs) => true;
  }

  /// <summary>What Domain.WithStrategy and its chain set up before Execute.</summary>
  public sealed class ExecuteConfiguration
  {
    private readonly Domain domain;
    private Session session;
    private IExecuteActionStrategy strategy = HandleReprocessableExceptionStrategy.Instance;
    private IsolationLevel isolationLevel = IsolationLevel.Unspecified;
    private TransactionOpenMode transactionOpenMode = TransactionOpenMode.New;

    internal ExecuteConfiguration(Domain domain)
    {
      this.domain = domain;
    }

    public ExecuteConfiguration WithSession(Session value)
    {
      session = value;
      return this;
    }

    public ExecuteConfiguration WithStrategy(IExecuteActionStrategy value)
    {
      strategy = value;
      return this;
    }

    public ExecuteConfiguration WithIsolationLevel(IsolationLevel value)
    {
      isolationLevel = value;
      return this;
    }

    public ExecuteConfiguration WithTransactionOpenMode(TransactionOpenMode value)
    {
      transactionOpenMode = value;
      return this;
    }

    public T Execute<T>(Func<Session, T> func)
      => strategy.Execute(new ExecutionContext<T> {
        Domain = domain, ExternalSession = session, Function = func, IsolationLevel = isolationLevel, TransactionOpenMode = transactionOpenMode,
      });

    public void Execute(Action<Session> action) => Execute<object>(s => {
      action(s);
      return null;
    });
  }

  public static class DomainExtensions
  {
    public static ExecuteConfiguration WithSession(this Domain domain, Session session) => new ExecuteConfiguration(domain).WithSession(session);

    public static ExecuteConfiguration WithStrategy(this Domain domain, IExecuteActionStrategy strategy) => new ExecuteConfiguration(domain).WithStrategy(strategy);

    public static T Execute<T>(this Domain domain, Func<Session, T> func, IExecuteActionStrategy strategy, IsolationLevel isolationLevel, TransactionOpenMode transactionOpenMode)
      => new ExecuteConfiguration(domain).WithStrategy(strategy).WithIsolationLevel(isolationLevel).WithTransactionOpenMode(transactionOpenMode).Execute(func);
  }
}
