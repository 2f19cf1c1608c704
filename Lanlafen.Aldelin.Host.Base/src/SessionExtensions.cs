/*
 * Extension methods on an ORM Session either run work inside a transaction scope, optionally
 * through the domain's reprocessing executor, or defer a callback until the session's outermost
 * transaction commits. Deferred callbacks are kept per session in static dictionaries guarded by
 * locks. Registering the first one for a session subscribes to its commit, rollback and disposing
 * events. On an outermost commit, the tasks tied to that transaction or to any transaction nested
 * in it are removed and queued to the thread pool as one batch; on rollback they are dropped.
 * Disposing a session discards its pending tasks.
 */
using Microsoft.Extensions.Logging;
using IsolationLevel = System.Transactions.IsolationLevel;
using Lanlafen.Orm;
using Lanlafen.Orm.Reprocessing;

namespace Lanlafen.Aldelin.Host.Base;

public static class SessionExtensions
{
   public static ILogger Logger { get; set; }

   /// <summary>
   /// Executes callback after current session transaction committed outermost, or immediatly, if no transaction was started or opened.
   /// </summary>
   public static void ExecuteAsyncAfterOutermostTransactionCompleted(this Session session, WaitCallback onCommitAction, object userState = null)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(onCommitAction, nameof(onCommitAction));

      var transaction = session.Transaction;

      // With no transaction the callback runs at once, synchronously on the calling thread, not on
      // the thread pool.
      if (transaction == null)
      {
         onCommitAction.Invoke(userState);
         return;
      }

      lock(onCompleteSessionTasks)
      {
         // Only the first task for a session attaches the event handlers; later registrations
         // reuse the existing list.
         if (!onCompleteSessionTasks.TryGetValue(session, out var tasks))
         {
            var eventAccessor = session.Events;
            eventAccessor.Disposing += eventAccessor_Disposing;
            eventAccessor.TransactionCommitted += eventAccessor_TransactionCommitted;
            eventAccessor.TransactionRollbacked += eventAccessor_TransactionRollbacked;
            tasks = [];
            onCompleteSessionTasks.Add(session, tasks);
         }

         // The task remembers the transaction current at registration, which may be nested.
         // GetTransactionTasks later matches it against that transaction and its outer ones.
         tasks.Add(new InternalTask(onCommitAction, userState, transaction));
      }
   }

   #region Private / internal methods

   /// <summary>
   /// Adapts Execute to the WaitCallback signature for ThreadPool.QueueUserWorkItem; userState must
   /// be an InternalTask[].
   /// </summary>
   private static void WaitCallbackListWrapper(object userState)
   {
      Execute((InternalTask[])userState);
   }

   /// <summary>
   /// Has no IsNested check, so it also runs for nested rollbacks. Tasks whose chain reaches the
   /// rolled-back transaction are taken out of the commit list and discarded, not run. Tasks
   /// registered in an outer transaction stay pending.
   /// </summary>
   private static void eventAccessor_TransactionRollbacked(object sender, TransactionEventArgs e)
   {
      var transaction = e.Transaction;
      var session = transaction.Session;

      RemoveFromComplete(transaction);
      var tasks = RemoveFromRolledBack(transaction);
      // The tasks are already out of the lists; clearing Transaction drops their reference to the
      // finished transaction before they run.
      foreach(var task in tasks)
         task.Transaction = null;
      if (tasks.Length != 0)
         ThreadPool.QueueUserWorkItem(WaitCallbackListWrapper, tasks);
   }

   private static void eventAccessor_TransactionCommitted(object sender, TransactionEventArgs e)
   {
      var transaction = e.Transaction;

      // Nested commits are ignored, so tasks registered in a nested transaction wait until the
      // outermost one commits.
      if (transaction.IsNested)
         return;

      var session = transaction.Session;

      RemoveFromRolledBack(transaction);
      var tasks = RemoveFromComplete(transaction);
      foreach(var task in tasks)
         task.Transaction = null;
      if (tasks.Length != 0)
         ThreadPool.QueueUserWorkItem(WaitCallbackListWrapper, tasks);
   }

   /// <summary>
   /// Unlike the commit list, the rolled-back list returns its matched tasks to be run. An absent
   /// session gives an empty array.
   /// </summary>
   private static InternalTask[] RemoveFromRolledBack(Transaction transaction)
   {
      InternalTask[] tasks;
      lock(onRolledBackSessionTasks)
      {
         if (onRolledBackSessionTasks.TryGetValue(transaction.Session, out var taskList))
         {
            // ToArray materialises the lazy GetTransactionTasks before removal, because removing
            // from taskList while enumerating it would throw InvalidOperationException.
            tasks = GetTransactionTasks(transaction, taskList).ToArray();
            foreach(var task in tasks)
               taskList.Remove(task);
            if (taskList.Count == 0)
            {
               onRolledBackSessionTasks.Remove(transaction.Session);
               TryUnsubscribe(transaction.Session.Events);
            }
         }
         else
            tasks = [];
      }

      return tasks;
   }

   /// <summary>
   /// Removes and returns the tasks matching the transaction. When a session's list becomes empty,
   /// its entry is dropped and unsubscribing is attempted.
   /// </summary>
   private static InternalTask[] RemoveFromComplete(Transaction transaction)
   {
      InternalTask[] tasks;
      lock(onCompleteSessionTasks)
      {
         if (onCompleteSessionTasks.TryGetValue(transaction.Session, out var taskList))
         {
            tasks = GetTransactionTasks(transaction, taskList).ToArray();
            foreach(var task in tasks)
               taskList.Remove(task);
            if (taskList.Count == 0)
            {
               onCompleteSessionTasks.Remove(transaction.Session);
               TryUnsubscribe(transaction.Session.Events);
            }
         }
         else
            tasks = [];
      }

      return tasks;
   }

   /// <summary>
   /// Yields each task whose transaction equals the given one or has it as an ancestor through
   /// Outer. A task registered in T2 whose Outer is T1 matches both T2 and T1, and each task is
   /// yielded at most once because of the break.
   /// </summary>
   private static IEnumerable<InternalTask> GetTransactionTasks(Transaction transaction, List<InternalTask> taskList)
   {
      foreach(var task in taskList)
      {
         for(var taskTransaction = task.Transaction; taskTransaction != null; taskTransaction = taskTransaction.Outer)
         {
            if (taskTransaction == transaction)
            {
               yield return task;
               break;
            }
         }
      }
   }

   /// <summary>
   /// Runs the callbacks in registration order. A throwing callback is logged when Logger is set,
   /// silently swallowed otherwise, and never stops the ones after it.
   /// </summary>
   private static void Execute(InternalTask[] tasks)
   {
      foreach(var task in tasks)
      {
         try
         {
            task.WaitCallback(task.UserState);
         }
         catch(Exception ex)
         {
            Logger?.LogError(ex, "Session extensions failed to execute callback");
         }
      }
   }

   /// <summary>
   /// Pending tasks for the disposed session are dropped without running.
   /// </summary>
   private static void eventAccessor_Disposing(object sender, EventArgs e)
   {
      var eventAccessor = (SessionEventAccessor)sender;

      lock(onCompleteSessionTasks)
         onCompleteSessionTasks.Remove(eventAccessor.Session);
      lock(onRolledBackSessionTasks)
         onRolledBackSessionTasks.Remove(eventAccessor.Session);
      TryUnsubscribe(eventAccessor);
   }

   /// <summary>
   /// Unsubscribes only when neither dictionary holds any session at all. It takes
   /// onCompleteSessionTasks before onRolledBackSessionTasks; Monitor locks are reentrant for a
   /// caller already holding one.
   /// </summary>
   private static void TryUnsubscribe(SessionEventAccessor eventAccessor)
   {
      lock(onCompleteSessionTasks)
      {
         lock(onRolledBackSessionTasks)
         {
            if (onCompleteSessionTasks.Count == 0 && onRolledBackSessionTasks.Count == 0)
            {
               eventAccessor.Disposing -= eventAccessor_Disposing;
               eventAccessor.TransactionCommitted -= eventAccessor_TransactionCommitted;
               eventAccessor.TransactionRollbacked -= eventAccessor_TransactionRollbacked;
            }
         }
      }
   }

   /// <summary>
   /// Keyed by session; each list keeps tasks in registration order until a commit, rollback or
   /// disposal removes them.
   /// </summary>
   private static readonly Dictionary<Session, List<InternalTask>> onCompleteSessionTasks = [];
   private static readonly Dictionary<Session, List<InternalTask>> onRolledBackSessionTasks = [];

   #endregion

   /// <summary>
   /// Executes passed action in open transaction.
   /// </summary>
   public static void ExecuteTransactionally(this Session session, Action action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      // Complete is reached only when action returns normally. If it throws, the scope is disposed
      // without Complete.
      using(session.Activate())
      {
         // ReSharper disable once AccessToDisposedClosure
         using(var scope = session.OpenTransaction())
         {
            action();
            scope.Complete();
         }
      }
   }

   /// <summary>
   /// Executes passed action in open transaction.
   /// </summary>
   public static TResult ExecuteTransactionally<TResult>(this Session session, Func<TResult> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      using(session.Activate())
      {
         // ReSharper disable once AccessToDisposedClosure
         using(var scope = session.OpenTransaction())
         {
            var result = action();
            scope.Complete();
            return result;
         }
      }
   }

   /// <summary>
   /// Executes passed action outside of open transaction(if any).
   /// </summary>
   public static void ExecuteNonTransactionally(this Session session, Action action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      using(session.Activate())
      {
         // Unlike ExecuteTransactionally, Complete is never called on this scope.
         using(session.OpenTransaction())
         {
            action();
         }
      }
   }

   /// <summary>
   /// Executes passed action outside of open transaction(if any).
   /// </summary>
   public static TResult ExecuteNonTransactionally<TResult>(this Session session, Func<TResult> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      using(session.Activate())
      {
         using(session.OpenTransaction())
         {
            return action();
         }
      }
   }
   
   /// <summary>
   /// Executes passed action in open transaction with possible reprocessing.
   /// </summary>
   public static void ExecuteTransactionallyWithReprocessing(this Session session, Action action, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      // The delegate activates the session the executor passes in, not the captured one.
      Action<Session> actionDelegate = s =>
      {
         using(s.Activate())
         {
            action();
         }
      };

      // Inside an existing transaction that is not yet committed, the action runs directly in it,
      // with no new transaction and no strategy applied.
      if (session.Transaction != null && session.Transaction.State != TransactionState.Committed)
      {
         actionDelegate(session);
         return;
      }
      
      // Otherwise the domain runs the delegate on this session in a new transaction with
      // unspecified isolation level. It uses the given strategy, or
      // HandleReprocessableExceptionStrategy.Instance when null, which decides how failures are
      // handled.
      session.Domain
         .WithSession(session)
         .WithStrategy(failureHandlingStrategy ?? HandleReprocessableExceptionStrategy.Instance)
         .WithIsolationLevel(IsolationLevel.Unspecified) // According to article https://dotnettutorials.net/lesson/isolation-levels-in-transactionscope/
         .WithTransactionOpenMode(TransactionOpenMode.New)
         .Execute(actionDelegate);
   }

   /// <summary>
   /// Executes passed action in open transaction with reprocessing.
   /// </summary>
   public static TResult ExecuteTransactionallyWithReprocessing<TResult>(this Session session, Func<TResult> action, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      Func<Session, TResult> actionDelegate = s =>
      {
         using(s.Activate())
         {
            return action();
         }
      };

      // Same rule as the void overload: an open, uncommitted transaction runs the function in
      // place and returns its result directly.
      if (session.Transaction != null && session.Transaction.State != TransactionState.Committed)
      {
         return actionDelegate(session);
      }

      return session.Domain
         .WithSession(session)
         .WithStrategy(failureHandlingStrategy ?? HandleReprocessableExceptionStrategy.Instance)
         .WithIsolationLevel(IsolationLevel.Unspecified) // According to article https://dotnettutorials.net/lesson/isolation-levels-in-transactionscope/
         .WithTransactionOpenMode(TransactionOpenMode.New)
         .Execute(actionDelegate);
   }

   /// <summary>
   /// Executes passed action in open transaction.
   /// </summary>
   public static async Task ExecuteTransactionallyAsync(this Session session, Func<Task> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      using(session.Activate())
      {
         // ReSharper disable once AccessToDisposedClosure
         var scope = await session.OpenTransactionAsync();
         // try/finally stands in for a using block so the scope is disposed through DisposeAsync;
         // the null check skips disposal when no scope was returned.
         try
         {
            await action();
            scope.Complete();
         }
         finally
         {
            if (scope != null)
               await scope.DisposeAsync();
         }
      }
   }

   /// <summary>
   /// Executes passed action in open transaction.
   /// </summary>
   public static async Task<TResult> ExecuteTransactionallyAsync<TResult>(this Session session, Func<Task<TResult>> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      TResult result = default;

      using(session.Activate())
      {
         // ReSharper disable once AccessToDisposedClosure
         var scope = await session.OpenTransactionAsync();
         try
         {
            // result is only returned after Complete succeeds; if action throws, the exception
            // propagates and the default is never returned.
            result = await action();
            scope.Complete();
         }
         finally
         {
            if (scope != null)
               await scope.DisposeAsync();
         }
      }

      return result;
   }

   /// <summary>
   /// Executes passed action outside of open transaction(if any).
   /// </summary>
   public static async Task ExecuteNonTransactionallyAsync(this Session session, Func<Task> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      using(session.Activate())
      {
         var scope = await session.OpenTransactionAsync();
         try
         {
            // As in the synchronous version, the scope is disposed without Complete.
            await action();
         }
         finally
         {
            if (scope != null)
               await scope.DisposeAsync();
         }
      }
   }

   /// <summary>
   /// Executes passed action outside of open transaction(if any).
   /// </summary>
   public static async Task<TResult> ExecuteNonTransactionallyAsync<TResult>(this Session session, Func<Task<TResult>> action)
   {
      ArgumentNullException.ThrowIfNull(session, nameof(session));
      ArgumentNullException.ThrowIfNull(action, nameof(action));

      TResult result = default;

      using(session.Activate())
      {
         var scope = await session.OpenTransactionAsync();
         try
         {
            result = await action();
         }
         finally
         {
            if (scope != null)
               await scope.DisposeAsync();
         }
      }

      return result;
   }

   /// <summary>
   /// Pairs a deferred callback and its state with the transaction it was registered under.
   /// Transaction stays settable so the event handlers can clear it before running.
   /// </summary>
   private class InternalTask
   {
      public InternalTask(WaitCallback waitCallback, object userState, Transaction transaction)
      {
         WaitCallback = waitCallback;
         UserState = userState;
         Transaction = transaction;
      }

      public WaitCallback WaitCallback { get; private set; }

      public object UserState { get; private set; }

      public Transaction Transaction { get; set; }
   }
}
