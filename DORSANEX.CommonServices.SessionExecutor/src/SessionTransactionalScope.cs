using System;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// A scope of session and a transaction that will be activated or open transaction when constructed and will be disposed at scope disposal,
  /// committing only if <see cref="Complete"/> was called.
  /// </summary>
  public class SessionTransactionalScope: IDisposable
  {
    private readonly SessionScope sessionScope;

    private readonly TransactionScope transaction;

    /// <summary>
    /// Marks the transaction to commit at disposal; a scope left without it (as by an exception)
    /// rolls back.
    /// </summary>
    public void Complete() => transaction.Complete();

    /// <summary>
    /// Commits if completed, otherwise rolls back; the session scope is disposed last, after the
    /// transaction that needs it.
    /// </summary>
    void IDisposable.Dispose()
    {
      transaction.Dispose();
      sessionScope.Dispose();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SessionTransactionalScope"/> class.
    /// </summary>
    /// <param name="session">The session.</param>
    public SessionTransactionalScope(Session session)
    {
      // Activation comes first so the transaction opens with this session current; Dispose undoes
      // the two steps in reverse order.
      sessionScope = session.Activate();
      transaction = session.OpenTransaction(TransactionOpenMode.New);
    }
  }
}
