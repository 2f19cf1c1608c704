using System;

namespace DORSANEX.CommonServices.ClearService
{
    /// <summary>
    /// Outcome of clearing one journal type, built through Success or Fail. Result tells the two
    /// apart. ClearDatabase casts to ClearSuccessResult or ClearFailResult to read the removed
    /// count or the failure message for its summary log.
    /// </summary>
    public abstract class ClearResult
    {
        public Type EntityType { get; }
        public abstract bool Result { get; }

        public static ClearResult Success(Type type, int count)
        {
            return new ClearSuccessResult(type, count);
        }

        public static ClearResult Fail(Type type, string message)
        {
            return new ClearFailResult(type, message);
        }

        protected ClearResult(Type entityType)
        {
            EntityType = entityType;
        }
    }

    public class ClearSuccessResult : ClearResult
    {
        public override bool Result => true;
        /// <summary>
        /// Rows removed across all batches for this type.
        /// </summary>
        public int RemovedRecords { get; }

        public ClearSuccessResult(Type entityType, int removed) : base(entityType)
        {
            RemovedRecords = removed;
        }
    }

    public class ClearFailResult : ClearResult
    {
        public override bool Result => false;
        public string Message { get; }

        public ClearFailResult(Type entityType, string message) : base(entityType)
        {
            Message = message;
        }
    }
}
