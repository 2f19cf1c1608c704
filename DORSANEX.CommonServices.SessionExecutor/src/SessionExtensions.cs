using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Reprocessing;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace DORSANEX.CommonServices.SessionExecutor
{

  /// <summary>
  /// <see cref="Session"/> extensions.
  /// </summary>
  public static class SessionExtensions
  {
    /// <summary>
    /// One queued callback. Transaction is cleared once the callback is picked for execution so the
    /// entry no longer ties to a transaction.
    /// </summary>
    class Task
    {
      public Task(WaitCallback waitCallback, object userState, Transaction transaction)
      {
        WaitCallback = waitCallback;
        UserState = userState;
        Transaction = transaction;
      }

      public WaitCallback WaitCallback { get; private set; }

      public object UserState { get; private set; }

      public Transaction Transaction { get; set; }
    }

    /// <summary>
    /// Per-session queues of callbacks. All access is under a lock on this dictionary, since event
    /// handlers and callers may run on different threads.
    /// </summary>
    private static readonly Dictionary<Session, List<Task>> sessionDict = new Dictionary<Session, List<Task>>();

    /// <summary>
    /// Gets or sets the logger.
    /// </summary>
    public static ILogger Logger { get; set; }

    /// <summary>
    /// Executes the specified wait callback on a thread after the outermost transaction completes.
    /// If there is no running transaction, this method executes the specified wait callback immediately.
    /// </summary>
    /// <remarks>If you need an error handling, wrap your code into try/catch statement in your callback. You may call this kind of code:
    ///<code>
    ///  private void CreateAnotherSession()
    ///  {
    ///    session.ExecuteAsyncAfterOutermostTransactionCompleted((s) =>
    ///                                                           {
    ///                                                             try
    ///                                                             {
    ///                                                               using(var errorLogSession = Domain.OpenSession(false))
    ///                                                                 Account.Get(errorLogSession, "interesting_id");
    ///                                                             }
    ///                                                             catch(Exception e)
    ///                                                             {
    ///                                                               Console.WriteLine("Error: {0}", e.Message);
    ///                                                             }
    ///                                                           };
    ///                                                           , session);
    ///  }
    /// </code>
    /// </remarks>
    /// <param name="session">The session.</param>
    /// <param name="waitCallback">The wait callback to call in a thread.</param>
    /// <param name="userState">The user state that will be passed to the specified wait callback in its parameter.</param>
    public static void ExecuteAsyncAfterOutermostTransactionCompleted(this Session session, WaitCallback waitCallback, object userState)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (waitCallback==null) {
        throw new ArgumentNullException(nameof(waitCallback));
      }
      // With no running transaction there is nothing to wait for, so the callback is queued to a
      // pool thread at once.
      var transaction = session.Transaction;
      if (transaction==null) {
        ThreadPool.QueueUserWorkItem(WaitCallbackListWrapper, new List<Task> { new Task(waitCallback, userState, null!) });
        return;
      }
      lock (sessionDict) {
        // Handlers are attached only when a session gets its first queued callback, so each
        // session is subscribed exactly once until InnerDispose removes it.
        if (!sessionDict.TryGetValue(session, out var list)) {
          var accessor = session.Events;
          accessor.Disposing += EventAccessor_Disposing;
          accessor.TransactionCommitted += EventAccessor_TransactionCommitted;
          accessor.TransactionRollbacked += EventAccessor_TransactionRollbacked;
          list = new List<Task>();
          sessionDict.Add(session, list);
        }
        // The current, possibly nested, transaction is stored; commit and rollback later match it
        // by walking its Outer chain.
        list.Add(new Task(waitCallback, userState, transaction));
      }
    }

    private static void WaitCallbackListWrapper(object userState)
    {
      Execute((List<Task>)userState);
    }


    /// <summary>
    /// Rolling back a transaction drops every callback queued in it or in any transaction nested
    /// inside it; callbacks of outer transactions stay queued.
    /// </summary>
    private static void EventAccessor_TransactionRollbacked(object? sender, TransactionEventArgs e)
    {
      var transaction = e.Transaction;
      var session = transaction.Session;
      lock (sessionDict) {
        if (sessionDict.TryGetValue(session, out var runningTasks)) {
          var tasksToRemove = new List<Task>();
          // Each task's transaction chain is walked outward; reaching the rolled-back transaction
          // means the task belongs to it.
          foreach (var task in runningTasks) {
            var ts = task.Transaction;
            while (ts!=null) {
              if (ts==transaction) {
                tasksToRemove.Add(task);
                // Setting ts to null ends the walk so a task is added only once.
                ts = null;
              }
              else {
                ts = ts.Outer;
              }
            }
          }
          // Removal happens after the scan because a List cannot be changed while it is being
          // enumerated.
          foreach (var task in tasksToRemove) {
            runningTasks.Remove(task);
          }
        }
      }
    }

    /// <summary>
    /// Only the outermost commit releases callbacks; a nested commit can still be undone by an
    /// outer rollback.
    /// </summary>
    private static void EventAccessor_TransactionCommitted(object? sender, TransactionEventArgs e)
    {
      var transaction = e.Transaction;
      // Nested commits return here so their callbacks wait for the outermost transaction.
      if (transaction.IsNested) {
        return;
      }
      var session = transaction.Session;
      List<Task> tasksToExecute = new List<Task>();
      lock (sessionDict) {
        if (sessionDict.TryGetValue(session, out var runningTasks)) {
          foreach (var task in runningTasks) {
            var ts = task.Transaction;
            while (ts!=null) {
              if (ts==transaction) {
                tasksToExecute.Add(task);
                ts = null;
              }
              else {
                ts = ts.Outer;
              }
            }
          }
          // Clearing Transaction keeps a later rollback walk from matching tasks that are already
          // handed off.
          foreach (var task in tasksToExecute) {
            runningTasks.Remove(task);
            task.Transaction = null;
          }
          // When nothing is left queued the session is unsubscribed and forgotten, so the
          // dictionary does not keep committed sessions alive.
          if (runningTasks.Count==0) {
            InnerDispose(session);
          }
        }
      }
      // Callbacks are queued outside the lock, so slow callbacks never hold up other sessions; all
      // of one commit's callbacks run in order on a single pool thread.
      if (tasksToExecute.Any()) {
        ThreadPool.QueueUserWorkItem(WaitCallbackListWrapper, tasksToExecute);
      }
    }

    /// <summary>
    /// Runs callbacks in queue order; one failure is logged and the rest still run. With no Logger
    /// set, failures are dropped silently.
    /// </summary>
    private static void Execute(List<Task> tasks)
    {
      foreach (var task in tasks) {
        try {
          task.WaitCallback(task.UserState);
        }
        catch(Exception ex) {
          Logger?.LogError(ex, "Session extensions failed to execute callback");
        }
      }
    }

    /// <summary>
    /// Handles the Disposing event of the EventAccessor control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private static void EventAccessor_Disposing(object? sender, EventArgs e)
    {
      // Disposing a session drops its pending callbacks without running them and removes the
      // handlers.
      var session = ((SessionEventAccessor)sender!).Session;
      lock (sessionDict) {
        InnerDispose(session);
      }
    }

    /// <summary>
    /// Callers must hold the sessionDict lock. Removing a session that is not in the dictionary
    /// does nothing.
    /// </summary>
    private static void InnerDispose(Session session)
    {
      var accessor = session.Events;
      accessor.Disposing -= EventAccessor_Disposing;
      accessor.TransactionCommitted -= EventAccessor_TransactionCommitted;
      accessor.TransactionRollbacked -= EventAccessor_TransactionRollbacked;
      sessionDict.Remove(session);
    }

    /// <summary>
    /// Gets the thread unique identifier of the specified session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <returns>Thread unique identifier</returns>
    /// <exception cref="ArgumentNullException"><paramref name="session"/> is <see langword="null" />.</exception>
    public static string GetUniqueIdentifier(this Session session)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      // The identifier is whatever the session's ToString returns.
      return session.ToString();
    }

    /// <summary>
    /// Executes a something in transaction scope.
    /// </summary>
    /// <param name="session">The current session.</param>
    /// <returns>
    /// <see cref="System.IDisposable"/>.
    /// </returns>
    public static IDisposable ExecuteTransactionally(this Session session)
    {
      // The returned scope completes the transaction on Dispose, so disposing it commits even if
      // the block was left by an exception.
      return new SessionTransactionalScope(session);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="func">The action to execute.</param>
    /// <returns>The result of executing action.</returns>
    /// <remarks>
    ///   <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy
    /// with an isolation level specified in domain configuration.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an unstable code.
    /// </para>
    /// <para>
    ///  If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing{T}(Session,System.Func{Session,T})"/> within infinite reprocessable loop
    /// <code>
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static T ExecuteTransactionallyWithReprocessing<T>(this Session session, Func<Session, T> func)
    {
      // Unspecified isolation leaves the level to the domain configuration.
      return ExecuteTransactionallyWithReprocessing(session, func, TransactionOpenMode.Default, IsolationLevel.Unspecified);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="func">The action to execute.</param>
    /// <param name="isolationLevel">Isolation level for transaction.</param>
    /// <returns>The result of executing action</returns>
    /// <remarks>
    ///   <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an unstable code.
    /// </para>
    /// <para>
    ///  If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing{T}(Session,System.Func{Session,T})"/> within infinite reprocessable loop
    /// <code>
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static T ExecuteTransactionallyWithReprocessing<T>(this Session session, Func<Session, T> func, IsolationLevel isolationLevel)
    {
      return ExecuteTransactionallyWithReprocessing(session, func, TransactionOpenMode.Default, isolationLevel);
    }

    public static T ExecuteTransactionallyWithReprocessing<T>(this Session session, Func<Session, T> func, TransactionOpenMode mode)
    {
      return ExecuteTransactionallyWithReprocessing(session, func, mode, IsolationLevel.Unspecified);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="func">The action to execute.</param>
    /// <param name="mode">The transaction open mode.</param>
    /// <param name="isolationLevel">Isolation level for transaction.</param>
    /// <returns>The result of executing action.</returns>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is in transaction and the transaction open mode is <see cref="TransactionOpenMode.Default"/>,
    /// the specified action is executed once with the specified session&apos;s joint to a common transaction.
    /// No multiple action executions and no retry attempts will take place in this case.
    /// In any other case a reprocessable session is opened by default reprocessing mode, and there may be multiple retry attempts.
    /// </note>
    /// <para>
    ///<para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing{T}(Session,System.Func{Session,T})"/> within infinite reprocessable loop
    /// <code>
    /// 
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static T ExecuteTransactionallyWithReprocessing<T>(this Session session, Func<Session, T> func, TransactionOpenMode mode, IsolationLevel isolationLevel)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      using (session.Activate()) {
        // The action joins the running transaction only in Default mode and only if that
        // transaction is not partly rolled back; a partly rolled-back one would fail, so a fresh
        // reprocessable execution is used instead.
        if (session.Transaction!=null && mode==TransactionOpenMode.Default && session.Transaction.State!=TransactionState.RolledBackPartially) {
          // Joined execution runs once with no retry; a conflict here propagates to the owner of
          // the outer transaction.
          return func(session);
        }
        // Retries use the strategy that also catches wrapped conflicts and sleeps the configured
        // delay between attempts.
        return session.Domain.Execute(func, HandleReprocessableExceptionStrategy.Instance, isolationLevel, mode);
      }
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="func">The action to execute.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing{T}(Session,System.Func{Session,T})"/> within infinite reprocessable loop.
    /// <code>
    /// 
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action<Session> func)
    {
      ExecuteTransactionallyWithReprocessing(session, func, TransactionOpenMode.Default, IsolationLevel.Unspecified);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="func">The action to execute.</param>
    /// <param name="isolationLevel">Isolation level for transaction.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing(Session,System.Action{Session})"/> within infinite reprocessable loop.
    /// <code>
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action<Session> func, IsolationLevel isolationLevel)
    {
      ExecuteTransactionallyWithReprocessing(session, func, TransactionOpenMode.Default, isolationLevel);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="mode">The transaction open mode.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is in transaction and the transaction open mode is <see cref="TransactionOpenMode.Default"/>,
    /// the specified action is executed once with the specified session&apos;s joint to a common transaction.
    /// No multiple action executions and no retry attempts will take place in this case.
    /// In any other case a reprocessable session is opened by default reprocessing mode, and there may be multiple retry attempts.
    /// </note>
    /// <para>
    ///<para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing(Session,System.Action{Session})"/> within infinite reprocessable loop.
    /// <code>
    /// 
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action<Session> action, TransactionOpenMode mode)
    {
      ExecuteTransactionallyWithReprocessing(session, action, mode, IsolationLevel.Unspecified);
    }


    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="mode">The transaction open mode.</param>
    /// <param name="isolationLevel">Isolation level for transaction.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is in transaction and the transaction open mode is <see cref="TransactionOpenMode.Default"/>,
    /// the specified action is executed once with the specified session&apos;s joint to a common transaction.
    /// No multiple action executions and no retry attempts will take place in this case.
    /// In any other case a reprocessable session is opened by default reprocessing mode, and there may be multiple retry attempts.
    /// </note>
    /// <para>
    ///<para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing(Session,System.Action{Session})"/> within infinite reprocessable loop.
    /// <code>
    /// 
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(s=>{
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action<Session> action, TransactionOpenMode mode, IsolationLevel isolationLevel)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      // The action is wrapped as a function returning null so a single overload holds the
      // join-or-reprocess logic.
      Func<Session, object?> func = s =>
                                   {
                                     action(s);
                                     return null;
                                   };
      session.ExecuteTransactionallyWithReprocessing(func, mode, isolationLevel);
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="exceptionHandler">The handler of a custom exception.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing(Session,System.Action{Session})"/> within infinite reprocessable loop.
    /// <code>
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// session.ExecuteTransactionallyWithReprocessing(OnAction, OnWtfException);
    /// 
    /// private void OnAction(Session s){
    ///   int i = s.Execute.ExecuteScalar&lt;int&gt;("SELECT MIN(ID) FROM Foo");
    ///   while (true) {
    ///     if (i==1)
    ///      break;   
    ///   }      
    /// }
    /// 
    /// private bool OnWtfException(Exception ex) {
    ///  Console.WriteLine(ex.Message);
    ///  return true; // Notify the executor that the WTF situation did not occurred, carry on making this code reliable..
    /// }
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action<Session> action, Func<Exception, bool> exceptionHandler)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (action==null) {
        throw new ArgumentNullException(nameof(action));
      }
      if (exceptionHandler==null) {
        throw new ArgumentNullException(nameof(exceptionHandler));
      }
      try {
        // New mode forces its own reprocessable transaction even inside an outer one, so retries
        // never depend on the caller's transaction.
        session.ExecuteTransactionallyWithReprocessing(s =>
                                                       {
                                                         action(s);
                                                       }, TransactionOpenMode.New);
      }
      catch (Exception exception) {
        // The handler sees the exception only after all retries; returning true swallows it, false
        // rethrows with the original stack.
        if (!exceptionHandler(exception)) {
          throw;
        }
      }
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing(Session,System.Action{Session})"/> with an immutable closure within infinite reprocessable loop.
    /// <code>
    /// 
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// var idx = 0;
    /// session.ExecuteTransactionallyWithReprocessing(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionallyWithReprocessing(this Session session, Action action)
    {
      session.ExecuteTransactionallyWithReprocessing(s =>
                                                     {
                                                       // The session is activated inside the retry so code
                                                       // that reads Session.Current sees the session the
                                                       // attempt runs in.
                                                       using (s.Activate()) {
                                                         action();
                                                       }
                                                     });
    }

    /// <summary>
    /// Executes a specified action with reprocessable session.
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <remarks>
    /// <note>If given the <see cref="Session"/> is already in transaction, the specified action is executed once with the specified session that is joined to the running outer transaction.
    /// In this case there are no multiple action executions and no retry attempts.
    /// In other case, if the session is not in transaction, reprocessable session is opened with default transaction reprocessing policy.
    /// </note>
    /// <para>
    /// You should realize that if your custom code has side effects, they must be reverted at reprocessing some actions; in other case you get an inconsistent code.
    /// </para>
    /// If RollbackTransaction exception is raised within action delegate, it will be silently handled without rethrow to transaction commit.
    /// </remarks>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionallyWithReprocessing{T}(Session,System.Func{Session,T})"/> with immutable closure and return a result.
    /// <code>
    /// // The loop will be reprocessed infinitely until the i will not be assigned to one
    /// int idx = 0;
    /// var result = session.ExecuteTransactionallyWithReprocessing(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    ///   
    ///   return Employee.Query.Single(i); // return the result of execution
    /// });
    /// </code>
    /// </example>
    public static TResult ExecuteTransactionallyWithReprocessing<TResult>(this Session session, Func<TResult> action)
    {
      return session.ExecuteTransactionallyWithReprocessing(s =>
                                                            {
                                                              using (s.Activate()) {
                                                                return action();
                                                              }
                                                            });
    }

    /// <summary>
    /// Executes a specified action in a new transaction.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionally"/> with immutable closure.
    /// <code>
    /// int idx = 0;
    /// session.ExecuteTransactionally(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteTransactionally(this Session session, Action action)
    {
      // A handler that always returns false rethrows every exception unchanged.
      session.ExecuteTransactionally(action, ex => false);
    }

    /// <summary>
    /// Executes a specified action in a new transaction.
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionally{T}"/> with immutable closure.
    /// <code>
    /// int idx = 0;
    /// var result = session.ExecuteTransactionally(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    ///   return Employee.Query.Single(i);
    /// });
    /// </code>
    /// </example>
    public static TResult ExecuteTransactionally<TResult>(this Session session, Func<TResult> action)
    {
      return session.ExecuteTransactionally(action, ex => false);
    }

    /// <summary>
    /// Executes a specified action in a new transaction within custom exception occurred handler.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="exceptionHandler">The handler of a custom exception.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionally(Session,System.Action,System.Func{System.Exception,bool})"/>.
    /// <code>
    /// session.ExecuteTransactionally(OnAction, OnWtfException);
    /// 
    /// private void OnAction(){
    ///   int i = ++idx;
    ///   while (true) {
    ///     if (i==1)
    ///      break;   
    ///   }      
    /// }
    /// 
    /// private bool OnWtfException(Exception ex) {
    ///  Console.WriteLine(ex.Message);
    ///  return true; // Notify the executor that the WTF situation did not occurred, carry on making this code reliable..
    /// }
    /// </code>
    /// </example>
    public static void ExecuteTransactionally(this Session session, Action action, Func<Exception, bool> exceptionHandler)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (action==null) {
        throw new ArgumentNullException(nameof(action));
      }
      if (exceptionHandler==null) {
        throw new ArgumentNullException(nameof(exceptionHandler));
      }
      try {
        using (session.Activate()) {
          // New mode always opens a separate transaction, so this commits on its own even inside
          // an outer transaction.
          using (var t = session.OpenTransaction(TransactionOpenMode.New)) {
            action();

            // Complete is reached only if the action returns; an exception leaves the transaction
            // uncompleted so disposing rolls it back.
            t.Complete();
          }
        }
      }
      catch (Exception ex) {
        if (!exceptionHandler(ex)) {
          throw;
        }
      }
    }

    /// <summary>
    /// Executes a specified action in a new transaction within custom exception occurred handler.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="exceptionHandler">The handler of a custom exception.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteTransactionally{T}"/>.
    /// <code>
    /// var result = session.ExecuteTransactionally(OnAction, OnWtfException);
    /// 
    /// private int OnAction(){
    ///   int i = ++idx;
    ///   while (true) {
    ///     if (i==1)
    ///      break;   
    ///   }      
    ///   return Employee.Query.Single(i);
    /// }
    /// 
    /// private bool OnWtfException(Exception ex) {
    ///  Console.WriteLine(ex.Message);
    ///  return true; // Notify the executor that the WTF situation did not occurred, carry on making this code reliable..
    /// }
    /// </code>
    /// </example>
    public static TResult ExecuteTransactionally<TResult>(this Session session, Func<TResult> action, Func<Exception, bool> exceptionHandler)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (action==null) {
        throw new ArgumentNullException(nameof(action));
      }
      if (exceptionHandler==null) {
        throw new ArgumentNullException(nameof(exceptionHandler));
      }
      // When the handler swallows an exception, the default of TResult is returned.
      var result = default(TResult);
      try {
        using (session.Activate()) {
          using (var t = session.OpenTransaction(TransactionOpenMode.New)) {
            result = action();

            t.Complete();
          }
        }
      }
      catch (Exception ex) {
        if (!exceptionHandler(ex)) {
          throw;
        }
      }
      return result;
    }

    /// <summary>
    /// Executes a specified action in non transacted session.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">A specified action.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteNonTransactionally"/> with immutable closure.
    /// <code>
    /// int idx = 0;
    /// session.ExecuteNonTransactionally(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    /// });
    /// </code>
    /// </example>
    public static void ExecuteNonTransactionally(this Session session, Action action)
    {
      session.ExecuteNonTransactionally(action, ex => false);
    }

    /// <summary>
    /// Executes a specified action in non transacted session.
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="session">The session.</param>
    /// <param name="action">A specified action.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteNonTransactionally"/> with immutable closure.
    /// <code>
    /// int idx = 0;
    /// var result = session.ExecuteNonTransactionally(()=>{
    ///   int i = ++idx;
    ///   while (true){
    ///     if (i==1)
    ///      break;   
    ///   }
    ///   return Employee.Query.Single(i);
    /// });
    /// </code>
    /// </example>
    public static TResult ExecuteNonTransactionally<TResult>(this Session session, Func<TResult> action)
    {
      return session.ExecuteNonTransactionally(action, ex => false);
    }

    /// <summary>
    /// Executes a specified action in non transacted session within custom exception occurred handler.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="exceptionHandler">The handler of a custom exception.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteNonTransactionally(Session,System.Action)"/> with <paramref name="action"/>.
    /// <code>
    /// session.ExecuteNonTransactionally(OnAction, OnWtfException);
    /// 
    /// private void OnAction(){
    ///   int i = ++idx;
    ///   while (true) {
    ///     if (i==1)
    ///      break;   
    ///   }      
    /// }
    /// 
    /// private bool OnWtfException(Exception ex) {
    ///  Console.WriteLine(ex.Message);
    ///  return true; // Notify the executor that the WTF situation did not occurred, carry on making this code reliable..
    /// }
    /// </code>
    /// </example>
    public static void ExecuteNonTransactionally(this Session session, Action action, Func<Exception, bool> exceptionHandler)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (action==null) {
        throw new ArgumentNullException(nameof(action));
      }
      if (exceptionHandler==null) {
        throw new ArgumentNullException(nameof(exceptionHandler));
      }
      try {
        using (session.Activate()) {
          // The transaction is never completed, so disposing it rolls back whatever the action
          // changed.
          using (var t = session.OpenTransaction(TransactionOpenMode.New)) {
            action();
          }
        }
      }
      catch (Exception ex) {
        if (!exceptionHandler(ex)) {
          throw;
        }
      }
    }

    /// <summary>
    /// Executes a specified action in non transacted session within custom exception occurred handler.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="action">The action to execute.</param>
    /// <param name="exceptionHandler">The handler of a custom exception.</param>
    /// <example>
    /// The following code demonstrates how to use <see cref="ExecuteNonTransactionally{T}"/>.
    /// <code>
    /// var result = session.ExecuteNonTransactionally(OnAction, OnWtfException);
    /// 
    /// private int OnAction(){
    ///   int i = ++idx;
    ///   while (true) {
    ///     if (i==1)
    ///      break;   
    ///   }      
    ///   return Employee.Query.Single(i);
    /// }
    /// 
    /// private bool OnWtfException(Exception ex) {
    ///  Console.WriteLine(ex.Message);
    ///  return true; // Notify the executor that the WTF situation did not occurred, carry on making this code reliable..
    /// }
    /// </code>
    /// </example>
    public static TResult ExecuteNonTransactionally<TResult>(this Session session, Func<TResult> action, Func<Exception, bool> exceptionHandler)
    {
      if (session==null) {
        throw new ArgumentNullException(nameof(session));
      }
      if (action==null) {
        throw new ArgumentNullException(nameof(action));
      }
      if (exceptionHandler==null) {
        throw new ArgumentNullException(nameof(exceptionHandler));
      }
      // When the handler swallows an exception, the default of TResult is returned.
      var result = default(TResult);
      try {
        using (session.Activate()) {
          // No Complete call: the work is always rolled back when the scope is disposed.
          using (var t = session.OpenTransaction(TransactionOpenMode.New)) {
            result = action();
          }
        }
      }
      catch (Exception ex) {
        if (!exceptionHandler(ex)) {
          throw;
        }
      }
      return result;
    }

    /// <summary>
    /// Raises <see cref="RollbackTransactionException"/> to immediately rollback current transaction without reprocessing.
    /// </summary>
    /// <param name="session">The session.</param>
    public static void RollbackWithoutReprocessing(this Session session)
    {
      // The session argument is not used; this always throws.
      throw new RollbackTransactionException();
    }
  }
}
