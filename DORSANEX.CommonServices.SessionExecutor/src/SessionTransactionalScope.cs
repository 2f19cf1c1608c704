using System;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// A scope of session and a transaction that will be activated or open transaction when constructed and will be completed and disposed at scope disposal.
  /// </summary>
  public class SessionTransactionalScope: IDisposable
  {
    private readonly SessionScope sessionScope;

    private readonly TransactionScope transaction;

    /// <summary>
    /// Completes before disposing, so leaving the scope always commits; the session scope is
    /// disposed last, after the transaction that needs it.
    /// </summary>
    void IDisposable.Dispose()
    {
      transaction.Complete();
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
