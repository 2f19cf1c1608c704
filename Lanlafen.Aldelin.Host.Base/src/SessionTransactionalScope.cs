/*
 * Activates a session together with a new transaction, and on disposal completes the transaction
 * and releases both.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
  public class SessionTransactionalScope : IDisposable
  {
    private readonly SessionScope sessionScope;
    private readonly TransactionScope transaction;

    void IDisposable.Dispose()
    {
      transaction.Complete();
      transaction.Dispose();
      // The session scope is released last, after the transaction opened inside it has been
      // completed and disposed.
      sessionScope.Dispose();
    }

    public SessionTransactionalScope(Session session)
    {
      sessionScope = session.Activate();
      transaction = session.OpenTransaction(TransactionOpenMode.New);
    }
  }
}
